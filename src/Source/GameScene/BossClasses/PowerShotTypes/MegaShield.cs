/*
 * After a one-second wait, then every nine seconds, fires one plain EnemyBullet straight down from
 * the gun with velocity (0, 1200) and graphic 64.
 */
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class MegaShield : PowerShot
{
	private const float RELOAD_TIME = 9;

	public MegaShield()
	{
		currentCharge = 1;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			currentCharge += RELOAD_TIME;
			BodyPowerUp(DualChain);
		}
	}

	/// <summary>
	/// Named like the chain attacks, but creates a single bullet.
	/// </summary>
	public void DualChain()
	{
		var p = boss.GetGunPosition();
		EnemyBulletFactory.Create(bossIndex, new EnemyBullet(), p, new Vector2(0, 1200), 64);
	}
}}
