/*
 * A gun whose every shot marks an air strike at its position; returning 0 restarts its charge from
 * zero.
 */
using PhoenixForce.Source.GameScene.BossClasses;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.EnemyBullets;

namespace PhoenixForce.Source.GameScene.GunFireMod
{
    class AirStrikeShot:Gun
    {
        public override float Fire(Vector2 position)
        {
            CreateAirStrikeMark(position);

            return 0;
        }
    }
}
