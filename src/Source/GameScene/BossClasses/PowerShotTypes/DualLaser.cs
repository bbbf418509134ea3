/*
 * After two seconds, then every eight, the boss fires two lasers from its gun in a 45-degree V
 * around straight down.
 */
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class DualLaser : PowerShot
{
	private const float  RELOAD_TIME = 8f;

	public DualLaser()
	{
		currentCharge = 2f;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			currentCharge += RELOAD_TIME;
			BodyPowerUp(Fire2);
		}
	}

	public  void Fire2()
	{
		var p = boss.GetGunPosition();
		// PiOver2 plus or minus Pi/8 gives 112.5 and 67.5 degrees.
		EnemyLaserFactory.CreateLaser(p, 2, MathHelper.PiOver2 + MathHelper.Pi / 8f);
		EnemyLaserFactory.CreateLaser(p, 2, MathHelper.PiOver2 - MathHelper.Pi / 8f);
	}
}}
