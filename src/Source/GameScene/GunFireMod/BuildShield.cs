/*
 * A gun that, on firing, shields the weakest living boss when its bullet id is 0, and otherwise
 * drops a slow shield under its own boss.
 */
using PhoenixForce.Source.GameScene.BossClasses;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.GunFireMod
{
    class BuildShield:Gun
    {
        public override float Fire(Vector2 position)
        {
            if (bulletID == 0)
                BossMaker.instance.CastShieldOnSomebody();
            else
                BossMaker.instance.CastSlowShield(bossIndex);
            return 0;
        }
    }
}
