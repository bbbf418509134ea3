/*
 * A bullet that circles its star bullet. Its radius grows at 100 units/s until it reaches at least
 * 60, and it becomes invalid once the star does.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Orbitling : EnemyBullet
	{
		public static float baseSpeed = 100;
		public static int ID = 1024;
		
		private EnemyBullet star;
		private float distanceFromStar;
		private float angle;
		
		public Orbitling(EnemyBullet star)
		{
			this.star = star;
			this.distanceFromStar = 0;
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			if (distanceFromStar < 60)
				distanceFromStar += deltaSeconds * 100;
			// The angular rate is 120 / radius, so the tangential speed stays near 120; at radius
			// 60 that is 2 rad/s.
			angle += deltaSeconds * 120 / distanceFromStar;
			position = star.position + new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * distanceFromStar;
			
			if (!star.valid)
				valid = false;
			
			// Adding π/2 keeps the sprite pointing along its orbit instead of outward.
			SetRotation(angle + MathHelper.PiOver2);
		}
	}
}
