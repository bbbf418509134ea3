/*
 * Adds 400 units/s² to the Y velocity every frame and rotates the sprite to point along the
 * current velocity.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Falling : EnemyBullet
	{
		public static int ID = 256;
		public static float baseSpeed = -100;
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			speed.Y += 400 * deltaSeconds;
			
			SetRotation((float)Math.Atan2(speed.Y, speed.X));
		}
	}
}
