/*
 * Fires three bullets from one point: straight down and about 15 degrees to each side.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class TripleShot : Gun
{
	public override float Fire(Vector2 position)
	{
		Fire2(position, new Vector2(-0.25f , 0.96f));
		Fire2(position , new Vector2(0, 1));
		Fire2(position, new Vector2(0.25f , 0.96f));
		return 0;
	}
}}
