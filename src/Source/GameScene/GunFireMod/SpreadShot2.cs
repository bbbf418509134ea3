/*
 * Each call fires a mirrored pair from 30 units either side of position; as step counts down from
 * 6, the pair goes from crossing inward, to straight down, to fanning out at 45 degrees.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class SpreadShot2 : Gun
{
	/// <summary>
	/// Start at 6, the widest inward pair; Reset restores it.
	/// </summary>
	private int step = 6;

	public override float Fire(Vector2 position)
	{
		var sides1 = position - new Vector2(30, 0);
		var sides2 = position + new Vector2(30, 0);
		switch (step)
		{
			// Step 0, or any value outside 0 to 6, fires the widest outward pair, restarts at 6
			// and returns 0; other steps return 1.
			case 0 :
			default :
				step = 6;
				QuickFire2(sides1, new Vector2(-0.707f, 0.707f));
				QuickFire2(sides2, new Vector2(0.707f, 0.707f));return 0;
			case 1 : 
				step--;
				QuickFire2(sides1, new Vector2(-0.5f, 0.87f));
				QuickFire2(sides2, new Vector2(0.5f, 0.87f));return 1;
			case 2 : 
				step--;
				QuickFire2(sides1, new Vector2(-0.25f, 0.96f));
				QuickFire2(sides2, new Vector2(0.25f, 0.96f));return 1;
			case 3 :
				step--;
				QuickFire2(sides1, new Vector2(0, 1));
				QuickFire2(sides2, new Vector2(0, 1));return 1;
			case 4 :
				step--;
				QuickFire2(sides1, new Vector2(0.13f, 0.99f));
				QuickFire2(sides2, new Vector2(-0.13f, 0.99f));return 1;
			case 5 :
				step--;
				QuickFire2(sides1, new Vector2(0.38f, 0.92f));
				QuickFire2(sides2, new Vector2(-0.38f, 0.92f));return 1;
			case 6 :
				step--;
				QuickFire2(sides1, new Vector2(0.61f, 0.79f));
				QuickFire2(sides2, new Vector2(-0.61f, 0.79f));return 1;
		}
	}

	public override void Reset()
	{
		base.Reset();
		step = 6;
	}
}}
