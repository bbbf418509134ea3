/*
 * Fires two to four bullets, each in a random downward direction.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class ScarabShot : Gun
{
	public override float Fire(Vector2 position)
	{
		var shots = Auxiliar.rand.Next(2,5);
		for (var i = 0; i < shots; i++)
		{
			// Next excludes 235, so the angle spans 0.78 to 2.34 rad, about 45 to 134 degrees.
			var angle = Auxiliar.rand.Next(78, 235) / 100f;
			Fire2(position, new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)));
		}

		return 0;
	}
}}
