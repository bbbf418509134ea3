/*
 * A bullet whose velocity grows each frame by speed × deltaSeconds × 2, a factor of (1 + 2·dt) per
 * frame, so it speeds up roughly exponentially.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Accelerator : EnemyBullet
	{
		public static float baseSpeed = 30;
		public static int ID = 64;
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			speed += speed * deltaSeconds * 2;
		}
	}
}
