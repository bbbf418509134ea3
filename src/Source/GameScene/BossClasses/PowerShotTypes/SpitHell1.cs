/*
 * Every 9 seconds, the first time after 1 second, this passes Spit0 to BodyPowerUp, which fires
 * ten spits at five targets. The targets are the player's position and points 150 units right,
 * left, above and below it. For each target, one Inter spit starts 50 units left of the boss's
 * first gun and one Retard spit starts 50 units right, both at speed 450.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.SnakeSpit;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class SpitHell1 : PowerShot
    {
        private const float RELOAD_TIME = 9;
        int ID;
        public SpitHell1(int ID)
        {
            currentCharge = 1.0f;
            this.ID = ID;
        }

        public override void Update(float deltaSeconds)
        {
            currentCharge -= deltaSeconds;
            if (currentCharge <= 0)
            {
                currentCharge += RELOAD_TIME;
                BodyPowerUp(Spit0);
            }
        }

        private void DoubleSpitHere(Vector2 targetPoint)
        {
            Vector2 position = boss.GetGunPosition(0);
            Vector2 auxPosition = position + new Vector2(-50, 0); //left
            // Each spit gets its own unit direction from its own start point. The two starts are
            // 100 units apart, so both lines meet at the target.
            Vector2 direction = targetPoint - auxPosition;
            float distance = direction.Length();
            Vector2 normalizedDirection = direction;
            normalizedDirection.Normalize();
            SpitFactory.CreateSpit(auxPosition, normalizedDirection * 450, ID, (int)SpitAnimatedType.Inter);

            auxPosition = position + new Vector2(50, 0); //right
            normalizedDirection = targetPoint - auxPosition;
            distance = normalizedDirection.Length();
            normalizedDirection /= distance;
            SpitFactory.CreateSpit(auxPosition, normalizedDirection * 450, ID, (int)SpitAnimatedType.Retard);
        }

        public void Spit0()
        {
            // The ±150 offsets on each axis plus the player's own position form a plus-shaped set
            // of targets.
            DoubleSpitHere(EnemyBulletFactory.playerRef.GetPosition() + new Vector2(150, 0 ));
            DoubleSpitHere(EnemyBulletFactory.playerRef.GetPosition() + new Vector2(-150, 0));
            DoubleSpitHere(EnemyBulletFactory.playerRef.GetPosition() + new Vector2(0, -150));
            DoubleSpitHere(EnemyBulletFactory.playerRef.GetPosition() + new Vector2(0, 150));
            DoubleSpitHere(EnemyBulletFactory.playerRef.GetPosition());
        }
    }
}
