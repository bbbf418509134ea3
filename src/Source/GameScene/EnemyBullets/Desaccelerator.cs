/*
 * A bullet whose velocity shrinks by a factor of (1 − dt/3.5) each frame, slowing it steadily
 * without reversing at normal frame times.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Desaccelarator : EnemyBullet
	{
		public static float baseSpeed = 200;
		public static int ID = 2;
		
		public override void Update(float deltaSeconds)
		{
			base.Update(deltaSeconds);
			
			speed -= speed * deltaSeconds / 3.5f;
		}
	}
}
