/*
 * Each call creates an interpolated Kali pattern at the given position and returns 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class KaliShot : Gun
{
	public override float Fire(Vector2 position)
	{
		CreateKaliInterpolated(position);
		return 0;
	}
}}
