/*
 * A pulsing bullet that, 1.3 s after creation, marks itself invalid and triggers a burst through
 * QuickEnemyBulletMachine.BombExplosion, using the graphic looked up for (6, 0, 0), and plays the
 * explosion sound. A burned bomb returns before anything else, so it freezes and never explodes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Bomb : EnemyBullet
	{
		public static float baseSpeed = 90;
		public static int ID = 16;
		
		private float TIMER;
		private int bossIndex;
		private float angleAnimation;
		int graphicID;
		
		public Bomb(int bossIndex)
		{
			this.TIMER = 1.3f;
			this.bossIndex = bossIndex;
			graphicID = QuickEnemyBulletMachine.GetGraphicID(6, 0, 0);
			SoundManager.Load("EnemyBullets/fireBallExplode");
		}
		
		public override void Update(float deltaSeconds)
		{
			if (burned)
				return;
			
			base.Update(deltaSeconds);
			// The pulse speeds up as the fuse shortens. At TIMER 1.3 the rate is 10 / 1.4 ≈ 7.1
			// rad/s; near 0 it is 100 rad/s. The scale swings between 0.7 and 1.0.
			angleAnimation += deltaSeconds * 10 / (TIMER + 0.1f);
			SetScale(0.85f + (float)Math.Cos(angleAnimation) * 0.15f);
			
			TIMER -= deltaSeconds;
			if (TIMER <= 0)
			{
				valid = false;
				QuickEnemyBulletMachine.BombExplosion(graphicID, position);
				SoundManager.Play("EnemyBullets/fireBallExplode", 1, 0);
			}
		}
	}
}
