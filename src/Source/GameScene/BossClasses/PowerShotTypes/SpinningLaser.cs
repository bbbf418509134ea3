/*
 * Every 8 seconds, the first time after 1 second, this passes Fire2 to BodyPowerUp. Fire2 flips
 * the shared EnemyLaser.rotationDir and creates four lasers at the boss's first gun, on the
 * diagonals π/4, 3π/4, 5π/4 and -π/4, which are 90 degrees apart.
 */
using System;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class SpinningLaser : PowerShot
    {
        private const float RELOAD_TIME = 8;
        public SpinningLaser()
        {
            currentCharge = 1.0f;
        }

        public override void Update(float deltaSeconds)
        {
            currentCharge -= deltaSeconds;
            if (currentCharge <= 0)
            {
                currentCharge += RELOAD_TIME;
                BodyPowerUp(Fire2);
            }
        }


        public void Fire2()
        {
            Vector2 position = boss.GetGunPosition(0);
            // rotationDir is static, so each volley alternates it between 1 and -1. Any value
            // other than 1 becomes 1.
            if (EnemyLaser.rotationDir == 1)
            {
                EnemyLaser.rotationDir = -1;
            }
            else
            {
                EnemyLaser.rotationDir = 1;
            }
            EnemyLaserFactory.CreateLaser(position, 4, (float)((3 * Math.PI) / 4));
            EnemyLaserFactory.CreateLaser(position, 4, (float)(-Math.PI / 4));
            EnemyLaserFactory.CreateLaser(position, 4, (float)(Math.PI / 4));
            EnemyLaserFactory.CreateLaser(position, 4, (float)((5 * Math.PI) / 4));
        }
    }
}
