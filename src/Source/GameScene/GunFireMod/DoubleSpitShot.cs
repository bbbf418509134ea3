/*
 * Fires two spit shots, from 50 left and 50 right of the position, at one shared aim point placed
 * a random fraction of the way toward the player. Always returns 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.GameScene.SnakeSpit;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class DoubleSpitShot : Gun
{
	public override float Fire(Vector2 position)
	{
		var playerPosition = EnemyBulletFactory.playerRef.GetPosition();
		// Next(8) gives 0 to 7, so the fraction is 0.2 to 0.9 in steps of 0.1.
		var toPlayer = position + (playerPosition - position)*(0.2f+ Auxiliar.rand.Next(8) / 10f);
		var but = position+ new Vector2(-50,0);
		var dir = toPlayer - but;
		var dis = dir.Length();
		var force =dir;
		force.Normalize();
		// Both shots have speed 300; the last argument is 0 for the left shot and 1 for the right.
		SpitFactory.CreateSpit(but, force * 300f, bulletID, 0);
		but = position+ new Vector2(50,0);
		dir = toPlayer - but;
		dis = dir.Length();
		force =dir/dis;
		SpitFactory.CreateSpit(but, force *300f, bulletID, 1);
		return 0;
	}
}}
