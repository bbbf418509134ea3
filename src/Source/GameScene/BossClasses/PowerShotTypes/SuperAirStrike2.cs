/*
 * Every 9 seconds, the first time after 1 second, this passes AirStrike to BodyPowerUp. AirStrike
 * creates eight air strikes that start at the player's current position and end on a ring of about
 * 150 units around it.
 */
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.AirStrike;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class SuperAirStrike2 : PowerShot
    {
        private const float RELOAD_TIME = 9;
        public SuperAirStrike2()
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
            // The diagonals use 106 so every offset has length near 150: sqrt(106² + 106²) ≈
            // 149.9. The last argument is omitted for the vertical pair, 0.1 for the horizontal
            // pair, 0.2 for the two right diagonals and 0.3 for the two left ones.
            Vector2 pos = EnemyBulletFactory.playerRef.GetPosition();
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, 150), 1);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(0, -150), 1);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(150, 0), 1, 0.1f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(-150, 0), 1, 0.1f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(106, 106), 1, 0.2f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(106, -106), 1, 0.2f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(-106, 106), 1, 0.3f);
            AirStrikeFactory.Create(bossIndex, pos, pos + new Vector2(-106, -106), 1, 0.3f);
        }
    }
}
