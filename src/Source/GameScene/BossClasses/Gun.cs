/*
 * Base class for a boss gun. Setup stores the owner, derives a bullet speed from the bullet id and
 * sets the starting charge. Load raises the charge, and TryFire, once the charge reaches 1, runs
 * the subclass's Fire at the gun's position. Fire uses the helpers here to create bullets, lasers,
 * air strikes, gas bombs, magic chains, flails or Kali bullets. The low bit of the bullet id marks
 * shots aimed at the player.
 */
using System;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.GameScene.EnemyBullets;

namespace PhoenixForce.Source.GameScene.BossClasses
{
    abstract class Gun
    {
        /// <summary>
        /// Charge added per second by Load; the gun fires when loading reaches 1.
        /// </summary>
        float loadSpeed;
        float loading;
        
        protected Boss boss;
        int myIndex;
        float bulletSpeed;
        int graphicID;
        protected int bulletID;

        int quickGraphicID;
        
        protected int bossIndex;

        /// <summary>
        /// Gun 0 starts at 0.6 charge and the others at 0.9. With loadSpeed 0.5, gun 0 first fires
        /// after 0.8 s and the others after 0.2 s.
        /// </summary>
        public virtual Gun Setup(int bossIndex, int bulletID, float loadSpeed, Boss boss, int index, int quickGraphicID)
        {
            
            this.boss = boss;
            myIndex = index;
            this.bossIndex = bossIndex;
            if (index == 0)
                loading = 0.6f;
            else
                loading = 0.9f;
            this.loadSpeed = loadSpeed;
            this.bulletID = bulletID;
            // graphicID keeps the full id, low bit included; only the local copy is made even for
            // the speed lookup below.
            graphicID = bulletID;

            if (bulletID % 2 == 1)
                bulletID--;

            // Ids without a case leave bulletSpeed at its previous value, which is 0 on a fresh
            // gun.
            switch (bulletID)
            {
                case 0:
                    bulletSpeed = 125;
                    break;
                case 1:
                    bulletSpeed = Orbital.baseSpeed;
                    break;
                case 2:
                    bulletSpeed = Desaccelarator.baseSpeed;
                    break;
                case 4:
                    bulletSpeed = Shooter.baseSpeed;
                    break;
                case 8:
                    bulletSpeed = Deployer.baseSpeed;
                    break;
                case 16:
                    bulletSpeed = Bomb.baseSpeed;
                    break; 
                case 18:
                    bulletSpeed = BombFlaming.baseSpeed;
                    break;
                case 32:
                    bulletSpeed = Sine.baseSpeed;
                    break; 
                case 64:
                    bulletSpeed = Accelerator.baseSpeed;
                    break;
                case 128:
                    bulletSpeed = Interpolator.baseSpeed;
                    break;
                case 144:
                    bulletSpeed = BombInterpolator.baseSpeed;
                    break;
                case 256:
                    bulletSpeed = Falling.baseSpeed;
                    break;
                case 512:
                    bulletSpeed = Flaming.baseSpeed;
                    break;
                case 1024:
                    bulletSpeed = Orbitling.baseSpeed;
                    break;
                case 2048:
                    bulletSpeed = Orbital.baseSpeed;
                    break;
                case 4096:
                    bulletSpeed = ZigZag.baseSpeed;
                    break;
                case 8192:
                    bulletSpeed = 170;
                    break;
            }

            this.quickGraphicID = quickGraphicID;
            // Example: id 0 gives 125 × 1.9 = 237.5 pixels per second.
            bulletSpeed *= 1.9f;
            
            return this;
        }
        public float GetLoadSpeed()
        {
            return loadSpeed;
        }
        public abstract float Fire(Vector2 position);

        public virtual void Reset()
        {
            if (myIndex == 0)
                loading = 0.6f;
            else
                loading = 0.9f;
        }
        public void Load(float deltaSeconds)
        {
            loading += loadSpeed*deltaSeconds;
        }
        /// <summary>
        /// Does not charge the gun; that is Load's job. On firing, the charge resets to 0, Update
        /// runs, and Fire's return value becomes the new charge. Returns 0 when not ready, 1 when
        /// the new charge is below 0.5 and 2 otherwise, so guns whose Fire returns 0 always give 1.
        /// </summary>
        public int TryFire(float deltaSeconds)
        {
            if (loading >= 1)
            {
                loading = 0;
                Update(deltaSeconds);
                loading += Fire(boss.GetGunPosition(myIndex));
                if (loading < 0.5f)
                    return 1;
                return 2;
            }
            return 0;
        }
        public virtual void Update(float deltaSeconds)
        {
        }
        /// <summary>
        /// Odd ids ignore direction and aim at the player's current position; even ids scale the
        /// given direction by bulletSpeed.
        /// </summary>
        public void QuickFire2(Vector2 position, Vector2 direction)
        {
            Vector2 bulletVelocity;
            int ppBulletID = bulletID;
            if (ppBulletID % 2 == 1)
            {
                ppBulletID--;
                Vector2 angle = (EnemyBulletFactory.playerRef.sprite.position - position);
                angle.Normalize();
                bulletVelocity = angle*bulletSpeed;
            }
            else
            {
                bulletVelocity = direction * bulletSpeed;
            }
            QuickEnemyBulletMachine.CreateQuickBullet(position, bulletVelocity, 0, ppBulletID, quickGraphicID);
        }
        /// <summary>
        /// Velocity follows the same aiming rule as QuickFire2. The even id then chooses the bullet
        /// class, and several bullet types are built with the owning boss index.
        /// </summary>
        public void Fire2(Vector2 position, Vector2 direction)
        {
            Vector2 bulletVelocity = direction * bulletSpeed;
            int ppBulletID = bulletID;
            EnemyBullet bullet = null;
            Vector2 angle;
            if (ppBulletID % 2 == 1)
            {
                ppBulletID--;
                angle = (EnemyBulletFactory.playerRef.sprite.position - position);
                angle.Normalize();
                bulletVelocity = angle*bulletSpeed;
            }
            switch (ppBulletID)
            {
                case 0:
                    bullet = new EnemyBullet();
                    break;
                case 2:
                    bullet = new Desaccelarator();
                    break;
                case 4:
                    bullet = new Shooter(bossIndex);
                    break;
                case 8:
                    bullet = new Deployer(bossIndex);
                    break;
                case 16:
                    bullet = new Bomb(bossIndex);
                    break; 
                case 18:
                    bullet = new BombFlaming(bossIndex);
                    break;
                case 32:
                    bullet = new Sine();
                    break; 
                case 64:
                    bullet = new Accelerator();
                    break;
                case 144:
                    bullet = new BombInterpolator(bossIndex, position);
                    break;
                case 128:
                    bullet = new Interpolator(position);
                    break;
                case 256:
                    bullet = new Falling();
                    break;
                case 512:
                    bullet = new Flaming();
                    break;
                case 2048:
                    bullet = new Orbital(bossIndex);
                    break;
                case 4096:
                    bullet = new ZigZag();
                    break;
            }



            // graphicID is passed unchanged, so an aimed shot keeps its odd id for its graphic.
            EnemyBulletFactory.Create(bossIndex, bullet, position, bulletVelocity, graphicID);
        }
        public void FireLaser(Vector2 position)
        {
            EnemyLaserFactory.CreateLaser(position, graphicID);
        }
        public void CreateAirStrikeMark(Vector2 position)
        {
            PhoenixForce.Source.GameScene.AirStrike.AirStrikeFactory.Create(bossIndex, position,
                EnemyBulletFactory.playerRef.GetPosition(), graphicID, 0);
        }
        public void CreateGasBomb(Vector2 position)
        {
            PhoenixForce.Source.GameScene.GasBomb.GasBombFactory.Create(position, graphicID);
        }
        public void CreateMagicChain(Vector2 position)
        {
            PhoenixForce.Source.GameScene.MagicChain.MagicChainFactory.Create(position, graphicID);

        }
        public void CreateFlail()
        {
            PhoenixForce.Source.GameScene.FrogAttacks.FlailFactory.Create(graphicID);
        }
        /// <summary>
        /// Creates three KaliInterpolator bullets at one point with offsets -1, 0 and 1 and zero
        /// starting velocity.
        /// </summary>
        public void CreateKaliInterpolated(Vector2 position)
        {
            EnemyBulletFactory.Create(bossIndex, 
                new PhoenixForce.Source.GameScene.EnemyBullets.KaliInterpolator(position, -1),
                position, Vector2.Zero, graphicID);
            EnemyBulletFactory.Create(bossIndex,
                new PhoenixForce.Source.GameScene.EnemyBullets.KaliInterpolator(position, 0),
                position, Vector2.Zero, graphicID);
            EnemyBulletFactory.Create(bossIndex,
                new PhoenixForce.Source.GameScene.EnemyBullets.KaliInterpolator(position, 1),
                position, Vector2.Zero, graphicID);

        }
        /// <summary>
        /// Drops the owner reference; TryFire reads the boss, so call this only once the gun is
        /// done.
        /// </summary>
        public void Clear()
        {
            boss = null;
        }
    }
}
