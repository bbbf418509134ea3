/*
 * Each call creates one flail through the inherited CreateFlail, then returns 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class FlailShot : Gun
{
	public override float Fire(Vector2 position)
	{
		CreateFlail();
		return 0;
	}
}}
