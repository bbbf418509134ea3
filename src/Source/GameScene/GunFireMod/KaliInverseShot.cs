/*
 * Fires four bullets nearly straight down in a tight fan, about 2 and 6 degrees either side of
 * vertical.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class KaliInverseShot : Gun
{
	public override float Fire(Vector2 position)
	{
		QuickFire2(position, new Vector2(0.033f, 1));
		QuickFire2(position, new Vector2(-0.033f, 1));
		QuickFire2(position, new Vector2(0.1f, 1));
		QuickFire2(position, new Vector2(-0.1f, 1));
		return 0;
	}
}}
