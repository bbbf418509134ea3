/*
 * Drops one bullet from above the top edge at the player's current X, moving straight down.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class DeployBabies : Gun
{
 Vector2 down =new Vector2(0,1.6f);
	public override float Fire(Vector2 position)
	{
		var playerPosition = EnemyBulletFactory.playerRef.GetPosition();
		QuickFire2(new Vector2(playerPosition.X,-20), down);
		return 0;
	}
}}
