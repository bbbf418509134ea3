/*
 * Fires two bullets from one point, 60 degrees either side of straight down, nearly sideways.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class WallShot : Gun
{
	public override float Fire(Vector2 position)
	{
		var side = new Vector2(0,0);
		Fire2(position-side  , new Vector2(-0.87f, 0.5f));
		Fire2(position +side , new Vector2(0.87f, 0.5f));
		return 0;
	}
}}
