/*
 * After a one-second wait, then every eight seconds, lobs three gas bombs from the boss center to
 * points around the player's position at the moment of firing.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.GasBomb;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class GasBombPower : PowerShot
{
	private const float RELOAD_TIME = 8;
	private int bulletID;

	public GasBombPower(int bulletID)
	{
		this.bulletID = bulletID;
		currentCharge = 1;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			currentCharge += RELOAD_TIME;
			BodyPowerUp(Fire3);
		}
	}

	public void Fire3()
	{
		var p = boss.GetCenter();
		// The bomb 180 above the player always uses id 1. The two side bombs, 130 left and right
		// and 20 above, use the constructor's bulletID.
		GasBombFactory.Create(p, EnemyBulletFactory.playerRef.GetPosition() + new Vector2(0, -180), 1);
		GasBombFactory.Create(p, EnemyBulletFactory.playerRef.GetPosition() + new Vector2(130, -20), bulletID);
		GasBombFactory.Create(p, EnemyBulletFactory.playerRef.GetPosition() + new Vector2(-130, -20), bulletID);
	}
}}
