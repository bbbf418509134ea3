using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.GameScene.BossClasses
{
    /// <summary>
    /// Represents the main body of the Boss. Also represents its wings.
    /// </summary>
    public class Body : SpriteAnimated
    {
        /// <summary>
        /// The Speed at which the boss will move in height while trasitioting between waves.
        /// </summary>
        private const float PRE_FIGHT_SPEED = 120;

        /// <summary>
        /// Represents the different 'guns' that a boss might have
        /// </summary>
        Vector2[] slots;
        /// <summary>
        /// How far does the boss needs to move during the prefight.
        /// </summary>
        float preFightMoveLeft;
        /// <summary>
        /// Check how hurt the boss is. Well, used to check what animation should be playing.
        /// </summary>
        int part;
        /// <summary>
        /// Which power is this boss using?
        /// </summary>
        Action powerToUse;

        /// <summary>
        /// Statuses for choosing which animations are being played.
        /// </summary>
        public enum Status
        {
            flying, hurt, powerUp
        }

        /// <summary>
        /// The boss general status. Which is used to controll animations that needs to play.
        /// </summary>
        public Status status { get; private set; }

        /// <summary>
        /// Used to determite how much damage must be dealt for the phases to change.
        /// </summary>
        public float hpMultiplier { get; private set; }

        /// <summary>
        /// The under constraint on boss's position.
        /// </summary>
        float horizontalLimit;
        /// <summary>
        /// The above constraint on boss's position.
        /// </summary>
        float verticalLimit;

        /// <summary>
        /// How close are this body to an object
        /// </summary>
        public float wingsCollissionHeight;

        /// <summary>
        /// Action delegate that helps with invalidate the whole boss after it died.
        /// </summary>
        Action Invalidate;

        /// <summary>
        /// Used to determinate if this body uses its own texture or a shared texture.
        /// </summary>
        bool customTexture;

        /// <summary>
        /// Constructor of the Body class.
        /// </summary>
        /// <param name="ID">Which boss is this.</param>
        /// <param name="variation">Is this a body or one of the guns.</param>
        /// <param name="fileName">Path of the image file</param>
        /// <param name="shouldCreateNewTexture">Should this body create a new texture, because it can't use a base texture</param>
        public Body(int ID, int variation, string fileName, bool shouldCreateNewTexture)
            : base(fileName, new Vector2(Auxiliar.SCREEN_WIDTH / 2f, 0), 1, 1)
        {
            // Change the colors of the sprite.
            if (variation == 1)
            {
                int[] hues = { -30, -45, -45, 118, -99, -45, -61, -35, -94, -30, -90, -180, 30, 139 };
                
                // ID indexes the fourteen-entry hue table, so a recolored body needs an ID from 0
                // to 13 or this throws IndexOutOfRangeException.
                int degrees = hues[ID];
                double[][] matrix = {
                                        new[] {1.0, 0.0, 0.0},
                                        new[] {0.0, 1.0, 0.0},
                                        new[] {0.0, 0.0, 1.0}
                                    } ;

                float cos = (float)Math.Cos(degrees * Math.PI / 180);
                float sin = (float)Math.Sin(degrees * Math.PI / 180);
                // This is the standard hue-rotation matrix that rotates colors around the gray
                // axis, so gray pixels stay gray. At 0 degrees it is the identity; at 180 degrees
                // the diagonal is -1/3 and the off-diagonal terms are 2/3.
                matrix[0][0] = cos + ((1.0 - cos) / 3.0);
                matrix[0][1] = ((1.0 / 3.0) * (1.0 - cos)) - (Math.Sqrt(1.0 / 3.0) * sin);
                matrix[0][2] = ((1.0 / 3.0) * (1.0 - cos)) + (Math.Sqrt(1.0 / 3.0) * sin);
                matrix[1][0] = ((1.0 / 3.0) * (1.0 - cos)) + (Math.Sqrt(1.0 / 3.0) * sin);
                matrix[1][1] = cos + ((1.0f / 3.0f) * (1.0f - cos));
                matrix[1][2] = ((1.0f / 3.0f) * (1.0f - cos)) - (Math.Sqrt(1.0 / 3.0) * sin);
                matrix[2][0] = ((1.0f / 3.0f) * (1.0f - cos) - (Math.Sqrt(1.0 / 3.0) * sin));
                matrix[2][1] = ((1.0f / 3.0f) * (1.0f - cos) + (Math.Sqrt(1.0 / 3.0) * sin));
                matrix[2][2] = cos + ((1.0f / 3.0f) * (1.0f - cos));

                Color[] colorPixels = new Color[texture.Width * texture.Height];
                texture.GetData(colorPixels);

                for (int i = 0; i < colorPixels.Length; i++)
                    if (colorPixels[i].A != 0)
                    {
                        byte r = colorPixels[i].R;
                        byte g = colorPixels[i].G;
                        byte b = colorPixels[i].B;

                        // The matrix can push channels below 0 or above 255, and the int cast
                        // truncates toward zero, so the values are clamped before being stored
                        // back as bytes.
                        int newR = (int)(r * matrix[0][0] + g * matrix[0][1] + b * matrix[0][2]);
                        int newG = (int)(r * matrix[1][0] + g * matrix[1][1] + b * matrix[1][2]);
                        int newB = (int)(r * matrix[2][0] + g * matrix[2][1] + b * matrix[2][2]);


                        colorPixels[i].R = (byte)MathHelper.Clamp(newR, 0, 255);
                        colorPixels[i].G = (byte)MathHelper.Clamp(newG, 0, 255);
                        colorPixels[i].B = (byte)MathHelper.Clamp(newB, 0, 255);
                    }

                if (shouldCreateNewTexture)
                {
                    // The new texture is created only after reading the pixels, so the shared
                    // texture stays untouched and SetData writes into a copy that this body owns.
                    // Without the flag, SetData recolors the loaded texture for every sprite using
                    // it.
                    texture = new Texture2D(texture.GraphicsDevice, texture.Width, texture.Height);
                    customTexture = true;
                }
                texture.SetData(colorPixels);

                colorPixels = null;
            }

            CreateHitBox(0.9f);
            wingsCollissionHeight = -halfHeight;

            // Default sits in the middle of this switch, but C# matches cases regardless of order,
            // so IDs 6 and 7 still reach their own frame ranges. Each case's ranges have to fit
            // that boss's sprite sheet.
            switch (ID)
            {
                case 1: // fire
                case 9: // fire2
                    RegisterAnimation(1, 0, 19, 30, true); // flying
                    RegisterAnimation(2, 20, 29, 30, true); // power up
                    RegisterAnimation(3, 30, 39, 30, false); // hurt
                    RegisterAnimation(4, 40, 59, 30, false); // prepare to use power
                    break;
                case 0: //normal
                case 2: //electric
                case 4: //water
                case 5: //justice
                case 11: //wind
                case 12: //normal2
                case 13: //justiceN2
                    RegisterAnimation(1, 0, 19, 30, true);
                    RegisterAnimation(2, 20, 39, 30, true);
                    RegisterAnimation(3, 40, 49, 30, false);
                    RegisterAnimation(4, 50, 69, 30, false);
                    break;
                case 3: //nautralizer
                case 8: //Fire Nautrilizer
                    RegisterAnimation(1, 0, 19, 30, true);
                    RegisterAnimation(2, 20, 39, 30, true);
                    RegisterAnimation(3, 40, 59, 30, false);
                    RegisterAnimation(4, 60, 79, 30, false);
                    break;
                case 10: //Air
                    RegisterAnimation(1, 0, 19, 30, true);
                    RegisterAnimation(2, 20, 39, 30, true);
                    RegisterAnimation(3, 40, 49, 30, false);
                    RegisterAnimation(4, 50, 89, 30, false);
                    break;
                default:
                    RegisterAnimation(1, 0, 19, 30, true);
                    RegisterAnimation(2, 20, 39, 30, true);
                    RegisterAnimation(3, 40, 49, 30, false);
                    RegisterAnimation(4, 50, 79, 30, false);
                    break;
                case 7: //Magnetic
                    RegisterAnimation(1, 0, 19, 30, true);
                    RegisterAnimation(2, 20, 35, 30, true);
                    RegisterAnimation(3, 36, 45, 30, false);
                    RegisterAnimation(4, 46, 61, 30, false);
                    break;
                case 6: //Crystal
                    RegisterAnimation(1, 0, 15, 30, true);
                    RegisterAnimation(2, 16, 31, 30, true);
                    RegisterAnimation(3, 32, 41, 30, false);
                    RegisterAnimation(4, 42, 57, 30, false);
                    break;
            }

            // IDs 10 and 13 have no case here and take the default multiplier of 1.
            switch (ID)
            {
                case 0:
                default:
                    hpMultiplier = 1;
                    break;
                case 1: //Fire
                    hpMultiplier = 1;
                    break;
                case 2: //Fze
                    hpMultiplier = 0.8f;
                    break;
                case 3: //N1
                    hpMultiplier = 1;
                    break;
                case 4: //Nok
                    hpMultiplier = 1.0f;
                    // This replaces the hit box from the 0.9 call above, so it has to come after
                    // it. The same holds for the wing height set on the next line.
                    CreateHitBox(0.3f, 0.9f);
                    wingsCollissionHeight = halfHeight * 0.2f;
                    break;
                case 5: //Kargus
                    hpMultiplier = 0.8f;
                    break;
                case 6: //Crys
                    hpMultiplier = 1.2f;
                    CreateHitBox(0.2f, 0.9f);
                    wingsCollissionHeight = halfHeight * 0.2f;
                    break;
                case 7: //Magn
                    hpMultiplier = 1;
                    CreateHitBox(0.3f, 0.9f);
                    wingsCollissionHeight = halfHeight * 0.2f;
                    break;
                case 8: //MF
                    hpMultiplier = 1;
                    break;
                case 9: //Eix
                    hpMultiplier = 0.9f;
                    break;
                case 11: //Wind
                    hpMultiplier = 0.8f;
                    break;
                case 12:
                    hpMultiplier = 1.1f;
                    break;
            }

            Play(2);

            // Slot offsets are fractions of the half-size. With halfWidth 100 and halfHeight 80,
            // the N1 slot (-0.6, 1.1) becomes (-60, 88) from the center. Every case builds exactly
            // two slots, so gun ids are 0 and 1.
            Vector2 shifting = new Vector2(halfWidth, halfHeight);

            switch (ID)
            {
                case 0: // normal
                case 1: // Fire
                case 2: // Fze
                case 4: // Nok
                case 6: // Crys
                case 9: // Eix
                case 11: // Wind
                case 13:
                default:
                    slots = new Vector2[2] { new Vector2(0, 1) * shifting, new Vector2(0, 1) * shifting };
                    break;
                case 3: // N1
                    slots = new Vector2[2] { new Vector2(-0.6f, 1.1f) * shifting, new Vector2(0.6f, 1.1f) * shifting };
                    break;
                case 5: // Kar
                case 7: //Magn
                    slots = new Vector2[2] { new Vector2(0f, 0f) * shifting, new Vector2(0f, 0f) * shifting };
                    break;
                case 8: // MF
                    slots = new Vector2[2] { new Vector2(-0.6f, 0.9f) * shifting, new Vector2(0.6f, 0.9f) * shifting };
                    break;
                case 10: //Air
                    slots = new Vector2[2] { new Vector2(0f, -0.15f) * shifting, new Vector2(0f, -0.15f) * shifting };
                    break;
                case 12:
                    slots = new Vector2[2] { new Vector2(0f, 0.1f) * shifting, new Vector2(0f, 0.1f) * shifting };
                    break;
            }

            status = Status.flying;

            // The body starts with its center halfHeight above the screen top and travels its full
            // height plus 30. For halfHeight 80 it moves 190 pixels, leaving the center at 110 and
            // the top edge 30 below the screen top. At 120 per second this takes about 1.6
            // seconds.
            preFightMoveLeft = halfHeight * 2 + 30;
            position.Y -= halfHeight;
            horizontalLimit = 180;
            verticalLimit = 70;
            part = 1;
        }

        /// <summary>
        /// Reinitialize the boss body sprite.
        /// </summary>
        public void Reset()
        {
            status = Status.flying;
            Play(2);
            preFightMoveLeft = halfHeight * 2 + 30;
            // This has to mirror the constructor's entry setup, or a reset boss enters from a
            // different place than a new one.
            position = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, 0);
            position.Y -= halfHeight;
            RemoveEffect();
            part = 1;

            // Draw invalidates the body when scale X is 0, so a reused body needs its scale
            // restored here.
            SetScale(1.0f);
        }

        /// <summary>
        /// Used while the boss is dieing. Call the death burn.
        /// </summary>
        /// <param name="Invalidate">Invalidate Action Delegate.</param>
        public void Burn(Action Invalidate)
        {
            StartBurningEffect(1.5f);
            GotoAndStop(0);
            // Invalidate is only assigned here, and Draw calls it once scale X reaches 0, so the
            // scale must not reach zero before Burn is called.
            this.Invalidate = Invalidate;
        }

        /// <summary>
        /// If the player gets touched by the boss wings.
        /// </summary>
        /// <param name="other">Should be a spaceship that I know about.</param>
        /// <returns>True if the player got hurt</returns>
        public bool CheckWingsCollision(SpriteAbstract other)
        {
            // The ship's hit width widens the horizontal test. Vertically, the ship must be no
            // further below the center than wingsCollissionHeight and above center minus 0.7 of
            // the hit height.
            if (Math.Abs(position.X - other.position.X) <= halfWidth + other.hitWidth && other.position.Y - position.Y <= wingsCollissionHeight && other.position.Y > position.Y - hitHeight * 0.7f)
                return true;

            return false;
        }

        /// <summary>
        /// If the player gets touched by the boss wings.
        /// </summary>
        /// <param name="point">Should be a point that I know about.</param>
        /// <returns>True if the player got hurt</returns>
        public bool CheckWingsCollision(Vector2 point)
        {
            // A point has no width, so only the body's half-width is tested.
            if (Math.Abs(position.X - point.X) <= halfWidth && point.Y - position.Y <= wingsCollissionHeight && point.Y > position.Y - hitHeight * 0.7f)
                return true;

            return false;
        }

        /// <summary>
        /// Update animations and draws the sprite on the screen.
        /// </summary>
        /// <param name="deltaSeconds">The time elapsed since last update</param>
        public void Draw(float deltaSeconds)
        {
            UpdateEffect(deltaSeconds);

            if (GetScale().X == 0)
                Invalidate();

            base.Draw(deltaSeconds);
        }

        /// <summary>
        /// Get the current position of a gun.
        /// </summary>
        /// <param name="id">Gun's ID.</param>
        /// <returns>Global position of the gun.</returns>
        public Vector2 GetGunsPositions(int id)
        {
            return position + slots[id];
        }

        /// <summary>
        /// Check if the boss is finished moving to its starting position.
        /// </summary>
        /// <param name="deltaSeconds">The time elapsed since last update</param>
        /// <returns>True if is finished.</returns>
        public bool Apresentation(float deltaSeconds)
        {
            // The final step can pass the mark by up to one step, since it is not clamped to
            // preFightMoveLeft.
            position.Y += PRE_FIGHT_SPEED * deltaSeconds;

            preFightMoveLeft -= PRE_FIGHT_SPEED * deltaSeconds;
            if (preFightMoveLeft <= 0)
                return true;

            return false;
        }

        /// <summary>
        /// Get a random positon at the boss's body.
        /// </summary>
        /// <returns>Global position</returns>
        public Vector2 RandomPoint()
        {
            // Random.Next excludes its upper bound. The 0.8 keeps points inside the sprite, and
            // the scale pulls them inward as the body shrinks.
            return position + GetScale() * 0.8f * new Vector2(Auxiliar.rand.Next(-halfWidth, halfWidth), Auxiliar.rand.Next(-halfHeight, halfHeight));
        }

        /// <summary>
        /// Change the status of the boss to hurt.
        /// </summary>
        public void Hurt()
        {
            // Part starts at 1 and counts hurts. After the second hurt it reaches 3, and
            // BackToNormal switches from animation 2 to animation 1.
            part++;
            status = Status.hurt;
            Play(3, true, BackToNormal);
        }

        /// <summary>
        /// Emit some particles to simulate hit.
        /// </summary>
        /// <param name="amount">The amount of particles of each side.</param>
        /// <param name="velocity">Velocity multiplier.</param>
        public void EmitParticles_Fast(int amount = 3, int velocity = 30)
        {
            Vector2 downloadVelocity;
            for (int i = 0; i < amount; i++)
            {
                // The quadrant picks the signs, and Y is offset by X in each branch. With the
                // default velocity of 30, each random part is 0 to 2.9. For example, quadrant 0
                // with X 2.0 and a draw of 1.5 gives Y -0.5. Velocity must not be negative, or
                // Random.Next throws.
                int quadrant = Auxiliar.rand.Next(4);

                if (quadrant == 0)
                {
                    downloadVelocity.X = Auxiliar.rand.Next(velocity) / 10.0f;
                    downloadVelocity.Y = Auxiliar.rand.Next(velocity) / 10.0f - downloadVelocity.X;
                }
                else if (quadrant == 1)
                {
                    downloadVelocity.X = Auxiliar.rand.Next(velocity) / 10.0f;
                    downloadVelocity.Y = -(Auxiliar.rand.Next(velocity) / 10.0f - downloadVelocity.X);
                }
                else if (quadrant == 2)
                {
                    downloadVelocity.X = -(Auxiliar.rand.Next(velocity) / 10.0f);
                    downloadVelocity.Y = Auxiliar.rand.Next(velocity) / 10.0f + downloadVelocity.X;
                }
                else
                {
                    downloadVelocity.X = -(Auxiliar.rand.Next(velocity) / 10.0f);
                    downloadVelocity.Y = -(Auxiliar.rand.Next(velocity) / 10.0f + downloadVelocity.X);
                }

                ParticlesMachine.Create(0, RandomPoint(), downloadVelocity);
            }
        }

        /// <summary>
        /// Finishes the 'hurt' animation and check if the boss needs to start an special.
        /// </summary>
        void BackToNormal()
        {
            if (part < 3)
                Play(2);
            else
                Play(1);
            status = Status.flying;
        }

        /// <summary>
        /// Change the boss's status and delegate a power to be used.
        /// </summary>
        /// <param name="actualPower">Action Delegate</param>
        public void PowerUp(Action actualPower)
        {
            status = Status.powerUp;
            // UsePower fires when animation 4 ends and invokes powerToUse, so that delegate must
            // be set by then.
            Play(4, true, UsePower);
            powerToUse = actualPower;
        }

        /// <summary>
        /// Action Delegate that indicated that the boss is going to use a delegated power.
        /// </summary>
        void UsePower()
        {
            powerToUse();
            Play(1);
            status = Status.flying;
        }

        /// <summary>
        /// Move the boss using semi-physics movement
        /// </summary>
        /// <param name="target">Target position</param>
        /// <param name="deltaSeconds">The time elapsed since last update</param>
        public void MoveTo(Vector2 target, float deltaSeconds)
        {
            // Movement happens only while flying, so the boss holds still during the hurt and
            // power-up animations.
            if (status == Status.flying)
            {
                // The target is scaled by the limits and moved to screen center, 120 down. A
                // target of (1, -1) lands at 180 right of center and at a height of 50.
                target.X *= horizontalLimit;
                target.Y *= verticalLimit;

                target.X += Auxiliar.SCREEN_WIDTH / 2f;
                target.Y += PRE_FIGHT_SPEED;

                Vector2 distance = target - position;
                // Each update covers 2.5 times deltaSeconds of the remaining distance, easing
                // toward the target. At 60 fps this is about 4% per frame. A deltaSeconds above
                // 0.4 would overshoot.
                position = position + 2.5f * deltaSeconds * distance;
            }
        }

        /// <summary>
        /// Invalidate this body and dispose its resources
        /// </summary>
        /// <returns>null.</returns>
        public Body Clear()
        {
            slots = null;

            // Only a texture created by this body is disposed. A shared texture must outlive this
            // body because other sprites still draw it.
            if (customTexture)
                texture.Dispose();
            base.Clear();

            // Returning null lets the caller clear its reference in the same statement.
            return null;
        }
    }
}
