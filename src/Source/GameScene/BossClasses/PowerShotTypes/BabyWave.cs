/*
 * After a one-second wait, then every nine seconds, asks the boss to fire five bullets from above
 * the top edge at the player.
 */
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
internal class BabyWave : PowerShot
{
	private const float RELOAD_TIME = 9f;

	public BabyWave()
	{
		currentCharge = 1;
	}

	public override void Update(float deltaSeconds)
	{
		currentCharge -= deltaSeconds;
		if (currentCharge <= 0)
		{
			// Adding instead of assigning carries the frame's overshoot into the next cycle.
			currentCharge += RELOAD_TIME;
			BodyPowerUp(Attack);
		}
	}

	public void Attack()
	{
		for (int i = 0; i <= 4; i++)
		{
			// i from 0 to 4 spreads the starts at quarter steps across the full width, 20 above
			// the top.
			var startPosition = new Vector2(Auxiliar.SCREEN_WIDTH * i / 4f, -20f);
			var direction = EnemyBulletFactory.playerRef.GetPosition() - startPosition;
			// Rescales the aim vector to length 320.
			direction *= 320f / direction.Length();
			QuickEnemyBulletMachine.CreateQuickBullet(startPosition, direction, 0, 0, QuickEnemyBulletMachine.GetGraphicID(7, 0, 1));
		}
	}
}}
