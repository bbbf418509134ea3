/*
 * After half a second, then every eight seconds, spawns six Shooter2 bullets from the top center.
 * They fan out at 45-degree steps and share one random speed.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.EnemyBullets;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class CircularAmbush : PowerShot
{
	private const float RELOAD_TIME = 8;
	
	public CircularAmbush(int bossIndex)
	{
		currentCharge = 0.5f;
		this.bossIndex = bossIndex;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			currentCharge += RELOAD_TIME;
			BodyPowerUp(Fire);
		}
	}
	public void Fire()
	{
		var startPosition = new Vector2(Auxiliar.SCREEN_WIDTH / 2f , -10);
		// Next(3) yields 0 to 2, so the speed is 1.5, 2.5 or 3.5.
		var defaultSpeed = 1.5f + Auxiliar.rand.Next(3);
		for (int i = 0; i <= 6; i++)
		{
			// Skipping i = 3 drops the 90-degree angle, so the angles run -45, 0, 45, 135, 180 and
			// 225 degrees before being negated.
			if (i == 3)
				i = 4;
			var angle = (-MathHelper.PiOver4+i*MathHelper.PiOver4);
			EnemyBulletFactory.Create(bossIndex  , new Shooter2(bossIndex, -angle, defaultSpeed), startPosition, Vector2.Zero, 4);
		}
	}
}}
