/*
 * A bullet that spawns an Orbitling around itself through EnemyBulletFactory.CreateOrbitling,
 * first after 0.5 s and then every 1.5 s, with a shot sound each time. Its rotation is reset to 0
 * every frame, even when burned; a burned instance stops moving and spawning.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Orbital : EnemyBullet
	{
		public static int ID = 2048;
		public static float baseSpeed = 100;
		
		private float TIMER;
		private int bossIndex;
		
		public Orbital(int bossIndex)
		{
			this.TIMER = 0.5f;
			this.bossIndex = bossIndex;
			SoundManager.Load("EnemyBullets/pixieShot");
		}
		
		public override void Update(float deltaSeconds)
		{
			SetRotation(0);
			if (burned)
				return;
			
			base.Update(deltaSeconds);
			
			TIMER -= deltaSeconds;
			if (TIMER <= 0)
			{
				TIMER += 1.5f;
				EnemyBulletFactory.CreateOrbitling(bossIndex, this);
				SoundManager.Play("EnemyBullets/pixieShot", 1, 0);
			}
		}
	}
}
