/*
 * Base for boss attacks whose Update counts down currentCharge and then hands the attack to the
 * owning boss through BodyPowerUp. SetOwner must run before any firing.
 */
using System;

namespace PhoenixForce.Source.GameScene.BossClasses {
internal abstract class PowerShot
{
	protected Boss boss;
	protected int bossIndex;
	protected float currentCharge;

	public abstract void Update(float deltaSeconds);
	
	public void SetOwner(Boss boss, int index)
	{
		this.boss = boss;
		bossIndex = index;
		// Called after boss is set, so overrides can use it.
		PreJIT();
	}

	public virtual void PreJIT()
	{
	}

	public void BodyPowerUp(Action powerToUse)
	{
		boss.BodyPowerUp(powerToUse);
	}

	public void Reset()
	{
		currentCharge = 1;
	}
}}
