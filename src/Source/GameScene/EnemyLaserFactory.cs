/*
 * Keeps every active enemy laser in one static list and drives it each frame. Setup must run
 * first: it creates the list and loads the firing sound, and CreateLaser adds to that list
 * directly. Every other call does nothing while the list is null, which is also the state after
 * ClearAll. Lasers mark themselves invalid, and Update clears and removes each one right after
 * updating it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    class EnemyLaserFactory
    {
        static List<EnemyLaser> list;

        public static void Setup()
        {
            list = new List<EnemyLaser>();
            SoundManager.Load("EnemyBullets/laserFire");
        }

        public static void CreateLaser(Vector2 position, int type)
        {
            float angle;
            // Types 1 and 3 aim at the player's position at creation time. The others fire along
            // π/2, which points toward increasing Y.
            if (type == 1 || type == 3)
            {
                angle = (float) Math.Atan2(EnemyBulletFactory.playerRef.sprite.position.Y - position.Y, EnemyBulletFactory.playerRef.sprite.position.X - position.X);
            }
            else
            {
                angle = (float)Math.PI / 2.0f;
            }
            list.Add(new EnemyLaser().Setup(position, angle, type));
        }

        /// <summary>
        /// This overload uses the angle as given, with no aiming by type.
        /// </summary>
        public static void CreateLaser(Vector2 position, int type, float angle)
        {
            list.Add(new EnemyLaser().Setup(position, angle, type));
        }

        public static void Update(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            // Walking backward lets RemoveAt run without skipping the next laser.
            for (int i = (list.Count) - 1; i >= 0; i--)
                {
                    EnemyLaser laser = list[i];
                    laser.Update(deltaSeconds);
                    if (!laser.valid)
                    {
                        laser.Clear2();
                        list.RemoveAt(i);
                    }
                }
        }

        public static void Draw(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            foreach(EnemyLaser laser in list)
            {
                laser.Draw(deltaSeconds);
            }
        }

        public static void CheckCollision(Player player)
        {
            if (list == null)
            {
                return;
            }
            // Lasers are tested only while the player has no invulnerability time left. Each laser
            // whose beam touches the player calls Hit, so overlapping beams call it more than
            // once.
            if (player.ivulnerableTime <= 0.0f)
            {
                for (int i = (list.Count) - 1; i >= 0; i--)
                {
                    if (list[i].CheckCollision(player.sprite.position))
                    {
                        player.Hit();
                    }
                }
            }
        }

        /// <summary>
        /// Clears and removes every laser but keeps the list, so new lasers can be created without
        /// calling Setup again.
        /// </summary>
        public static void DeactivateAll()
        {
            if (list == null)
            {
                return;
            }
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
               list[i].Clear();
               list.RemoveAt(i);
            }
        }

        /// <summary>
        /// Leaves the list null, so Setup must run again before any laser can be created.
        /// </summary>
        public static void ClearAll()
        {
            if (list == null)
            {
                return;
            }
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                list[i].Clear();
            }
            list.Clear();
            list = null;
        }

        public static void FireWave(SpriteAbstract fireWave)
        {
            if (list == null)
            {
                return;
            }
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                list[i].FireWave(fireWave);
            }
        }

        /// <summary>
        /// Each burned laser is removed later by Update, once its burning effect ends.
        /// </summary>
        public static void BurnAll()
        {
            if (list == null)
            {
                return;
            }
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                list[i].Burn();
            }
        }
    }
}
