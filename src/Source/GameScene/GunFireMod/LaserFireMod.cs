/*
 * Each call fires a laser from the given position and returns 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class LaserFireMod : Gun
{
	public override float Fire(Vector2 position)
	{
		FireLaser(position);
		return 0;
	}
}}
