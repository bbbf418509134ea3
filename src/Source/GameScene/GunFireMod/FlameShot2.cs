/*
 * Update raises shouldFire every 1/15 s; each Fire call that sees it sends one bullet in a random
 * downward direction, up to 40 per burst.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class FlameShot2 : Gun
{
	private int step;
	private float delay;
	private bool shouldFire;

	public override void Update(float deltaSeconds)
	{
		if(step<50){
			delay-= deltaSeconds;
			if(delay <= 0){
				delay += 0.06666667f;
				shouldFire = true;
			}
		}
	}

	public override float Fire(Vector2 position)
	{
		if (step < 40)
		{
			if (shouldFire)
			{
				shouldFire = false;
				var angle = Auxiliar.rand.Next(78, 235) / 100f;
				QuickFire2(position, new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)));
				step++;
				return 1;
			}
			return 1;
		}
		// After 40 shots, restarts the count and returns 0; earlier calls return 1.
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
