/*
 * A bullet that weaves sideways around its straight path. Each frame it undoes the previous
 * sideways offset, then applies a new one of sin(motionStage) × 25 along the normal of its
 * velocity, so the offset never accumulates. The phase advances 4 rad/s from a random start
 * between −3.1 and 3.0.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Sine : EnemyBullet
	{
		public static float baseSpeed = 140;
		public static int ID = 32;
		
		private float maxSineMovement;
		private float motionStage;
		
		private Vector2 sineMovement;
		
		public Sine()
		{
			maxSineMovement = 25;
			motionStage = Auxiliar.rand.Next(-31, 31) / 10f;
			sineMovement = new Vector2(0);
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			position -= sineMovement;
			
			// The normal is perpendicular to velocity; Normalize makes the amplitude exactly
			// maxSineMovement units.
			Vector2 normal = new Vector2(-speed.Y, speed.X);
			normal.Normalize();
			
			sineMovement = (float)Math.Sin(motionStage) * maxSineMovement * normal;
			position += sineMovement;
			
			motionStage += deltaSeconds * 4;
			
			//Rotação
			Vector2 movement = speed * deltaSeconds + ((float)Math.Sin(motionStage) * maxSineMovement * normal - sineMovement);
			SetRotation((float)Math.Atan2(movement.Y, movement.X));
		}
	}
}
