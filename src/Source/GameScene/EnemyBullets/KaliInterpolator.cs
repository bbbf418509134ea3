/*
 * A bullet that curves from its start point to the player position read at construction, bending
 * to one side. Its control point sits halfway along the start-to-player line, pushed sideways.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class KaliInterpolator : EnemyBullet
	{
		public static int ID = 128;
		public static float baseSpeed = 0;
		
		Vector2 a;
		Vector2 b;
		Vector2 c;
		Vector2 d;
		float t = 0;
		
		private Vector2 pastPosition;
		
		float speed;
		
		public KaliInterpolator(Vector2 startPoint, int dir)
		{
			a = startPoint;
			Vector2 aux = EnemyBulletFactory.playerRef.GetPosition() - startPoint;
			// The perpendicular (−aux.Y, aux.X) scaled by 1/2.5 shifts the bend by 40% of the
			// distance; the sign of dir chooses the side. With c = b, both middle control points
			// coincide.
			b = startPoint + aux / 2f + dir * new Vector2(-aux.Y, aux.X) / 2.5f;
			c = b;
			d = EnemyBulletFactory.playerRef.GetPosition();
			
			// This float hides the inherited speed and holds the rate of t. With a 700-unit gap, t
			// grows 0.5 per second, reaching the player in 2 s, so the path always moves at about
			// 350 units/s.
			speed = 350 / (d-a).Length();
			
			pastPosition = startPoint;
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			t += deltaSeconds * speed;
			position = InterpolaQuatro(t);
			
			Vector2 vector = position - pastPosition;
			SetRotation((float)Math.Atan2(vector.Y, vector.X));
			
			pastPosition = position;
		}
		
		private Vector2 InterpolaQuatro(float t)
		{
			Vector2 ab = InterpolaDois(a, b, t);
			Vector2 bc = InterpolaDois(b, c, t);
			Vector2 cd = InterpolaDois(c, d, t);
			
			Vector2 abc = InterpolaDois(ab, bc, t);
			Vector2 bcd = InterpolaDois(bc, cd, t);
			
			return InterpolaDois(abc, bcd, t);
		}
		
		private Vector2 InterpolaDois(Vector2 a, Vector2 b, float t)
		{
			return b * t + a * (1 - t);
		}
	}
}
