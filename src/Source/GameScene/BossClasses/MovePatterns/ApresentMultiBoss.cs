/*
 * Computes the entry formation of several bosses. Each boss sits on a shared ring, spaced evenly
 * by index, and the ring is stretched horizontally by the square root of the count, capped to the
 * screen. A common vertical offset slides from -2 to 0, and Update reports arrival.
 */
using System;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.MovePatterns {
class ApresentMultiBoss
{
	private int amount;
	private  float angle;
	private  float xExtension = 1;
	float yPos = -2;
	public ApresentMultiBoss(int amount)
	{
		this.amount = amount;
		xExtension = (float)Math.Sqrt(amount);
		// With 4 bosses xExtension is 2, so a width of 800 must fit on screen, else
		// SCREEN_WIDTH/400 is used.
		if (400 * xExtension > Auxiliar.SCREEN_WIDTH)
		{
			xExtension = Auxiliar.SCREEN_WIDTH/400f;
		}

		if (amount == 2)
		{
			angle = 0;
		}
		else
		{
			angle = -MathHelper.ToRadians(30);
		}
	}

	/// <summary>
	/// From -2 at 1.5 per second, arrival takes about 1.33 s; afterwards every call clamps to 0 and
	/// returns true.
	/// </summary>
	public bool Update(float deltaSeconds)
	{
		yPos += deltaSeconds*1.5f;
		if (yPos > 0)
		{
			yPos = 0;
			return true;
		}
		return false;
	}

	public Vector2 GetBossPosition(int index)
	{
		var newAngle = angle+ index*MathHelper.TwoPi / amount;
		return new Vector2((float)Math.Cos(newAngle) * xExtension, (float)Math.Sin(newAngle) + yPos);
	}

	public void Reset()
	{
		yPos = -2;
	}
}}
