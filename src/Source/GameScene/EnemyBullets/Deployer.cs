/*
 * A bullet that calls QuickEnemyBulletMachine.Deploy2 twice with its own position, velocity and
 * the graphic looked up for (7, 0, 0): first at 0.6 s, then 1.2 s later at 1.8 s. A burned
 * instance freezes and stops deploying.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.GameScene.EnemyBullets
{
	class Deployer : EnemyBullet
	{
		private const float LOADING_TIME = 1.2f;
		
		public static int ID = 8;
		public static float baseSpeed = 130;
		
		private float timer;
		private int bossIndex;
		int graphicID;
		
		private int ammoLeft = 2;
		
		public Deployer(int bossIndex)
		{
			timer = 0.6f;
			this.bossIndex = bossIndex;
			graphicID = QuickEnemyBulletMachine.GetGraphicID(7, 0, 0);
		}
		
		public override void Update(float deltaSeconds)
		{
			if (burned)
				return;
			
			base.Update(deltaSeconds);
			
			if (ammoLeft > 0)
			{
				timer -= deltaSeconds;
				if (timer <= 0)
				{
					QuickEnemyBulletMachine.Deploy2(bossIndex, position, speed, graphicID);
					// Adding LOADING_TIME instead of resetting keeps any overshoot, so the
					// intervals do not drift with frame time.
					timer += LOADING_TIME;
					ammoLeft--;
				}
			}
		}
	}
}
