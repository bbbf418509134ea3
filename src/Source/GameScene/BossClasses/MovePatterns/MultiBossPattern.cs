/*
 * Drives bosses around a shared rotating ring. Update advances one angle, and GetBossPosition
 * offsets it by index so the bosses stay evenly spaced and stretched by xExtension. A single boss
 * swings only horizontally. SpeedUp raises the turn rate by 20% until Reset restores the start
 * angle and rate.
 */
using System;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.MovePatterns {
class MultiBossPattern
{
	private float angle;
	private float defaultAngle;
	private int amount;
	 float speed = 1;
	private float speedMultiplier = 1;
	float xExtension = 1;

	public MultiBossPattern(int amount)
	{
		this.amount = amount;
		xExtension = (float)Math.Sqrt(amount);
		// This cap leaves 100 pixels of margin, unlike the entry formation's cap.
		if (400 * xExtension > Auxiliar.SCREEN_WIDTH)
		{
			xExtension = (Auxiliar.SCREEN_WIDTH-100)/400f;
		}
		// Wider rings turn slower: 4 bosses give xExtension 2 and 0.5 radians per second.
		speed = 1/xExtension;
		if (amount == 2)
		{
			defaultAngle = 0;
		}
		else if (amount == 1)
		{
			defaultAngle = -MathHelper.PiOver2;
		}
		else
		{
			defaultAngle = -MathHelper.ToRadians(30);
		}
		angle = defaultAngle;
	}

	public void Update(float deltaSeconds)
	{
		angle += deltaSeconds * speed * speedMultiplier;
	}

	public void SpeedUp()
	{
		speedMultiplier = 1.2f;
	}

	public Vector2 GetBossPosition(int index)
	{
		// Index 1 of 3 adds 120 degrees to the shared angle.
		var newAngle = angle+ index*MathHelper.TwoPi / amount;
		if (amount > 1) return new Vector2((float)Math.Cos(newAngle) * xExtension, (float)Math.Sin(newAngle));
		// With one boss y stays 0, and starting at -PiOver2 puts x at 0.
		return new Vector2((float)Math.Cos(newAngle), 0);
	}

	public void Reset()
	{
		angle = defaultAngle;
		speed = 1/xExtension;
		speedMultiplier = 1;
	}
}}
