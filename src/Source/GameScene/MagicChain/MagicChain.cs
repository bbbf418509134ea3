/*
 * Fires a chain projectile: a head plus a tail drawn by replaying the head's recent positions and
 * rotations from a shared history buffer. Setup aims the chain at the player or along a given
 * direction, and Setup2 applies per-type behaviour: type 0 flies straight and faster, type 1
 * re-aims at the player twice, and type 2 homes for three seconds. Update moves the head and
 * shifts the history. Draw and CheckCollision reuse the one sprite by overwriting position and
 * rotation for each segment, which is why Update first restores the head from history. Burned
 * chains stop moving and colliding, and are invalidated once their scale reaches 0.1.
 */
using System;
using PhoenixForce.Source.Basics.Sprites;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.MagicChain
{
    class MagicChain : SpriteAnimated
    {
        /// <summary>
        /// The history arrays hold HISTORY_SIZE + 1 entries, indices 0 to 48.
        /// </summary>
        const int HISTORY_SIZE = 48;
        Vector2[] lastPositions;
        float[] lastRotations;
        Vector2 speed;
        /// <summary>
        /// This is the number of history entries shifted each Update: (tailSize + 1) × 4 = 48, so
        /// indices 0 to 47 move.
        /// </summary>
        int saveSize;
        int tailSize;
        public bool valid;
        float dirChangerTimer;
        int dirChangingCharges;
        bool follower;
        float speedModule;
        bool burned;
        
        int tailFirstFrame;
        int tailLastFrame;
        float tailAnimation;
        int tailCurrentFrame;
        /// <summary>
        /// This is the spacing in history entries between drawn tail segments. The largest index
        /// read is tailSize × chainSparse = 44, which stays inside the shifted range.
        /// </summary>
        int chainSparse;

        public MagicChain():base("EnemyBullets/chainPack", Vector2.Zero, 1, 1)
        {

            // Animations 1 and 2 loop over frames 8–13 and 20–25 at 30 fps; Setup plays the one
            // whose number matches the chain type.
            RegisterAnimation(0, 1, 1, 1, false, 0);
            RegisterAnimation(1, 8, 13, 30, true, 0);
            RegisterAnimation(2, 20, 25, 30, true, 0);
            CreateHitBox(.8f, .8f);
            speedModule = 250;

            lastPositions = new Vector2[49];
            lastRotations = new float[49];
        }

        public MagicChain Setup(Vector2 startPoint, int type)
        {
            position = startPoint;

            Play(type);

            tailSize = 11;

            // The loop below fills indices 0 to saveSize inclusive, so all 49 slots start at the
            // spawn point and the tail initially collapses onto the head.
            saveSize = (tailSize+1) * 4;

           
            Vector2 dir = EnemyBulletFactory.playerRef.GetPosition() - position;
            dir.Normalize();

            speed = dir * speedModule;
            rotation = (float)Math.Atan2(speed.Y, speed.X);

            // Setup2 must run after speed is set, because type 0 scales speed by 1.3.
            Setup2(type);

            for (int i = 0; i <= saveSize; i++)
            {
                lastPositions[i] = startPoint;
                lastRotations[i] = rotation;
            }

            return this;
        }

        void Setup2(int type)
        {
            switch (type)
            {
                // Type 0 flies straight at 250 × 1.3 = 325 px/s, uses a single tail frame (0), and
                // spaces segments 3 entries apart.
                case 0:
                    this.dirChangingCharges = 0;
                    this.follower = false;

                    tailFirstFrame = 0;
                    tailLastFrame = 0;
                    
                    speed *= 1.3f;
                    chainSparse = 3;

                    GotoAndStop(1);
                    break;

                // Type 1 has two re-aims, the first after 1 s; its tail frames cycle from 2 to 7.
                case 1:
                    this.dirChangingCharges = 2;
                    dirChangerTimer = 1;
                    this.follower = false;

                    tailFirstFrame = 2;
                    tailLastFrame = 7;
                    chainSparse = 4;

                    break;

                // Type 2 steers toward the player for 3 s; it does not use the charge counter.
                case 2:
                    dirChangerTimer = 3;
                    this.follower = true;

                    tailFirstFrame = 14;
                    tailLastFrame = 19;
                    chainSparse = 4;

                    break;
            }
            tailCurrentFrame = tailFirstFrame;

            // The direction-taking Setup never sets saveSize before calling here, so this is where
            // it receives its value of 48.
            saveSize = (tailSize + 1) * 4;

            burned = false;
            valid = true;
        }

        public MagicChain Setup(Vector2 startPoint, int type, Vector2 dir)
        {
            position = startPoint;

            Play(type);
            RemoveEffect();
            SetScale(1);

            tailSize = 11;


            // The direction is used as given, without normalising, so its length scales the speed.
            speed = dir * speedModule;
            rotation = (float)Math.Atan2(speed.Y, speed.X);
            Setup2(type);

            for (int i = 0; i <= HISTORY_SIZE; i++)
            {
                lastPositions[i] = startPoint;
                lastRotations[i] = rotation;
            }

            return this;
        }

        void Invalidate()
        {
            valid = false;
        }

        public void Update(float deltaSeconds)
        {
            if (!valid)
                return;

            if (burned)
            {
                if (this.GetScale().X <= .1f)
                    Invalidate();
                return;
            }

            // Draw and CheckCollision leave position on the last tail segment, so the head is
            // restored from history before moving.
            position = lastPositions[0];
            rotation = lastRotations[0];

            if (follower)
            {
                if (dirChangerTimer > 0)
                {
                    dirChangerTimer -= deltaSeconds;

                    Vector2 dir = EnemyBulletFactory.playerRef.GetPosition() - position;
                    dir.Normalize();

                    // Each frame adds a pull toward the player of 1.4 × 250 × deltaSeconds (5.6 at
                    // 0.016 s), then renormalises to 250. The result is a gentle turn at constant
                    // speed.
                    speed += dir * deltaSeconds * speedModule*1.4f;

                    speed.Normalize();

                    speed *= speedModule;
                    rotation = (float)Math.Atan2(speed.Y, speed.X);
                }
            }
            else
            {
                if (dirChangingCharges > 0)
                {

                    dirChangerTimer -= deltaSeconds;
                    if (dirChangerTimer <= 0)
                    {
                        Vector2 dir = EnemyBulletFactory.playerRef.GetPosition() - position;
                        dir.Normalize();

                        // Once the timer runs out, the pull is 30 times stronger, so the heading
                        // snaps toward the player within a few frames.
                        speed += dir * deltaSeconds * speedModule * 30;

                        speed.Normalize();

                        // When the unit heading is within 0.1 of the direction to the player, the
                        // re-aim counts as done: the timer gets another second and one charge is
                        // used.
                        if ((speed - dir).Length() < 0.1f)
                        {
                            dirChangerTimer++;
                            dirChangingCharges--;
                        }

                        speed *= speedModule;
                        rotation = (float)Math.Atan2(speed.Y, speed.X);
                    }
                }
            }

            position += (speed * deltaSeconds);

            // Shifting from saveSize − 1 down to 1 frees slot 0 for the new head, and the oldest
            // entry falls off.
            for (int i = saveSize - 1; i > 0; i--)
            {
                lastPositions[i] = lastPositions[i - 1];
                lastRotations[i] = lastRotations[i - 1];
            }

            lastPositions[0] = position;
            lastRotations[0] = rotation;


            // The chain is invalidated only when both the oldest shifted entry and the head lie
            // more than 10 px outside the screen, so the tail can still trail in after the head
            // leaves.
            if (lastPositions[saveSize - 1].X < -10 ||
                lastPositions[saveSize - 1].X > Auxiliar.SCREEN_WIDTH + 10 ||
                lastPositions[saveSize - 1].Y > Auxiliar.SCREEN_HEIGHT + 10 ||
                lastPositions[saveSize - 1].Y < -10)
            {
                if (lastPositions[0].X < -10 ||
                 lastPositions[0].X > Auxiliar.SCREEN_WIDTH + 10 ||
                 lastPositions[0].Y > Auxiliar.SCREEN_HEIGHT + 10 ||
                 lastPositions[0].Y < -10)
                {
                    valid = false;
                }
            }
        }

        public void Draw(float deltaSeconds)
        {
            UpdateEffect(deltaSeconds);

            tailAnimation += deltaSeconds;

            // The tail frame advances at 30 fps and wraps from tailLastFrame back to
            // tailFirstFrame.
            if (tailAnimation >= 0.033333335f)
            {
                tailAnimation -= 0.033333335f;
                tailCurrentFrame++;
                if (tailCurrentFrame > tailLastFrame)
                    tailCurrentFrame = tailFirstFrame;
            }
            // The head frames sit just after the tail block. For type 1 (tail 2–7), tail frame 3
            // gives head frame 3 + 5 + 1 = 9; for type 0 the head is frame 1.
            SetFrame(tailCurrentFrame + (tailLastFrame - tailFirstFrame) + 1);


            position = lastPositions[0];
            rotation = lastRotations[0];
            StaticDraw();

            SetFrame(tailCurrentFrame);
            for (int i = 0; i < tailSize; i++)
            {
                // For type 1 the segments are drawn at history indices 4, 8, …, 44.
                int index = (i + 1) * chainSparse;

                position = lastPositions[index];
                rotation = lastRotations[index];
                StaticDraw();
            }
        }

        /// <summary>
        /// This hides the base Clear, so only calls through a MagicChain reference also drop the
        /// history arrays.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            lastPositions = null;
            lastRotations = null;
        }

        /// <summary>
        /// The head is tested first, then each tail segment at the same indices that Draw uses. The
        /// method returns on the first overlap and leaves position at the last segment tested.
        /// </summary>
        public bool CheckCollision(SpriteAbstract spriteOther)
        {
            if (burned)
                return false;
            position = lastPositions[0];
            rotation = lastRotations[0];
            if (base.CheckCollision(spriteOther))
                return true;


            for (int i = 0; i < tailSize; i++)
            {
                int index = (i + 1) * chainSparse;

                position = lastPositions[index];
                this.rotation = lastRotations[index];

                if (base.CheckCollision(spriteOther))
                    return true;
            }

            return false;
        }

        public void Burn()
        {
            this.StartBurningEffect(3);
            burned = true;
        }

        /// <summary>
        /// Any overlap between the fire wave and the head or a segment burns the whole chain.
        /// </summary>
        public void FireWave(SpriteAbstract fireWave)
        {
            if (CheckCollision(fireWave))
                Burn();
        }
    }
}
