/*
 * Fires no bullet: each call asks the boss maker instance to cast haste, returning 0.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.BossClasses;

namespace PhoenixForce.Source.GameScene.GunFireMod {
class HastePower : Gun
{
	public override float Fire(Vector2 position)
	{
		BossMaker.instance.CastHasteOnSomebody();
		return 0;
	}
}}
