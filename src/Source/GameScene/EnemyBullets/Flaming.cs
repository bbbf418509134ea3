/*
 * A short-lived puff: duration drops by 0.5 per second and the scale is 1.1 × duration plus a 0.2
 * cosine wobble. Once the scale falls below 0.6 the hit box is recreated at 0. The puff is removed
 * at scale 0.4 or below, which happens between about 0.9 s and 1.6 s. Until then its Y velocity
 * falls by 210 per second.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Flaming : EnemyBullet
	{
		public static int ID = 512;
		public static float baseSpeed = 200;
		
		private float angle;
		private float duration = 1;
		
		public Flaming()
		{
			angle = Auxiliar.rand.Next(600) / 100f;
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			duration -= deltaSeconds * 0.5f;
			angle += deltaSeconds * 10;
			
			float scale = 1.1f * duration + (float)Math.Cos(angle) * 0.2f;
			
			if (scale < 0.6f)
				CreateHitBox(0);
			
			if (scale > 0.4f)
			{
				SetScale(scale);
				speed.Y -= deltaSeconds * 210;
			}
			else
				valid = false;
		}
	}
}
