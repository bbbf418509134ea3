using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.BossClasses;
using PhoenixForce.Source.GameScene.PlayerClasses;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace PhoenixForce.Source.GameScene {
    /// <summary>
    /// Encapsulate the behavior of the player
    /// </summary>
    public class Player {
        public SpriteSuper sprite { get; private set; }
        private SpriteAnimated animation;                   // Visual of the player sprite
        private PlayerGun gun;                              // Object that controls the shooting

        private Action PhoenixDown;
        public float ivulnerableTime;                       // Time of invincible effect on
        private float afterDeathTime;                       // Time after the explosion is done
        public bool dead;                                   // Checks if the player is alive or not

        private float fingerDistance;                       // Determines the flap behavior.
        private bool flapping;                              // Determines the flap behavior.

        private bool hasSpecialShot;                        // Checks if the phoenix on use has a special shot or not
        private float specialShotDelay;                     // Controls when the special shot is ready to use
            private float specialShotDelayVisual = -1;
            private float specialShotReload = 1f;           // Time to complete the bar
        private Action CreateSpecialShot;                   // Action that creates the special shot

        private float BASE_POWER_DELAY;                     // Minimun delay of a given phoenix
        private SpriteSuper powerBarDelay;                  // Draw block
        private Vector2 powerBarPos;                        // Where power bar will appear

        private int ID;                                     // Contains the current phoenix
        public static byte ParticleID;                      // Contains the id of the fire particle, as it has to stay the same color temporarily

        private bool gunsActive;                            // Info about the condition of the guns

        public Player(Action endBattle, Action createSpecialShot) {
            SelectParticle();

            PhoenixDown = endBattle;
            dead = false;
            afterDeathTime = 1f;
            
            // Creates the hit box/pivot of the player
            this.sprite = new SpriteSuper("Player/playerHitBox", new Vector2(Auxiliar.SCREEN_WIDTH / 2, Auxiliar.SCREEN_HEIGHT + 100), Auxiliar.scale, 0.0f);
            this.sprite.CreateHitBox(0.4f);

            gun = new PlayerGun(this, Auxiliar.selectedPhoenix);

            ivulnerableTime = 0;
            CreateSpecialShot = createSpecialShot;
            UpdatePhoenix();

            SoundManager.Load("Player/explosion");
            SoundManager.Load("Player/powerUp");

            powerBarPos = new Vector2(0f, -(animation.halfHeight + 5));
            powerBarDelay = new SpriteSuper("Player/powerBar", animation.position + powerBarPos, 1f, 0f);
        }

        /// <summary>
        /// Resets the values of the player to play the game again
        /// </summary>
        public void Reset() {
            ivulnerableTime = 0;

            sprite.position = new Vector2(Auxiliar.SCREEN_WIDTH / 2, Auxiliar.SCREEN_HEIGHT + 100);
            animation.position = sprite.position;
            
            dead = false;
            afterDeathTime = 1f;
            specialShotDelay = BASE_POWER_DELAY * 0.7f;
            gunsActive = true;
            specialShotDelayVisual = -1f;

            // If changed the phoenix
            if(Auxiliar.selectedPhoenix != ID) {
                ID = Auxiliar.selectedPhoenix;
                animation.Clear();
                UpdatePhoenix();
            }

            gun = new PlayerGun(this, Auxiliar.selectedPhoenix);          

            animation.Play(1, false, CheckNextAnimation);
        }

        /// <summary>
        /// Reload animations according to selected phoenix
        /// </summary>
        private void UpdatePhoenix() {
            animation = new SpriteAnimated("Player/phoenix" + Auxiliar.selectedPhoenix, sprite.position, 1, 1);

            // Idle animation
            animation.RegisterAnimation(0, 0, 19, 30, true, 0);
            // Flap animation
            animation.RegisterAnimation(1, 20, 24, 30, true, 0);
            // Flap up animation
            animation.RegisterAnimation(10, 0, 7, 24, false, 0);
            // Flap down animation
            animation.RegisterAnimation(11, 8, 19, 30, false, 0);
            // Special shot animation
            animation.RegisterAnimation(2, 25, 44, 30, true, 0);

            animation.Play(1, false, CheckNextAnimation);

            if(Auxiliar.selectedPhoenix == 1 || Auxiliar.selectedPhoenix == 2 || Auxiliar.selectedPhoenix == 5)
                hasSpecialShot = true;
            else hasSpecialShot = false;

            BASE_POWER_DELAY = PhoenixLevelManager.GetCooldown(Auxiliar.selectedPhoenix, false);
            specialShotDelay = BASE_POWER_DELAY * 0.7f;

            ID = Auxiliar.selectedPhoenix;

            SelectParticle();

            gunsActive = true;
        }

        private void SelectParticle() {
            switch(Auxiliar.selectedPhoenix) {
                case 0:
                case 1:
                    ParticleID = 0;
                    break;
                case 2:
                    ParticleID = 1;
                    break;
                case 3:
                    ParticleID = 2;
                    break;
                case 4:
                    ParticleID = 3;
                    break;
                case 5:
                    ParticleID = 4;
                    break;

            }
        }

        /// <summary>
        /// Update Player
        /// </summary>
        /// <param name="deltaSeconds">time between frames</param>
        public void Update(float deltaSeconds) {
            if(!dead) {
                sprite.UpdateEffect(deltaSeconds);

                // Update "ivulnerability" frames
                if (ivulnerableTime > 0)
                    ivulnerableTime -= deltaSeconds;
            }
            else {
                afterDeathTime -= deltaSeconds;

                // In case of death, calls GameManager to decrease player lives
                if(afterDeathTime <= 0f) {
                    PhoenixDown();
                }
            }
        }

        /// <summary>
        /// Updates the bullet loading and activation
        /// </summary>
        /// <param name="deltaSeconds">Time between frames</param>
        public void UpdateGun(float deltaSeconds) {
            if (!dead) {
                if (specialShotDelayVisual != -1)
                    specialShotDelayVisual -= deltaSeconds;

                if (gunsActive) {
                    specialShotDelay -= deltaSeconds * specialShotReload;
                    gun.Load(deltaSeconds);
                }
            }
        }

        public Vector2 GetPosition() {
            return sprite.position;
        }

        /// <summary>
        /// Calculates the player new position, ensuring the maximum position at x axis, according to screen size
        /// </summary>
        /// <param name="toMove">touch movement</param>
        /// <returns>how much the movement changed</returns>
        public Vector2 GetMovement(Vector2 toMove) {
            // Horizontal Movement
            if (sprite.position.X - sprite.halfWidth < 0 && toMove.X > 0)
                toMove.X = 0;
            else if (sprite.position.X + sprite.halfWidth > Auxiliar.SCREEN_WIDTH && toMove.X < 0)
                toMove.X = 0;

            // Vertical Movement
            if (sprite.position.Y - sprite.halfHeight < 0 && toMove.Y > 0)
                toMove.Y = 0;
            else if (sprite.position.Y + sprite.halfHeight > Auxiliar.SCREEN_HEIGHT && toMove.Y < 0)
                toMove.Y = 0;

            // Updates the position of the player and its visual at the same time
            Vector2 newPos = sprite.position - toMove;
            sprite.position = newPos;

            animation.position = sprite.position + new Vector2(2.5f, 0f);
            return toMove;
        }

        public void GiveFingerDistance(float dist) {
            fingerDistance = dist;
        }

        private void CheckNextAnimation() {
            if(hasSpecialShot && specialShotDelay <= 0f) {
                if(specialShotDelayVisual == -1f) {
                    animation.Play(2, false, CheckNextAnimation);
                    specialShotDelayVisual = 1.3f;
                    SoundManager.Play("Player/powerUp");
                }
                else if(specialShotDelayVisual <= 0f) {
                    specialShotDelay += BASE_POWER_DELAY;
                    specialShotDelayVisual = -1f;

                    ActivatePower();
                }
            }
            else if (fingerDistance > 50)
            {
                if (flapping)
                    animation.Play(0, false, CheckNextAnimation);
                else animation.Play(11, false, GotoFlap);
            }
            else {
                if (flapping)
                    animation.Play(10, false, GotoGlide);
                else animation.Play(1, false, CheckNextAnimation);
            }
        }

        private void GotoGlide() {
            animation.Play(1, false, CheckNextAnimation);
            flapping = false;
        }
        private void GotoFlap() {
            animation.Play(0, false, CheckNextAnimation);
            flapping = true;
        }

        public void SpecialFlap() {
            animation.Play(2, false, CheckNextAnimation);

            flapping = true;          
        }

        public void ActivatePower() {
            CreateSpecialShot();

            CheckNextAnimation();

            if(Auxiliar.selectedPhoenix == 5) {
                ivulnerableTime = 3f;
            }
        }

        /// <summary>
        /// Draws the player
        /// </summary>
        /// <param name="deltaSeconds">Time between frames</param>
        public void Draw(float deltaSeconds) {
            if(!dead) {
                animation.UpdateEffect(deltaSeconds);
                animation.Draw(deltaSeconds);
                if (specialShotDelayVisual > 0) {
                    powerBarDelay.SetScale(specialShotDelayVisual / 1.3f, 1f);

                    powerBarDelay.position = animation.position + powerBarPos;
                    powerBarDelay.Draw();
                }
            }
        }

        /// <summary>
        /// Called when player is hit by enemy or boss, creates effect and particles
        /// </summary>
        public void Hit() {
            if (!Battle.timerActive)
                return;

            if (!dead && ivulnerableTime <= 0) {
                PlayerBulletFactory.damage = 0;

                SoundManager.Play("Player/explosion");

                dead = true;

                // Explosion
                Vector2 position, speed;
                for (int i = 0; i < 60; i++) {
                    position.X = sprite.position.X + Auxiliar.rand.Next(-10, 10);
                    position.Y = sprite.position.Y + Auxiliar.rand.Next(-10, 10);

                    int SpeedCalc = Auxiliar.rand.Next(4);
                    if (SpeedCalc == 0) {
                        speed.X = Auxiliar.rand.Next(0, 30) / 10f;
                        speed.Y = Auxiliar.rand.Next(0, 30) / 10f - speed.X;
                    }
                    else if (SpeedCalc == 1) {
                        speed.X = Auxiliar.rand.Next(0, 30) / 10f;
                        speed.Y = -(Auxiliar.rand.Next(0, 30) / 10f - speed.X);
                    }
                    else if (SpeedCalc == 2) {
                        speed.X = -(Auxiliar.rand.Next(0, 30) / 10f);
                        speed.Y = Auxiliar.rand.Next(0, 30) / 10f + speed.X;
                    }
                    else {
                        speed.X = -(Auxiliar.rand.Next(0, 30) / 10f);
                        speed.Y = -(Auxiliar.rand.Next(0, 30) / 10f + speed.X);
                    }

                    ParticlesMachine.Create(ParticleID, position, speed);
                }
            }
        }

        /// <summary>
        /// Called each update cycle, invokes hitting function if boss collides with player
        /// </summary>
        /// <param name="boss">boss to check collision</param>
        public void CheckBossCollision(BossMaker boss) {
            foreach(Boss b in boss.GetBosses())
                if(b.alive && !b.burning && b.CheckCollision(sprite))
                    Hit();
        }

        /// <summary>
        /// Deactivates guns while special shot is being fired
        /// </summary>
        public void DeactivateGuns() {
            gunsActive = false;
        }

        public void Revive() {
            dead = false;
            afterDeathTime = 1f;
            gunsActive = true;
            gun.SetDamage();

            ivulnerableTime = 3f;
            animation.StartBlinkEffect(2f);
        }

        public void Apresentation(float deltaSeconds) {
            if(sprite.position.Y > Auxiliar.SCREEN_HEIGHT * 0.75f) {
                sprite.position.Y -= 200 * deltaSeconds;
                animation.position = sprite.position;
            }
        }

        public Player Clear() {
            sprite = sprite.Clear();
            gun = gun.Clear();
            animation = animation.Clear();

            PhoenixDown = null;
            CreateSpecialShot = null;
            return null;
        }
    }

    static class PlayerBulletFactory {
        public const int N_PARTICLES = 1;

        private static List<Vector2> bullets;       // Bullets on screen


        // Smart shot
        private static List<Vector2> fBullets;          // Smart bullet positions
        private static List<Vector2> fSpeed;            // Smart bullet speed
        private static List<int> targets;

        private static SimpleSpriteSheet sprite;        // Bullet visual
        private static int normalFrame;
        private static int followerFrame;

        private static Vector2 speedY;                  // Y speed
        private static float speedModule;               // Modulo of speed
        public static float damage;                     // Damage of basic bullets

        /// <summary>
        /// Define the initial values of the bullet factory
        /// </summary>
        /// <param name="speed">Bullet speed</param>
        public static void Setup(float speed) {
            bullets = new List<Vector2>(60);
            fBullets = new List<Vector2>(60);
            fSpeed = new List<Vector2>(60);
            targets = new List<int>(60);

            sprite = new SimpleSpriteSheet("Player/bullets" + Auxiliar.selectedPhoenix, Vector2.Zero, 1, 1);

            if(Auxiliar.selectedPhoenix == 3 || Auxiliar.selectedPhoenix == 4) {
                followerFrame = 0;
                normalFrame = 0;
            }
            else {
                normalFrame = 0;
                followerFrame = 1;
            }

            sprite.color = Color.White * 0.4f;

            speedY = new Vector2(0, -speed);
            speedModule = speed;
        }

        /// <summary>
        /// Add basic shot to list
        /// </summary>
        /// <param name="position">bullet's spawn position</param>
        public static void CreateBasic(Vector2 position) {
            bullets.Add(position);
        }

        /// <summary>
        /// Creates a smart bullet
        /// </summary>
        /// <param name="position">bullet's spawn position</param>
        /// <param name="target">bullet's target</param>
        public static void CreateFollower(Vector2 position, int target, Vector2 speed) {
            fBullets.Add(position);
            fSpeed.Add(speed);
            targets.Add(target);
        }

        /// <summary>
        /// Updates bullet positions and calculates player shots against boss hitbox
        /// </summary>
        /// <param name="deltaSeconds">Time between each update cycle</param>
        /// <param name="bossMaker">Reference to existing bosses</param>
        public static void Update(float deltaSeconds, BossMaker bossMaker) {
            List<Boss> bosses = bossMaker.GetBosses();

            // Check if bullet spawned at least one bullet
            if (bullets.Count > 0) {
                for (int i = bullets.Count - 1; i >= 0; i--) {
                    // Update positions
                    bullets[i] += speedY * deltaSeconds;
                    foreach (Boss b in bosses) {
                        // Check collision with any bosses (only if it's on screen)
                        if (b.alive && b.CheckCollision(bullets[i]) && !b.burning) {
                            b.Hit(damage);

                            MakeParticles(b.GetCenter(), bullets[i]);

                            bullets.RemoveAt(i);
                            break;
                        }
                    }
                }

                for(int i = bullets.Count - 1; i >= 0; i--) {
                    if (BossShieldFactory.list != null) {
                        for (int j = BossShieldFactory.list.Count - 1; j >= 0; j--) {
                            if (BossShieldFactory.list[j].CheckBulletCollision(bullets[i].X, bullets[i].Y)) {
                                MakeParticles(BossShieldFactory.list[j].position, bullets[i]);

                                bullets.RemoveAt(i);
                                break;
                            }
                        }
                    }
                }
                // Remove any bullets outside screen
                bool test;
                do {
                    test = false;
                    if (bullets.Count > 0 && bullets[0].Y <= -20) {
                        test = true;
                        bullets.RemoveAt(0);
                    }
                } while(test);
            }

            // Check if bullet spawned at least one bullet
            if (fBullets.Count > 0) {
                for (int i = fBullets.Count - 1; i >= 0; i--) {
                    // Update position
                    fBullets[i] += fSpeed[i] * deltaSeconds;

                    Vector2 calc = BossMaker.bosses[targets[i]].GetHittableSprite().position - fBullets[i];

                    if (calc.Y < 0) {
                        calc.Normalize();
                        fSpeed[i] += calc * deltaSeconds * speedModule * 6f;
                        fSpeed[i] = fSpeed[i] * speedModule * 1.3f / fSpeed[i].Length();
                    }
                    bool test = true;
                    foreach (Boss b in bosses) {
                        // Check collision with any bosses (only if it's on screen)
                        if (b.alive && b.CheckCollision(fBullets[i]) && !b.burning) {
                            b.Hit(damage);

                            MakeParticles(b.GetCenter(), fBullets[i]);

                            fBullets.RemoveAt(i);
                            fSpeed.RemoveAt(i);
                            targets.RemoveAt(i);

                            test = false;
                            break;
                        }
                    }
                    if(test && BossShieldFactory.list != null) {
                        for(int j = BossShieldFactory.list.Count - 1; j >= 0; j--) {
                            if(BossShieldFactory.list[j].CheckBulletCollision(fBullets[i].X, fBullets[i].Y)) {
                                MakeParticles(BossShieldFactory.list[j].position, fBullets[i]);

                                fBullets.RemoveAt(i);
                                fSpeed.RemoveAt(i);
                                targets.RemoveAt(i);

                                break;
                            }
                        }
                    }

                }

                


                // Remove any bullets outside screen
                bool test2;
                do {
                    test2 = false;
                    if (fBullets.Count > 0 && fBullets[0].Y <= -20) {
                        test2 = true;
                        fBullets.RemoveAt(0);
                        fSpeed.RemoveAt(0);
                        targets.RemoveAt(0);
                    }


                } while(test2);
            }
        }

        private static void MakeParticles(Vector2 bossCenter, Vector2 position) {
            Random r = Auxiliar.rand;
            Vector2 speed, pos;
            for (int i = 0; i < N_PARTICLES; i++) {
                speed = position - bossCenter;
                speed.Normalize();
                speed *= 2f + r.Next(2);

                pos.X = position.X + r.Next(-5, 5);
                pos.Y = position.Y + r.Next(-5, 5);

                ParticlesMachine.Create(Player.ParticleID, pos, speed);
            }
        }

        /// <summary>
        /// Draws all player bullets
        /// </summary>
        /// <param name="deltaSeconds">Time between frames</param>
        public static void Draw(float deltaSeconds) {
            sprite.SetFrameNoHit(normalFrame);
            for (int i = 0; i < bullets.Count; i++) {
                sprite.position = bullets[i];
                sprite.StaticDraw();
            }

            sprite.SetFrameNoHit(followerFrame);
            for (int i = 0; i < fBullets.Count; i++) {
                sprite.position = fBullets[i];
                sprite.rotation = (float)Math.Atan2(fSpeed[i].Y, fSpeed[i].X) + (float)Math.PI / 2;
                sprite.StaticDraw();
            }
        }

        /// <summary>
        /// Clears all bullets
        /// </summary>
        public static void DeactivateAll() {
            ClearAll();
        }

        /// <summary>
        /// Clears all bullets
        /// </summary>
        public static void ClearAll() {
            bullets.Clear();
            fBullets.Clear();
            fSpeed.Clear();
            targets.Clear();
        }
    }
}
