/*
 * Uses the same timing and the same mirrored pair of gun-fired magic chains as the first dual
 * chain, but passes 2 as the second Create argument.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.MagicChain;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes {
class DualChain2 : PowerShot
{
	private const float RELOAD_TIME = 9f;

	public DualChain2()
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

	public void DualChain()
	{
		var p = boss.GetGunPosition();
		// The directions are about 18 degrees either side of straight down.
		MagicChainFactory.Create(p, 2, new Vector2(-0.305f, 0.952f));
		MagicChainFactory.Create(p, 2, new Vector2(0.305f, 0.952f));
	}
}}
