/*
 * Every 9 seconds, the first time after 1 second, this passes AirStrike to BodyPowerUp. AirStrike
 * creates five air strikes from the boss's first gun to points 100 through 500 units along +Y. The
 * last argument steps 0.1, 0.2, 0.3 and 0.4 after the first strike, which omits it.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.AirStrike;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class SuperAirStrike1 : PowerShot
    {
        private const float RELOAD_TIME = 9;
        public SuperAirStrike1()
        {
            currentCharge = 1.0f;
        }

        public override void Update(float deltaSeconds)
        {
            currentCharge -= deltaSeconds;
            if (currentCharge <= 0)
            {
                currentCharge += RELOAD_TIME;
                BodyPowerUp(AirStrike);
            }
        }

        public void AirStrike()
        {
            Vector2 pos = boss.GetGunPosition(0);
            // Targets step 100 units along +Y, so the strikes line up straight out from the gun.
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, 100), 1);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, 200), 1, 0.1f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, 300), 1, 0.2f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, 400), 1, 0.3f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, 500), 1, 0.4f);
        }
    }
}
