/*
 * After a one-second wait, then every nine seconds, fires four interpolated shots from the gun
 * with parameters 0, 0.33, 0.66 and 1.
 */
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class MegaInterpolator: PowerShot
{
	private const float	 RELOAD_TIME = 9f;
	private int index;

	public MegaInterpolator(int bossIndex)
	{
		currentCharge = 1;
		// Kept separate from the inherited bossIndex that SetOwner sets; the shots use this
		// constructor value.
		index = bossIndex;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			currentCharge += RELOAD_TIME;
			BodyPowerUp(MultiShot);
		}
	}

	public void MultiShot()
	{
		var pos = boss.GetGunPosition();
		// The shots differ only in the third argument, spaced evenly from 0 to 1.
		EnemyBulletFactory.CreateInterpolatedShot(index,pos,0f);
		EnemyBulletFactory.CreateInterpolatedShot(index,pos,0.33f);
		EnemyBulletFactory.CreateInterpolatedShot(index,pos,0.66f);
		EnemyBulletFactory.CreateInterpolatedShot(index,pos,1f);
	}
}}
