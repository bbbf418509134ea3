/*
 * Every 9 seconds, the first time after 1 second, this passes Attack to BodyPowerUp. With fewer
 * than three bosses alive, Attack creates three boss shields spread across the screen. Otherwise
 * it casts a slow shield on each boss that is alive and not burning.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.AirStrike;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class TrioShield : PowerShot
    {
        private const float RELOAD_TIME = 9;
        public TrioShield()
        {
            currentCharge = 1.0f;
        }

        public override void Update(float deltaSeconds)
        {
            currentCharge -= deltaSeconds;
            if (currentCharge <= 0)
            {
                currentCharge += RELOAD_TIME;
                BodyPowerUp(Attack);
            }
        }

        public void Attack()
        {
            if (BossMaker.instance.GetNBossesAlive()<3)
            {
                // Shields sit at a quarter, half and three quarters of the width. The middle one
                // is at 24% of the height and the outer two at 20%.
                BossShieldFactory.Create(new Vector2(Auxiliar.SCREEN_WIDTH*1.0f/ 4.0f, Auxiliar.SCREEN_HEIGHT*0.2f));
                BossShieldFactory.Create(new Vector2(Auxiliar.SCREEN_WIDTH * 2.0f/4.0f, Auxiliar.SCREEN_HEIGHT * 0.24f));
                BossShieldFactory.Create(new Vector2(Auxiliar.SCREEN_WIDTH * 3.0f/4.0f, Auxiliar.SCREEN_HEIGHT * 0.2f));
            }
            else
            {
                // The list index i is what CastSlowShield receives, so it must match the boss's
                // position in GetBosses.
                for (int i = 0; i < BossMaker.instance.GetBosses().Count; i++)
                {
                    Boss boss = BossMaker.instance.GetBosses()[i];
                    if (boss.alive && !boss.burning)
                    {
                        BossMaker.instance.CastSlowShield(i);
                    }
                }
            }
        }
    }
}
