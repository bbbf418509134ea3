/*
 * Each call fires one bullet straight down from the given position, returning 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class SingleShot : Gun
{
	public override float Fire(Vector2 position)
	{
		Fire2(position, new Vector2(0, 1));
		return 0;
	}
}}
