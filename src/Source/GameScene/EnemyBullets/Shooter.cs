/*
 * A bullet that fires two aimed shots through EnemyBulletFactory.ShootAtPlayer, at 0.5 s and 1.5 s
 * after creation, with a sound each time. The base update and the rotation reset happen before the
 * burned check, so a burned shooter keeps moving but no longer fires.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Shooter : EnemyBullet
	{
		public static float baseSpeed = 90;
		
		private float timer;
		private float TIMER;
		private int bossIndex;
		
		private int shotsLeft;
		
		public Shooter(int bossIndex)
		{
			this.TIMER = 1f;
			// Starting at half the interval makes the first shot come 0.5 s in instead of 1 s.
			timer = TIMER / 2;
			this.bossIndex = bossIndex;
			shotsLeft = 2;
			SoundManager.Load("EnemyBullets/pixieShot");
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			SetRotation(0);
			
			if (burned)
				return;
			
			if (shotsLeft > 0)
			{
				timer -= deltaSeconds;
				if (timer <= 0)
				{
					timer += TIMER;
					EnemyBulletFactory.ShootAtPlayer(bossIndex, position);
					shotsLeft--;
					SoundManager.Play("EnemyBullets/pixieShot", 1, 0);
				}
			}
		}
	}
}
