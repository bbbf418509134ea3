/*
 * Every 9 seconds, the first time after 1 second, this passes Spit0 to BodyPowerUp, which fires
 * six spits at three targets. The targets ignore the player's X and use only the player's Y. For
 * each target, an Inter spit starts 50 units left of the boss's first gun and a Retard spit starts
 * 50 units right, each moving at 450 along its own line to the target.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.SnakeSpit;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class SpitHell2 : PowerShot
    {
        private const float RELOAD_TIME = 9;
        int ID;
        public SpitHell2(int ID)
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
            // Direction and speed are computed per spit, so the left and right spits cross at the
            // target.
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
            // With SCREEN_WIDTH 800 and player Y 600, the targets are (550,500), (250,500) and
            // (400,450).
            float p=EnemyBulletFactory.playerRef.GetPosition().Y;
            DoubleSpitHere(new Vector2(Auxiliar.SCREEN_WIDTH / 2.0f + 150, p - 100));
            DoubleSpitHere(new Vector2(Auxiliar.SCREEN_WIDTH / 2.0f - 150, p - 100));
            DoubleSpitHere(new Vector2(Auxiliar.SCREEN_WIDTH / 2.0f, p - 150));
        }
    }
}
