/*
 * Builds and runs one boss enemy: the constructor reads a gun table for the chosen variation,
 * creates two guns and an ID-specific power shot, prepares that ID's attack factories, and loads
 * its sounds. Each frame, Update charges the active guns and fires them with a short cooldown
 * between shots. Once the boss reaches its last phase, Update also runs the power shot. Hit drives
 * the boss through three HP phases that unlock the second gun, then speed and the power shot, and
 * finally start a burn that ends in Invalidate. The rage multiplier starts at zero, so Reset or
 * SetRageLevel must be called before Update, or the guns never charge.
 */
using System;
using System.Collections.Generic;
using PhoenixForce.Source.GameScene.GunFireMod;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene.FrogAttacks;

namespace PhoenixForce.Source.GameScene.BossClasses
{
    public class Boss
    {
        /// <summary>
        /// Sprite that does the moving, drawing, collision, particles and the hurt, burn and
        /// power-up effects; most public methods forward to it.
        /// </summary>
        public Body body;

        /// <summary>
        /// Always holds two guns, in slot order 0 and 1; slot index i also picks gunSFX[i].
        /// </summary>
        private List<Gun> guns;
        private float HP;
        private int HPMax;
        /// <summary>
        /// Fight phase, 1 to 3, advanced only by Hit: phase 2 adds the second gun, phase 3 adds
        /// speed and the power shot, and only phase 3 can end in death.
        /// </summary>
        private int part;

        private float speedMultiplier;
        /// <summary>
        /// Scales gun charging together with speedMultiplier; it stays 0 until Reset or
        /// SetRageLevel sets it.
        /// </summary>
        private float rageMultiplier;

        /// <summary>
        /// -1 means every active gun may charge and fire; otherwise only the gun in this slot does,
        /// until it reports a finished shot.
        /// </summary>
        private int gunLock = -1;

        /// <summary>
        /// Number of gun slots, counted from 0, that Update charges: 1 in phase 1 and 2 from phase
        /// 2 on.
        /// </summary>
        private int gunsActive;

        public bool alive;

        private PowerShot powerShot;
        /// <summary>
        /// Set only when phase 3 begins; cleared again by Reset.
        /// </summary>
        private bool powerShotAvailable;

        private int HPBase;

        private int ID;
        /// <summary>
        /// Seconds left before guns or the power shot may act again; 0.2 after each finished shot
        /// or power-up, and 4 after ReviveCooldown.
        /// </summary>
        private float gunCoolDown;


        private string deathSFX;
        private string hurtSFX;

        private string powerSFX;

        private string[] gunSFX;

        /// <summary>
        /// True from the killing hit until the body's burn calls Invalidate; while set, the boss
        /// ignores hits, movement and freezing, and only emits fire particles.
        /// </summary>
        public bool burning;

        private Vector2 lifeBarPos;

        /// <summary>
        /// While true, guns charge at twice the normal rate.
        /// </summary>
        private bool haste;

        /// <summary>
        /// Builds the boss for a given ID and variation; maker is not used here, and HPBase times
        /// the body's hpMultiplier gives the maximum HP.
        /// </summary>
        public Boss(int index, int ID, int variation, float[] gunsSettings, BossMaker maker, int HPBase, bool shouldCreateNewTexture)
        {
            this.HPBase = HPBase;
            alive = true;
            speedMultiplier = 1f;
            
            part = 1;

            string type = "Boss/" + ID;

            body = new Body(ID, variation, type, shouldCreateNewTexture);
            gunsActive = 0;
            
            this.ID = ID;           

            guns = new List<Gun>();

            //guns
            for (int i = 0; i < 6; i += 3)
            {
                
                // gunsSettings holds six floats per variation, three per gun: gun kind, shot type
                // and a setting passed to Setup. For example, variation 1 with i = 3 reads entries
                // 9, 10 and 11.
                int j = i + (6*variation);
                int offsetIndex = (int)(gunsSettings[j]);
                int shotType = (int)(gunsSettings[j+1]);

                Gun g;

                // Kind 0 or any number above 21 falls back to SingleShot.
                switch(offsetIndex)
                {
                    case 1:
                        g = new DoubleShot(); 
                        break;
                    case 2:
                        g = new TripleShot();
                        break;
                    case 3:
                        g = new LaserFireMod();
                        break;
                    case 4:
                        g = new AirStrikeShot();
                        break;
                    case 5:
                        g = new MagicChainShot();
                        break;
                    case 6:
                        g = new SpreadShot();
                    	break;
                    case 7:
                        g = new SpreadShot2();
                    	break;
                    case 8:
                        g = new FlameShot();
                    	break;
                    case 9:
                        g = new SideShot();
                        break;
                    case 10:
                        g = new DeployBabies();
                        break;
                    case 11:
                        g = new GasBombShot();
                        break;
                    case 12:
                        g = new FlailShot();
                        break;
                    case 13:
                        g = new FlameShot2();
                        break;
                    case 14:
                        g = new WallShot();
                        break;
                    case 15:
                        g = new ScarabShot();
                        break;
                    case 16:
                        g = new KaliShot();
                        break;
                    case 17:
                        g = new BuildShield();
                        break;
                    case 18:
                        g = new NeedleShot();
                        break;
                    case 19:
                        g = new DoubleSpitShot();
                        break;
                    case 20:
                        g = new HastePower();
                        break;
                    case 21:
                        g = new KaliInverseShot();
                        break;
                    default:
                        g = new SingleShot();
                        break;

                }
                // i / 2 uses integer division, so i = 0 gives slot 0 and i = 3 gives slot 1.
                guns.Add(g.Setup(index, shotType, gunsSettings[j + 2], this, i / 2, QuickEnemyBulletMachine.GetGraphicID(ID, shotType, variation)));
            }

            // Each ID sets up the shared factories its attacks use and picks a power shot; any ID
            // above 13 is handled like ID 0.
            switch(ID)
            {
                case 0:                                                                //phoenix
                default:
                    EnemyBulletFactory.BossPreSetup(ID, index, 0);
                    if (variation == 0)
                        powerShot = new PowerShotTypes.ShootMultiple(0, 5, 300);
                    else
                        powerShot = new PowerShotTypes.ShootMultiple(32, 5, 300);
                    break;
                case 1://Yorn
                    EnemyLaserFactory.Setup();
                    if (variation == 0)
                        powerShot = new PowerShotTypes.DualLaser();
                    else
                        powerShot = new PowerShotTypes.SpinningLaser();
                    break;
                case 2://Spike
                    AirStrike.AirStrikeFactory.Setup();
                    EnemyBulletFactory.BossPreSetup(ID, index, 0);
                    if (variation == 0)
                        powerShot = new PowerShotTypes.SuperAirStrike1();
                    else
                        powerShot = new PowerShotTypes.SuperAirStrike2();
                    break;
                case 3:// AZT
                    MagicChain.MagicChainFactory.Setup();
                    if(variation==0)
                        powerShot = new PowerShotTypes.DualChain1();
                    else
                        powerShot = new PowerShotTypes.DualChain2();
                    break;
                case 4://ATK
                    EnemyBulletFactory.BossPreSetup(ID, index, 0);
                    powerShot = new PowerShotTypes.MegaInterpolator(index);
                    break;
                case 5:// slug
                    QuickEnemyBulletMachine.SetupBossBullets(ID, variation);
                    EnemyBulletFactory.BossPreSetup(ID, index, variation);
                    powerShot = new PowerShotTypes.ShootMultiple(16 * 16, 5, -200);
                    break;
                case 6:
                    QuickEnemyBulletMachine.SetupBossBullets(ID, variation);
                    EnemyBulletFactory.BossPreSetup(ID, index, variation);
                    if (variation == 0)
                        powerShot = new PowerShotTypes.ShootMultiple(16, 3, 300);
                    else
                        powerShot = new PowerShotTypes.ShootMultiple(9 * 2, 3, 300);
                    break;
                case 7:
                    QuickEnemyBulletMachine.SetupBossBullets(ID, variation);
                    EnemyBulletFactory.BossPreSetup(ID, index, variation);
                    if (variation == 0)
                        powerShot = new PowerShotTypes.ShootMultiple(8, 3, 220);
                    else
                        powerShot = new PowerShotTypes.BabyWave();
                    break;
                case 8://mage
                    GasBomb.GasBombFactory.Setup();
                    powerShot = new PowerShotTypes.GasBombPower(variation);
                    break;
                case 9:
                    EnemyBulletFactory.BossPreSetup(ID, index, 0);
                    powerShot = new PowerShotTypes.CircularAmbush(index);
                    break;
                case 10:
                    FlailFactory.Setup(this, variation);
                    TongueAttack.Setup();

                    powerShot = new PowerShotTypes.TonguePower();
                    break;
                case 11:
                    EnemyBulletFactory.BossPreSetup(ID, index, 0);
                    // Only variations 0 and 1 assign a power shot for this ID.
                    if (variation == 0)
                        powerShot = new PowerShotTypes.ScarabBurst();
                    else if (variation == 1)
                    {
                        powerShot = new PowerShotTypes.ScarabBurst();
                        QuickEnemyBulletMachine.SetupBossBullets(ID, variation);
                    }
                    break;
                case 12://cactus
                    EnemyBulletFactory.BossPreSetup(ID, index, 0);
                    BossShieldFactory.Setup();
                    if(variation==0)
                        powerShot = new PowerShotTypes.MegaShield();
                    else
                        powerShot = new PowerShotTypes.TrioShield();
                    break;
                case 13://snake
                    EnemyBulletFactory.BossPreSetup(ID, index, variation);
                    QuickEnemyBulletMachine.SetupBossBullets(ID, variation);
                    SnakeSpit.SpitFactory.SetupFactory(index);
                    if (variation == 0)
                        powerShot = new PowerShotTypes.SpitHell1(variation);
                    else
                        powerShot = new PowerShotTypes.SpitHell2(variation);
                    break;
            }

            // Sound keys are built from the ID; IDs above 13 use the generic boss sounds.
            switch (ID)
            {
                default:
                    powerSFX = "Boss/powerupSFX";
                    hurtSFX = "Boss/hitSFX";
                    deathSFX = "Boss/explosionSFX";
                    gunSFX = new[] { "Boss/shootSFX", "Boss/shootSFX" };
                    break;
                case 0:
                case 4:
                case 11:
                case 12:
                case 13:
                    powerSFX = "Boss/" + ID +"vocalB";
                    hurtSFX = "Boss/" + ID+ "vocal";
                    deathSFX = "Boss/" + ID+ "death";
                    gunSFX = new[] {"Boss/" + ID + "attack", "Boss/" + ID + "attackB"};
                    break;
                case 6: //frog
                    powerSFX = "Boss/" + ID + "vocalB";
                    hurtSFX = "Boss/" + ID + "vocal";
                    deathSFX = "Boss/" + ID + "death";
                    // Variation 1 of this ID swaps the two attack sounds, so slot 0 plays the
                    // "attackB" key.
                    if(variation==0)
                        gunSFX = new[] { "Boss/" + ID + "attack", "Boss/" + ID + "attackB" };
                    else
                        gunSFX = new[] { "Boss/" + ID + "attackB", "Boss/" + ID + "attack" };
                    break;
                case 1:
                case 2:
                case 3:
                case 5:
                case 7:
                case 8:
                case 9:
                case 10:
                    powerSFX = "Boss/" + ID + "vocalB";
                    hurtSFX = "Boss/" + ID + "vocal";
                    deathSFX = "Boss/" + ID + "death";
                    gunSFX = new[] { "Boss/" + ID + "attack", "Boss/" + ID + "attack" };
                    break;
            }

            
            // Must come after both switches, because powerShot is assigned inside the first one.
            powerShot.SetOwner(this, index);
            gunsActive = 1;

            // Truncated to an int: for example, hpMultiplier 1.5 with HPBase 1000 gives 1500.
            HPMax = (int)(body.hpMultiplier * HPBase);
            HP = HPMax;
            gunCoolDown = 0;
            SoundManager.Load(gunSFX[0]);
            SoundManager.Load(gunSFX[1]);
            SoundManager.Load(powerSFX);
            SoundManager.Load(hurtSFX);
            SoundManager.Load(deathSFX);

            // Keeps the life bar offset upward by half the body height from the body position.
            lifeBarPos = new Vector2(0,-body.halfHeight);
        }

        /// <summary>
        /// Runs each gun's Fire path once at a fixed point and resets it afterwards, and emits one
        /// particle, so this work happens once before play; the guns end up in their reset state.
        /// </summary>
        public void PreJit()
        {
            guns[0].Fire(new Vector2(-100, 0));
            guns[0].Reset();
            guns[1].Fire(new Vector2(-100, 0));
            guns[1].Reset();
            body.EmitParticles_Fast(1,1);

        }

        public void ReceiveHaste()
        {
            haste = true;
        }

        public void RemoveHaste()
        {
            haste = false;
        }

        /// <summary>
        /// Brings the boss back to full health in phase 1 with one active gun, no lock, no haste
        /// and no cooldown, and takes its rage level from BossMaker.
        /// </summary>
        public void Reset()
        {
            HP = HPMax;
            body.Reset();
            
            gunsActive = 1;

            powerShot.Reset();
            
            // HPMax is recomputed after HP has been set, from the multiplier the body holds after
            // its own Reset.
            HPMax = (int) (body.hpMultiplier * HPBase);

            alive = true;
            speedMultiplier = 1f;

            rageMultiplier = BossMaker.instance.RageLevel();

            part = 1;

            powerShotAvailable = false;

            for(int i=0; i<guns.Count; i++)
                guns[i].Reset();

            gunCoolDown = 0;
            gunLock = -1;
            burning = false;
            haste = false;
        }

        /// <summary>
        /// Does nothing once the boss is dead. While burning, it only emits particles. It fires
        /// only while the body is in the flying status.
        /// </summary>
        public void Update(float deltaSeconds)
        {
            if(alive)
            {
                if (!burning)
                {
                    if(body.status == Body.Status.flying)
                    {
                        // While the cooldown runs, no gun charges and the power shot waits.
                        if (gunCoolDown > 0)
                        {
                            gunCoolDown -= deltaSeconds;
                 
                        }
                        else
                        {
                            // Guns are tried in slot order, and the loop stops at the first result
                            // of 1 or 2, so slot 0 has priority and slot 1 does not charge on that
                            // frame.
                            for (int i = 0; i < gunsActive; i++)
                            {
                                if (gunLock == -1 || gunLock == i)
                                {
                                    
                                    // Charge time is scaled by the phase speed and the rage level:
                                    // with delta 0.016, speed 1.3 and rage 1, a gun gets about
                                    // 0.021 s, or about 0.042 s under haste.
                                    if (haste == false)
                                        guns[i].Load(deltaSeconds*speedMultiplier*rageMultiplier);
                                    else
                                        guns[i].Load(2f * deltaSeconds * speedMultiplier * rageMultiplier);
                                    int result = guns[i].TryFire(deltaSeconds);

                                    // Result 1 ends a shot: it starts the 0.2 s cooldown and frees
                                    // the lock. The sound plays here only if the gun was not
                                    // locked, because a locked gun already played it when it
                                    // returned 2.
                                    if (result == 1)
                                    {
                                        gunCoolDown = 0.2f;
                                        if(gunLock==-1)
                                            SoundManager.Play(gunSFX[i], 1, 0);
                                        gunLock = -1;
                                        break;
                                    }
                                    else if (result == 2)
                                    {
                                        if (gunLock != -1)
                                            break;
                                        else
                                        {
                                            SoundManager.Play(gunSFX[i], 1, 0);
                                            gunLock = i;
                                            break;
                                        }
                                    }

                                }

                            }

                            
                            // Runs only in phase 3, with no gun locked and no cooldown set on this
                            // frame, so a shot finished just now delays the power shot by 0.2 s.
                            if(powerShotAvailable && gunLock==-1 && gunCoolDown<=0)
                                powerShot.Update(deltaSeconds);


                            

                               
                        }
                        
                               
                    }

                    
                }
                else
                {
                    // The particle count grows with the square of Auxiliar.scale: a scale of 2
                    // gives (int)(2 * 4) = 8 particles per frame.
                    body.EmitParticles_Fast((int)(2f * Auxiliar.scale * Auxiliar.scale) , 30);
                }
            }
                    
        }

        /// <summary>
        /// Passed to body.Burn as a callback. Clearing alive stops Update and Draw, and makes Hit
        /// and MoveTo ignore the boss.
        /// </summary>
        private void Invalidate()
        {
            alive = false;
            body.EmitParticles_Fast((int)(15f * Auxiliar.scale * Auxiliar.scale), 40);

        }

        public Vector2 GetGunPosition(int index = 0)
        {
            return body.GetGunsPositions(index);
        }

        /// <summary>
        /// Each accepted hit reports damage to BossMaker once, plus once more for each phase change
        /// or for the death.
        /// </summary>
        public void Hit(float damage)
        {
            if(alive && !burning)
            {
                    BossMaker.instance.BossDamaged();
                    HP -= damage;

                    // Only one phase change can happen per hit. For example, with HPMax 1000, a
                    // 700 hit leaves 300 HP and only reaches phase 2. The next hit then enters
                    // phase 3, because 300 < 400.
                    if (part == 1)
                    {
                        // Below 80% of HPMax the second gun slot becomes active.
                        if (HP < HPMax * .80f)
                        {
                            BossMaker.instance.BossDamaged();
                            part = 2;
                            body.Hurt();
                            gunsActive++;
                            SoundManager.Play(hurtSFX, 1, 0);


                        }
                    }
                    else if (part == 2)
                    {
                        if (HP < HPMax * .4f)
                        {
                            SoundManager.Play(hurtSFX, 1, 0);
                            BossMaker.instance.BossDamaged();
                            body.Hurt();
                            part = 3;
                            // Compounds with the current speed; since Reset restores 1, the phase
                            // 3 value is 1.3.
                            speedMultiplier *= 1.3f;
                            powerShotAvailable = true;
                        }
                    }
                    else
                    {
                        // Death is checked only in phase 3, so HP can drop to or below zero
                        // earlier without killing the boss.
                        if (HP <= 0)
                        {
                            BossMaker.instance.BossDamaged();
                            burning = true;
                            // The boss stays alive and drawn while it burns, until the body calls
                            // Invalidate.
                            body.Burn(Invalidate);
                            BossMaker.instance.DropPrize(GetCenter());
                            BossMaker.instance.BossDied();
                            SoundManager.Play(deathSFX, 1, 0);
                            // ID 10's tongue and flail attacks are shut down here, since they are
                            // set up for this boss in the constructor.
                            if(ID==10)
                            {
                                TongueAttack.Deactivate();
                                FlailFactory.BurnAll();
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Ignored while burning.
        /// </summary>
        public void Freeze()
        {
            if(!burning)
                body.StartFreezeEffect(0.3f);
        }


        /// <summary>
        /// Draws nothing once the boss is dead. The life bar width is the HP fraction: for example,
        /// HP 600 of 1500 gives a width of 0.4.
        /// </summary>
        public void Draw(float deltaSeconds, SpriteSuper lifeBar)
        {
            if(alive)
            {
                body.Draw(deltaSeconds);

              

                lifeBar.position = body.position + lifeBarPos;

                lifeBar.SetScale(HP/HPMax, 1);
                lifeBar.Draw();
                
            }
        }

        public SpriteAnimated GetHittableSprite()
        {
            return body;
        }

        /// <summary>
        /// A hit on either the body or its wings counts, and the body is tested first.
        /// </summary>
        public bool CheckCollision(SpriteAbstract other)
        {
            if(body.CheckCollision(other))
                return true;
            if(body.CheckWingsCollision(other))
               return true;

            return false;
        }

        public bool CheckCollision(Vector2 point)
        {
            if (body.CheckCollision(point.X, point.Y))
                return true;
            if (body.CheckWingsCollision(point))
                return true;

            return false;
        }

        /// <summary>
        /// Plays the power sound and pauses the guns and the power shot for 0.2 s after the body's
        /// power-up starts.
        /// </summary>
        public void BodyPowerUp(Action actualPower)
        {
            body.PowerUp(actualPower);
            SoundManager.Play(powerSFX, 1, 0);
            gunCoolDown = 0.2f;
        }

        public Vector2 GetCenter()
        {
            return body.position;
        }

        /// <summary>
        /// Movement time is scaled by speedMultiplier, so the boss moves 1.3 times faster in phase
        /// 3; this is ignored while burning or dead.
        /// </summary>
        public void MoveTo(Vector2 position, float deltaSeconds)
        {
            if (alive && !burning)
            {
                    body.MoveTo(position, deltaSeconds * speedMultiplier);
            }
        }

        /// <summary>
        /// Overrides the rage level that Reset reads from BossMaker; a value of 0 stops guns from
        /// charging.
        /// </summary>
        public void SetRageLevel(float speed)
        {
            rageMultiplier = speed;
        }

        public bool Apresentation(float deltaSeconds)
        {
            return body.Apresentation(deltaSeconds);
        }

        /// <summary>
        /// Float division, since HP is a float; gives the same ratio the life bar uses.
        /// </summary>
        public float PercentHPLeft()
        {
            return HP / HPMax;
        }

        /// <summary>
        /// Releases the body, guns, power shot and sound keys; after this, any call that touches
        /// them finds null, so the boss must not be used again.
        /// </summary>
        public void Clear()
        {
            body = body.Clear();

            foreach (Gun g in guns)
                g.Clear();
            
            powerShot = null;
            deathSFX = null;
            gunSFX = null;
            hurtSFX = null;
            powerSFX = null;

            guns.Clear();
            guns = null;
        }

        /// <summary>
        /// Holds guns and the power shot for 4 s of flying time, because the cooldown only counts
        /// down while the body is flying.
        /// </summary>
        public void ReviveCooldown()
        {
            gunCoolDown = 4f;
        }
    }
}
