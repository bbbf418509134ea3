/*
 * A bullet whose position comes from a cubic Bézier curve rather than from its velocity. The curve
 * runs from the start point through two control points on one vertical line to the player position
 * read at construction. The first constructor picks the nearer screen edge for the control points;
 * the second, used by CreateInterpolatedShot, takes an explicit X. The sprite rotates to face each
 * frame's displacement.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Interpolator : EnemyBullet
	{
		public static int ID = 128;
		public static float baseSpeed = 0;
		
		Vector2 a;
		Vector2 b;
		Vector2 c;
		Vector2 d;
		float t = 0;
		
		private Vector2 pastPosition;
		
		public Interpolator(Vector2 startPoint)
		{
			a = startPoint;
			if (startPoint.X < Auxiliar.SCREEN_WIDTH / 2f)
			{
				b = new Vector2(0, Auxiliar.SCREEN_HEIGHT / 2f);
				c = new Vector2(0, Auxiliar.SCREEN_HEIGHT);
			}
			else
			{
				b = new Vector2(Auxiliar.SCREEN_WIDTH, Auxiliar.SCREEN_HEIGHT / 2f);
				c = new Vector2(Auxiliar.SCREEN_WIDTH, Auxiliar.SCREEN_HEIGHT);
			}
			
			d = EnemyBulletFactory.playerRef.GetPosition();
			
			pastPosition = startPoint;
		}
		
		public Interpolator(Vector2 startPoint, float secondPointX)
		{
			a = startPoint;
			b = new Vector2(secondPointX, Auxiliar.SCREEN_HEIGHT / 2f);
			c = new Vector2(secondPointX, Auxiliar.SCREEN_HEIGHT);
			
			d = EnemyBulletFactory.playerRef.GetPosition();
			
			pastPosition = startPoint;
		}
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			// t reaches 1, the captured player point, after 2.5 s. t is never clamped, so after
			// that the curve is evaluated past d.
			t += deltaSeconds / 2.5f;
			position = InterpolaQuatro(t);
			
			Vector2 vector = position - pastPosition;
			SetRotation((float)Math.Atan2(vector.Y, vector.X));
			pastPosition = position;
		}
		
		/// <summary>
		/// Evaluates the curve by three rounds of linear interpolation; for example, t = 0.5 gives
		/// (a + 3b + 3c + d) / 8.
		/// </summary>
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
