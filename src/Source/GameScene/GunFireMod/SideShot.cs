/*
 * Alternates sides on each call, sending one bullet horizontally across the screen at the player's
 * current height, from just past the left or right edge.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class SideShot : Gun
{
	private int side;

	public override float Fire(Vector2 position)
	{
		var p = EnemyBulletFactory.playerRef.GetPosition();
		if (side == 0)
		{
			side = 1;
			QuickFire2(new Vector2(-20, p.Y), new Vector2(1, 0));
		}
		else
		{
			side = 0;
			QuickFire2(new Vector2(Auxiliar.SCREEN_WIDTH + 20, p.Y), new Vector2(-1, 0));
		}
		return 0;
	}
}}
