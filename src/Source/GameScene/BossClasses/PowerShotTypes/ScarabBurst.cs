/*
 * After a one-second wait, then every nine seconds, and once from PreJIT when the owner is set,
 * sprays ten Sine bullets from the boss center at random downward angles.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.EnemyBullets;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class ScarabBurst : PowerShot
{
	private const float RELOAD_TIME = 9;

	public ScarabBurst()
	{
		currentCharge = 1;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			currentCharge += RELOAD_TIME;
			BodyPowerUp(BURST);
		}
	}

	public override void PreJIT()
	{
		base.PreJIT();
		BURST();
	}

	public void BURST()
	{
		var theOrigin = boss.GetCenter();
		for (int i = 0; i < 10; i++)
		{
			// Next(0, 314)/100 gives 0 to 3.13 radians, so every direction has y of zero or more.
			var angle = Auxiliar.rand.Next(0, 314) / 100f;
			// Speed is 140 * 1.9 = 266.
			EnemyBulletFactory.Create(bossIndex, new Sine(), theOrigin, new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * 140 * 1.9f, 32);
		}
	}
}}
