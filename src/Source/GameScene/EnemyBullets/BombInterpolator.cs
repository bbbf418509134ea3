/*
 * A bullet that follows a cubic Bézier curve from its start point, through two control points on
 * one vertical line, toward the player position captured at construction. It turns to face its
 * movement, pulses like the bombs, and becomes invalid when TIMER runs out. A burned instance
 * returns first and freezes.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class BombInterpolator : EnemyBullet
	{
		public static int ID = 144;
		public static float baseSpeed = 100;
		
		private float TIMER;
		private int bossIndex;
		private float angleAnimation;
		
		Vector2 a;
		Vector2 b;
		Vector2 c;
		Vector2 d;
		float t = 0;
		
		private Vector2 pastPosition;
		
		public BombInterpolator(int bossIndex, Vector2 startPoint)
		{
			// TIMER falls between 2.0 and 2.4 s. Since t grows by dt/3, it reaches only about 0.67
			// to 0.8 at expiry, so the bullet disappears before reaching the player point d.
			TIMER = 2 + Auxiliar.rand.Next(5) / 10f;
			this.bossIndex = bossIndex;
			
			a = startPoint;
			// A start on the left half puts both control points on the left edge, at mid height
			// and at the bottom; otherwise they go on the right edge.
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
		
		public BombInterpolator(int bossIndex, Vector2 startPoint, float secondPointX)
		{
			// A shorter fuse of 1.0 to 1.4 s, so t ends near 0.33 to 0.47; the control points sit
			// at the caller's X.
			TIMER = 1 + Auxiliar.rand.Next(5) / 10f;
			this.bossIndex = bossIndex;
			
			a = startPoint;
			b = new Vector2(secondPointX, Auxiliar.SCREEN_HEIGHT / 2f);
			c = new Vector2(secondPointX, Auxiliar.SCREEN_HEIGHT);
			
			d = EnemyBulletFactory.playerRef.GetPosition();
			
			pastPosition = startPoint;
		}
		
		public override void Update(float deltaSeconds)
		{
			if (burned)
				return;
			
			base.Update(deltaSeconds);
			
			t += deltaSeconds / 3;
			// Position is overwritten from the curve after the base update, and rotation follows
			// the frame's displacement.
			position = InterpolaQuatro(t);
			
			Vector2 vector = position - pastPosition;
			SetRotation((float)Math.Atan2(vector.Y, vector.X));
			
			pastPosition = position;
			
			angleAnimation += deltaSeconds * 10 / (TIMER + 0.1f);
			SetScale(0.85f + (float)Math.Cos(angleAnimation) * 0.15f);
			
			TIMER -= deltaSeconds;
			
			if (TIMER <= 0)
			{
				valid = false;
			}
		}
		
		/// <summary>
		/// Evaluates the curve by three rounds of linear interpolation. t = 0 gives a and t = 1
		/// gives d; t = 0.5 gives (a + 3b + 3c + d) / 8.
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
