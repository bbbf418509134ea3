/*
 * Fires needles in volleys of three, one every sixth of a second, alternating between muzzles
 * offset to either side of the position. Fire returns 1 while a volley runs and 0 when a side
 * finishes, then switches sides for the next call. Update counts the delay down between calls.
 * Reset returns to the starting side at step 0.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class NeedleShot : Gun
{
	private bool leftSide;
	private Vector2 xSpace;
	float delay;
	int step;
	bool shouldFire;

	public override void Update(float deltaSeconds)
	{
		delay -= deltaSeconds;
	}

	public override Gun Setup(int bossIndex, int bulletID, float loadSpeed, Boss boss, int index, int graphicID)
	{
		// 0.7 of the half width: a body with halfWidth 50 gives an offset of 35.
		xSpace = new Vector2(boss.body.halfWidth * 0.7f, 0);
		return base.Setup(bossIndex, bulletID, loadSpeed, boss, index, graphicID);
	}

	public override float Fire(Vector2 position)
	{
		if (step < 3)
		{
			if (!shouldFire &&  delay <= 0)
			{
				// Adding keeps leftover time, so a late frame lets the next needle follow sooner.
				delay += 0.16666667f;
				shouldFire = true;
			}
			if (shouldFire)
			{
				 Vector2 firestart ;
				 if (leftSide)
				{
					firestart = position - xSpace;
				}
				 else
				{
					firestart = position + xSpace;
				}
				 Vector2 finalDirection;
				// Aims 40 to 100 units left or right of the player at random, never straight at
				// them.
				if (Auxiliar.rand.Next(2) == 0)
				{
					finalDirection = EnemyBulletFactory.playerRef.GetPosition() + new Vector2(Auxiliar.rand.Next(40, 101), 0) - firestart;
				}
				else
				{
					finalDirection = EnemyBulletFactory.playerRef.GetPosition() + new Vector2(-Auxiliar.rand.Next(40, 101), 0) - firestart;
				}
				finalDirection.Normalize();
				// The unit direction times 2 is handed to Fire2.
				finalDirection *= 2;
				Fire2(firestart, finalDirection);
				shouldFire = false;
				// The sound is skipped only for the first needle of the right-side volley.
				if (step != 0 || leftSide) { SoundManager.Play("Boss/12attackB"); }
				step++;
				// For example, after the third right-side needle, leftSide becomes true, step
				// resets and 0 is returned; the next volley fires from the left.
				if (step == 3)
				{
					if (!leftSide)
					{
						leftSide = true;
						step = 0;
						return 0;
					}
					leftSide = false;
					step = 0;
					return 0;
				}
			}
			// Also returned on calls still waiting for the delay.
			return 1;
		}
		return 0;
	}

	public override void Reset()
	{
		base.Reset();
		leftSide = false;
		shouldFire=false;
		step = 0;
		delay = 0f;
	}
}}
