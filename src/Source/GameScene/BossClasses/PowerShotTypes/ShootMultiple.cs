/*
 * Boss power shot that fires a fan of N bullets from the boss centre. N of 3, 4 or 5 picks a fixed
 * set of angles, and any other N fires nothing. The charge first runs out after 1 second and then
 * every 6 seconds, and each time Fire is handed to BodyPowerUp. CreateBullet maps bulletID to a
 * bullet class and passes it with the position, the velocity and the ID to
 * EnemyBulletFactory.Create.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.Basics;
using PhoenixForce.Source.GameScene.EnemyBullets;

namespace PhoenixForce.Source.GameScene.BossClasses.PowerShotTypes
{
    class ShootMultiple: PowerShot
    {
        private const float RELOAD_TIME = 6;
        /// <summary>
        /// N is bullets per volley, bulletID picks the bullet class, and bulletSpeed scales each
        /// unit direction into a velocity.
        /// </summary>
        int N, bulletID, bulletSpeed;
        public ShootMultiple(int bulletID, int N,int speed=300)
        {
            this.N = N;
            this.bulletSpeed = speed;
            this.bulletID = bulletID;
            // The first volley comes after one second rather than a full reload.
            currentCharge = 1.0f;
        }

        public override void PreJIT()
        {
            base.PreJIT();
            // PreJIT calls Fire directly, not through BodyPowerUp, so it creates a real volley.
            Fire();
        }

        public override void Update(float deltaSeconds)
        {
            currentCharge -= deltaSeconds;
            if (currentCharge <= 0)
            {
                // Adding the reload keeps any overshoot: a charge of -0.02 becomes 5.98, so the
                // average rate stays one volley per 6 seconds.
                currentCharge += RELOAD_TIME;
                BodyPowerUp(Fire);
            }
        }

        public void Fire()
        {
            Vector2 bossCenter = boss.GetCenter();
            // Each direction is (sin a, cos a). a = 0 gives (0,1) along +Y, and each +a/-a pair
            // mirrors across it.
            switch (N)
            {
                case 3:
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(-0.2181661625703176), (float)Math.Cos(-0.2181661625703176)));
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(0.2181661625703176), (float)Math.Cos(0.2181661625703176)));
                    CreateBullet(bossCenter, new Vector2(0, 1));
                    break;
                // Four bullets form two mirrored pairs with no centre bullet.
                case 4:
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(-0.2617993950843811), (float)Math.Cos(-0.2617993950843811))); //-15*?
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(0.08726646502812703), (float)Math.Cos(0.08726646502812703))); //5*?
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(0.2617993950843811), (float)Math.Cos(0.2617993950843811))); //15*?
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(-0.08726646502812703), (float)Math.Cos(-0.08726646502812703))); //-5*?
                    break;
                // Five bullets form two mirrored pairs plus the centre bullet along +Y.
                case 5:
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(-0.2617993950843811), (float)Math.Cos(-0.2617993950843811))); //-15*?
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(0.13089969754219055), (float)Math.Cos(0.13089969754219055))); //7.5*?
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(0.2617993950843811), (float)Math.Cos(0.2617993950843811))); //15*?
                    CreateBullet(bossCenter, new Vector2((float)Math.Sin(-0.13089969754219055), (float)Math.Cos(-0.13089969754219055))); //-7.5*?
                    CreateBullet(bossCenter, new Vector2(0, 1));
                    break;
            }
        }

        private void CreateBullet(Vector2 position, Vector2 direction)
        {

            int bullet = bulletID;
            // The velocity is a unit direction times the speed, e.g. (0,1) × 300 = (0,300).
            Vector2 speed = direction * bulletSpeed;
            EnemyBullet enemyBullet;

            // Only these exact IDs get a subclass; every other value falls to a plain EnemyBullet.
            switch (bullet)
            {
                case 4:
                    // Shooter gets the scalar speed, not the velocity vector.
                    enemyBullet = new Shooter(bulletSpeed);
                    break;
                case 16:
                    enemyBullet = new Bomb(bossIndex);
                    break;
                case 18:
                    enemyBullet = new BombFlaming(bossIndex);
                    break;
                case 32:
                    enemyBullet = new Sine();
                    break;
                case 8:
                    enemyBullet = new Deployer(bossIndex);
                    break;
                case 2:
                    enemyBullet = new Desaccelarator();
                    break;
                case 128:
                    // Interpolator and BombInterpolator take the spawn position. Bomb,
                    // BombFlaming, Deployer and BombInterpolator take bossIndex.
                    enemyBullet = new Interpolator(position);
                    break;
                case 64:
                    enemyBullet = new Accelerator();
                    break;
                case 144:
                    enemyBullet = new BombInterpolator(bossIndex, position);
                    break;
                case 256:
                    enemyBullet = new Falling();
                    break;
                case 512:
                    enemyBullet = new Flaming();
                    break;
                default:
                    enemyBullet = new EnemyBullet();
                    break;
            }
            // The factory gets the chosen object along with the spawn position, the velocity and
            // the original bulletID.
            EnemyBulletFactory.Create(bossIndex, enemyBullet, position, speed, bulletID);
        }
    }
}
