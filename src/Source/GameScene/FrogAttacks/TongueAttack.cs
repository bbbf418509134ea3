/*
 * Drives the frog boss's single tongue as static state. Setup builds the sprite once, and Attack
 * aims it from the boss's gun at the player. Attack also starts a four-phase cycle that Update
 * advances: wait 0.2 seconds, extend at 1.8 scale per second to full length (about 0.56 seconds),
 * hold for 0.2 seconds, then retract at 6 per second (about 0.17 seconds) and become invalid.
 * CheckCollision hits the player along the tongue's line up to its current length. A fire wave
 * forces the retraction early.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.BossClasses;
namespace PhoenixForce.Source.GameScene.FrogAttacks
{
    static class TongueAttack
    {
        private static SpriteSuper tongue;
        private static float scale;
        private static BossClasses.Boss frog;
        private static float m; //angular coeficient
        private static int phase;
        private static float waitTime;
        public static bool valid;

        public static void Setup()
        {
            tongue = new SpriteSuper("EnemyBullets/tongue", Vector2.Zero, 0.0f, 0.0f);
            // A left-edge origin makes X scaling grow the tongue out from the gun instead of from
            // its middle.
            tongue.origin.X = 0.0f;
        }

        public static void Attack(BossClasses.Boss boss)
        {
            frog = boss;
            tongue.position = frog.GetGunPosition(0);
            scale = 0.0f;
            phase = -1;
            tongue.SetScale(scale, 1.0f);
            valid = true;
            Vector2 diference = EnemyBulletFactory.playerRef.GetPosition() - frog.GetGunPosition(0);
            // The angle sets the sprite's rotation first, then m becomes its tangent for the
            // line-distance test.
            m = (float) Math.Atan2(diference.Y, diference.X);
            tongue.rotation = m;
            m = (float) Math.Tan(m);
            waitTime = 0.2f;
        }

        public static void Update(float deltaSeconds)
        {
            if (!valid)
            {
                return;
            }
            if (phase == -1)
            {
                waitTime -= deltaSeconds;
                if (waitTime <= 0.0f)
                {
                    phase = 0;
                }
            }
            else if (phase == 0)
            {
                scale += deltaSeconds * 1.8f;
                if (scale >= 1.0f)
                {
                    phase = 1;
                    scale = 1.0f;
                    waitTime = 0.2f;
                }
            }
            else if(phase == 1)
            {
                waitTime -= deltaSeconds;
                if (waitTime <= 0.0f)
                {
                    phase = 2;
                }
            }
            else if (phase == 2)
            {
                scale -= deltaSeconds * 6.0f;
                if (scale <= 0.0f)
                {
                    scale = 0;
                    valid = false;
                }
            }
            // The base follows the gun every frame, but the aim stays as set in Attack.
            tongue.position = frog.GetGunPosition(0);
            tongue.SetScale(scale, 1.0f);
        }

        public static void CheckCollision(Player player)
        {
            if (!valid)
            {
                return;
            }
            Vector2 playerPos = player.GetPosition();
            Vector2 diference = playerPos - tongue.position;
            // A player is tested only when below the tongue's base and within its current reach,
            // scale × halfWidth × 2; at scale 0.5, for example, the reach equals halfWidth.
            if (playerPos.Y > tongue.position.Y && diference.Length() <= scale * tongue.halfWidth * 2.0f)
            {
                // This is the same line test the lasers use: c is the intercept, and a
                // perpendicular distance under 10 counts as a hit.
                float c = tongue.position.Y - (tongue.position.X * m);
                float distance = (float)(Math.Abs(((m * playerPos.X) - (1.0f * playerPos.Y) + c)) / (Math.Sqrt(m * m + 1)));
                if (distance < 10.0f)
                {
                    player.Hit();
                }
            }
        }

        public static void Draw()
        {
            if (!valid)
            {
                return;
            }
            tongue.Draw();
        }

        public static void FireWave(SpriteAbstract fireWave)
        {
            if (valid && fireWave.CheckCollision(tongue))
            {
                // Jumping to phase 2 starts retraction from the current scale, even in the middle
                // of extending.
                phase = 2;
            }
        }

        /// <summary>
        /// tongue then holds whatever its Clear returned, so Setup must run again before the next
        /// Attack.
        /// </summary>
        public static void Clear()
        {
            if (tongue != null)
            {
                tongue = tongue.Clear();
            }
            frog = null;
        }

        /// <summary>
        /// Stops the attack without touching phase or scale; the next Attack resets them.
        /// </summary>
        public static void Deactivate()
        {
            valid = false;
        }
    }
}
