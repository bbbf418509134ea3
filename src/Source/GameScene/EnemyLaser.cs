/*
 * Models one enemy laser: an energy ball charges for 0.75 seconds, then a beam stays live for 0.5
 * seconds, and then the laser invalidates itself. Setup picks the behaviour from the type. Types 2
 * and 3 turn their beam while it exists. Type 4 first flies its ball to the screen centre, and
 * only then charges and spins. Types 4 and above reuse animation 2. Hits are tested against the
 * straight line through position with slope m, which UpdateM keeps equal to tan(rotation). A fire
 * wave touching the ball burns the laser and silences the beam until the ball's burning effect
 * shrinks it to zero scale.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.GameScene
{
    class EnemyLaser : SpriteAnimated
    {
        private bool charged;
        public static int rotationDir = 1;
        public bool valid;
        /// <summary>
        /// Counts down the charge delay first, then is reused for the beam's live time.
        /// </summary>
        private float chargingTime;
        public float m; //angular coefficient
        private int ID;
        private bool follower;
        private bool spinning;
        private bool onCenter;

        private SpriteAnimated energyBall;
        private bool burned;

        /// <summary>
        /// The laser starts invalid, so Update and Draw do nothing until Setup is called.
        /// </summary>
        public EnemyLaser() : base("EnemyBullets/laserPack", Vector2.Zero, 0, 1)
        {
            RegisterAnimation(10, 0, 1, 30, true);
            RegisterAnimation(0, 12, 13, 30, true);
            RegisterAnimation(1, 24, 25, 30, true);
            RegisterAnimation(2, 36, 37, 30, true);
            RegisterAnimation(3, 48, 49, 30, true);
            energyBall = new SpriteAnimated("EnemyBullets/laserPack", Vector2.Zero, 1, 1);
            energyBall.RegisterAnimation(0, 2, 11, 30, true);
            energyBall.RegisterAnimation(1, 14, 23, 30, true);
            energyBall.RegisterAnimation(2, 26, 35, 30, true);
            energyBall.RegisterAnimation(3, 38, 47, 30, true);
            energyBall.CreateHitBox(1.0f);
            // Only the beam sprite is stretched along X; the energy ball keeps its own scale.
            this.SetScale(133.33333f, 1.0f);
            valid = false;

        }

        public EnemyLaser Setup(Vector2 position, float angle, int type)
        {
            this.chargingTime = 0.75f;

            ID = type;
            if (type < 4)
            {
                energyBall.Play(type, true, null);
            }
            else
            {
                energyBall.Play(2, true, null);
            }
            // The ball sits 5 units behind the muzzle along the firing direction; for angle 0 it
            // is at position minus (5, 0).
            energyBall.position = position - (new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * 5.0f);
            energyBall.SetScale(1.0f);
            energyBall.RemoveEffect();
            energyBall.rotation = angle;

            this.position = position;
            this.rotation = angle;
            valid = true;
            charged = false;
            // For the straight-down angle π/2 that the factory uses, the tangent is very large, so
            // the line is almost vertical.
            m = (float)Math.Tan(rotation);

            if (type == 2 || type == 3)
            {
                follower = true;
            }
            else
            {
                follower = false;
            }
            if (type == 4)
            {
                spinning = true;
            }
            else
            {
                spinning = false;
            }
            onCenter = false;
            burned = false;
            return this;

        }

        public void Update(float deltaSeconds)
        {
            if (!valid)
            {
                return;
            }
            // While burning, nothing moves or charges. The laser is dropped only once the ball's
            // scale is exactly 0, and that relies on Draw advancing the ball's effect.
            if (burned)
            {
                if (energyBall.GetScale().X == 0.0f)
                {
                    Invalidate();
                }
                return;
            }

            if (!charged)
            {
                // A spinning laser does not count down its charge until its ball reaches the
                // centre.
                if (!spinning || onCenter)
                {
                    chargingTime -= deltaSeconds;
                    if (chargingTime <= 0.0f)
                    {
                        Charged();
                        SoundManager.Play("EnemyBullets/laserFire", 0.7f);
                        // The timer is reused for the beam's live time, so a non-spinning laser
                        // lasts 0.75 + 0.5 = 1.25 seconds in all.
                        chargingTime = 0.5f;
                    }
                }
            }
            else
            {
                chargingTime -= deltaSeconds;
                if (chargingTime <= 0.0f)
                {
                    Invalidate();
                }
            }

            if (follower)
            {
                // angleG is the absolute bearing to the player minus the beam's rotation, reduced
                // by π/2 when it reaches π/2. The beam turns at 0.12 radians per second in the
                // direction of its sign and holds still inside ±0.01.
                float angleG = Math.Abs((float)Math.Atan2(EnemyBulletFactory.playerRef.sprite.position.Y - position.Y, EnemyBulletFactory.playerRef.sprite.position.X - position.X));
                angleG -= rotation;
                if (angleG >= (float)(Math.PI / 2.0f))
                {
                    angleG -= (float)(Math.PI / 2.0f);
                }
                if (angleG > 0.01f)
                {
                    rotation += 0.12f * deltaSeconds;
                }
                else if (angleG < -0.01f)
                {
                    rotation -= 0.12f * deltaSeconds;
                }
                // Collision reads m, so m must follow every change to rotation.
                UpdateM();
            }
            else if (spinning)
            {
                if (!onCenter)
                {
                    // The ball moves toward the centre at 300 units per second with the beam
                    // anchored to it. Returning early means spinning starts only on the frame
                    // after it arrives.
                    Vector2 diference = new Vector2(Auxiliar.SCREEN_WIDTH / 2.0f, Auxiliar.SCREEN_HEIGHT / 2.0f) - energyBall.position;
                    if (diference.Length() < 5.0f)
                    {
                        onCenter = true;
                    }
                    diference.Normalize();
                    energyBall.position += diference * 300.0f * deltaSeconds;
                    position = energyBall.position;
                    return;
                }
                // rotationDir is static, so every spinning laser turns the same way, at 0.2
                // radians per second.
                rotation += 0.2f * deltaSeconds * rotationDir;
                UpdateM();
            }
        }

        public bool CheckCollision(Vector2 playerPosition)
        {
            if (!charged || burned)
            {
                return false;
            }
            // Only points within π/6 of the beam's direction count. This excludes the half of the
            // line behind the emitter, which the distance test alone cannot tell apart.
            float angleG = Math.Abs((float)Math.Atan2(playerPosition.Y - position.Y, playerPosition.X - position.X) - rotation);
            if (angleG < (float)(Math.PI / 6.0f))
            {
                // c is the line's y-intercept and the distance is |m·x − y + c| / √(m² + 1). For
                // rotation 0 at (100, 50), a player at (300, 58) has angleG ≈ 0.04 and distance 8,
                // so it is hit.
                float c = position.Y - (position.X * m);
                float distance = (float)(Math.Abs(((m * playerPosition.X) - (1.0f * playerPosition.Y) + c)) / (Math.Sqrt(m * m + 1)));
                if (distance < 10.0f)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Switches the beam to the animation for the type and sets charged, which lets
        /// CheckCollision report hits.
        /// </summary>
        private void Charged()
        {
            if (ID < 4)
            {
                this.Play(ID, true);
            }
            else
            {
                Play(2, true);
            }
            charged = true;
        }

        private void Decharged()
        {
            charged = false;
        }

        /// <summary>
        /// EnemyLaserFactory.Update checks valid right after each laser's Update and removes the
        /// laser then.
        /// </summary>
        private void Invalidate()
        {
            valid = false;
            charged = false;
        }

        /// <summary>
        /// The beam is hidden while burning, or while a spinning laser's ball is still travelling.
        /// The ball is drawn, and its effect advanced, for as long as the laser is valid.
        /// </summary>
        public void Draw(float deltaSeconds)
        {
            if (valid)
            {
                if (!burned)
                {
                    if (!spinning || onCenter)
                    {
                        base.Draw(deltaSeconds);
                    }
                }
                energyBall.UpdateEffect(deltaSeconds);
                energyBall.Draw(deltaSeconds);
            }
        }

        /// <summary>
        /// Burning stops collision at once; Update invalidates the laser only after the ball's
        /// effect brings its scale to 0.
        /// </summary>
        public void Burn()
        {
            energyBall.StartBurningEffect(3.0f);
            burned = true;
        }

        /// <summary>
        /// Only the energy ball can be hit by a fire wave, not the beam.
        /// </summary>
        public void FireWave(SpriteAbstract fireWave)
        {
            if (energyBall.CheckCollision(fireWave))
            {
                Burn();
            }
        }

        public void UpdateM()
        {
            m = (float)Math.Tan(rotation);
        }

        /// <summary>
        /// Releases both the beam and the ball, and stores whatever the ball's Clear returns.
        /// </summary>
        public void Clear2()
        {
            Clear();
            energyBall = energyBall.Clear();
        }
    }
}
