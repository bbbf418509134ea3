/*
 * Fires two bullets from one point, angled about 20 degrees either side of straight down.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class DoubleShot : Gun
{
	public override float Fire(Vector2 position)
	{
		var side = new Vector2(0,0);
		Fire2(position-side , new Vector2(-0.34f, 0.92f));
		Fire2(position + side, new Vector2(0.34f, 0.92f));
		return 0;
	}
}}
