/*
 * Fires a 60-bullet burst in random downward directions, about 30 per second: Update times each
 * shot by setting shouldFire, and Fire spends it on one bullet.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class FlameShot : Gun
{
	private int step;
	private float delay;
	private bool shouldFire;

	public override void Update(float deltaSeconds)
	{
		if(step<60){
			delay-= deltaSeconds;
			if(delay <= 0){
				// Adds 1/30 s instead of resetting, so leftover time carries over.
				delay += 0.033333335f;
				shouldFire = true;
			}
		}
	}

	public override float Fire(Vector2 position)
	{
		if (step < 60)
		{
			if (shouldFire)
			{
				shouldFire = false;
				var angle = Auxiliar.rand.Next(78, 235) / 100f;
				Fire2(position, new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)));
				step++;
				return 1;
			}
			return 1;
		}
		step = 0;
		return 0;
	}
	public override void Reset()
	{
		base.Reset();
		step = 0;
		delay= 0f;
		shouldFire =false;
	}
}}
