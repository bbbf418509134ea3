/*
 * Each call fires a mirrored pair from points 30 units left and right of position; over four calls
 * the pair narrows from 45 to about 30 and 15 degrees off vertical, then straight down.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class SpreadShot : Gun
{

	private int step;

	public override float Fire(Vector2 position)
	{
		var sides1 = position - new Vector2(30, 0);
		var sides2 = position + new Vector2(30, 0);
		switch (step)
		{
			case 0 : 
				step++;
				QuickFire2(sides1, new Vector2(-0.707f, 0.707f));
				QuickFire2(sides2, new Vector2(0.707f, 0.707f));return 1;
			case 1 : 
				step++; 
				QuickFire2(sides1, new Vector2(-0.5f, 0.87f));
				QuickFire2(sides2, new Vector2(0.5f, 0.87f));return 1;
			case 2 : 
				step++; 
				QuickFire2(sides1, new Vector2(-0.25f, 0.96f));
				QuickFire2(sides2, new Vector2(0.25f, 0.96f));return 1;
			default : 
				step = 0; 
				QuickFire2(sides1, new Vector2(0, 1));
				// Fourth call: restarts the cycle and returns 0; the first three return 1.
				QuickFire2(sides2, new Vector2(0, 1));return 0;
		}
	}

	public override void Reset()
	{
		base.Reset();
		step = 0;
	}
}}
