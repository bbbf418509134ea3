/*
 * A bullet that chases a point 220 units from the player in the constructor's direction, is kept
 * inside the screen, and fires one aimed shot when its timer expires. Afterwards it flies straight
 * along that offset direction at 440 units/s.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Shooter2 : EnemyBullet
	{
		public static int ID = 4;
		public static float baseSpeed = 0;
		
		private float timer;
		private int bossIndex;
		private bool shootPlayer;
		private Vector2 offVector;
		
		public Shooter2(int bossIndex, float angle, float timer)
		{
			this.timer = timer;
			this.bossIndex = bossIndex;
			this.offVector = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * 220;
			shootPlayer = true;
			SoundManager.Load("EnemyBullets/pixieShot");
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			SetRotation(0);
			
			if (burned)
				return;
			
			if (shootPlayer)
			{
				// The gap is re-measured every frame against the player's current position.
				Vector2 vector = (EnemyBulletFactory.playerRef.GetPosition() + offVector - position);
			
				// Closing twice the remaining gap per second gives an easing approach: with a
				// 100-unit gap at dt 0.016, it moves 3.2 units.
				position += vector * deltaSeconds * 2;
				
				if (position.X > Auxiliar.SCREEN_WIDTH) position.X = Auxiliar.SCREEN_WIDTH;
				else if (position.X < 0) position.X = 0;
				
				if (position.Y > Auxiliar.SCREEN_HEIGHT) position.Y = Auxiliar.SCREEN_HEIGHT;
				else if (position.Y < 0) position.Y = 0;
				
				timer -= deltaSeconds;
				if (timer <= 0)
				{
					EnemyBulletFactory.ShootAtPlayer(bossIndex, position);
					shootPlayer = false;
					SoundManager.Play("EnemyBullets/pixieShot", 1, 0);
				}
			}
			else
			{
				// After the shot, screen clamping stops, so the bullet can leave the screen.
				position += offVector * deltaSeconds * 2;
			}
		}
	}
}
