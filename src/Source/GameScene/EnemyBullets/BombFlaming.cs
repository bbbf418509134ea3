/*
 * Moves and pulses like Bomb, but when its 1.3 s fuse runs out it goes invalid, calls
 * EnemyBulletFactory.BombExplosionFlaming with its own bossIndex and position, and plays the
 * explosion sound. The spread uses the default angle. A burned instance returns first, so it stops
 * moving and never explodes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class BombFlaming : EnemyBullet
	{
		public static float baseSpeed = 90;
		public static int ID = 18;
		
		private float TIMER;
		private int bossIndex;
		private float angleAnimation;
		
		public BombFlaming(int bossIndex)
		{
			this.TIMER = 1.3f;
			this.bossIndex = bossIndex;
			SoundManager.Load("EnemyBullets/fireBallExplode");
		}
		
		public override void Update(float deltaSeconds)
		{
			if (burned)
				return;
			
			base.Update(deltaSeconds);
			angleAnimation += deltaSeconds * 10 / (TIMER + 0.1f);
			SetScale(0.85f + (float)Math.Cos(angleAnimation) * 0.15f);
			
			TIMER -= deltaSeconds;
			if (TIMER <= 0)
			{
				valid = false;
				EnemyBulletFactory.BombExplosionFlaming(bossIndex, position);
				SoundManager.Play("EnemyBullets/fireBallExplode", 1, 0);
			}
		}
	}
}
