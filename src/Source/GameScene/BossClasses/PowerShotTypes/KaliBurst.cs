/*
 * After a one-second wait, then every five seconds, fires three KaliInterpolator bullets from the
 * boss center plus four fast straight shots fanned narrowly around straight down. PreJIT also
 * fires one burst as soon as the owner is set, because SetOwner calls it.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.EnemyBullets;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class KaliBurst : PowerShot
{
	private const float RELOAD_TIME = 5f;
	private int graphicID2;
	private int graphicID1;

	public KaliBurst()
	{
		currentCharge = 1;
		graphicID1 =QuickEnemyBulletMachine.GetGraphicID(11, 8192, 1);
		graphicID2 = 129;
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

	void QuickFire2(Vector2 position, Vector2 direction)
	{
		// Directions are not normalized, so (0.1, 1) gives a speed of about 402 and (0.033, 1)
		// about 400.
		var force = direction * 400;
		QuickEnemyBulletMachine.CreateQuickBullet(position, force, 0, 8196, graphicID1);
	}

	public void BURST()
	{
		var position = boss.GetCenter();
		// The three interpolators get offsets -1, 0 and 1; all start at the center with zero
		// velocity.
		EnemyBulletFactory.Create(bossIndex, new KaliInterpolator(position, -1), position, Vector2.Zero, graphicID2);
		EnemyBulletFactory.Create(bossIndex, new KaliInterpolator(position, 0), position, Vector2.Zero, graphicID2);
		EnemyBulletFactory.Create(bossIndex, new KaliInterpolator(position, 1), position, Vector2.Zero, graphicID2);

		// The shots point about ±1.9 and ±5.7 degrees from vertical.
		QuickFire2(position, new Vector2(0.033f, 1));
		QuickFire2(position, new Vector2(-0.033f, 1));
		QuickFire2(position, new Vector2(0.1f, 1));
		QuickFire2(position, new Vector2(-0.1f, 1));
	}
}}
