/*
 * Each call creates one gas bomb at the given position and returns 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class GasBombShot : Gun
{
	public override float Fire(Vector2 position)
	{
		CreateGasBomb(position);
		return 0;
	}
}}
