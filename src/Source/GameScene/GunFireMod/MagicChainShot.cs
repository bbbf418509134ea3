/*
 * A gun that creates a magic chain at its position each shot, then restarts charging from zero.
 */
using PhoenixForce.Source.GameScene.BossClasses;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.GunFireMod
{
    class MagicChainShot:Gun
    {
        public override float Fire(Vector2 position)
        {
            CreateMagicChain(position);

            return 0;
        }
    }
}
