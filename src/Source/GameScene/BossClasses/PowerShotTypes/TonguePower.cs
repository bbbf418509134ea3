/*
 * Every 7 seconds, the first time after 1 second, this starts a tongue attack from the boss.
 */
using PhoenixForce.Source.GameScene.FrogAttacks;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class TonguePower : PowerShot
    {
        private const float RELOAD_TIME = 7;
        public TonguePower()
        {
            currentCharge = 1.0f;
        }

        public override void Update(float deltaSeconds)
        {
            currentCharge -= deltaSeconds;
            if (currentCharge <= 0)
            {
                currentCharge += RELOAD_TIME;
                // BodyPowerUp gets an empty callback, while TongueAttack.Attack runs at once in
                // this same Update.
                BodyPowerUp(nothing);
                TongueAttack.Attack(boss);
            }
        }

        public void nothing()
        {
        }
    }
}
