/*
 * Owns the static list of gas bombs and passes each frame's update, draw, collision and fire-wave
 * calls to them. Setup creates the list, resets the nine shared flags in GasBomb.areasStatus and
 * loads the attack sound; it must run before Create. Bombs that turn invalid are cleared and
 * removed during Update. ClearAll returns the factory to its null state, after which every call
 * except Setup does nothing.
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

namespace PhoenixForce.Source.GameScene.GasBomb
{
    class GasBombFactory
    {
        private static List<GasBomb> list;

        public static void Setup()
        {
            list = new List<GasBomb>();
            GasBomb.areasStatus = new bool[9];
            SoundManager.Load("Boss/8attackB");
        }

        /// <summary>
        /// Both overloads, with or without an explicit target, append the bomb returned by its
        /// Setup.
        /// </summary>
        public static void Create(Vector2 position, int type)
        {
            list.Add(new GasBomb().Setup(position, type));
        }

        public static void Create(Vector2 position, Vector2 target, int type)
        {
            list.Add(new GasBomb().Setup(position, target, type));
        }

        private static void DeactivateIndex(int bulletIndex)
        {
            list[bulletIndex].Clear();
            list.RemoveAt(bulletIndex);
        }

        public static void Update(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            // Backward iteration keeps indexes valid across RemoveAt.
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                GasBomb bomb = list[i];
                bomb.Update(deltaSeconds);

                if (!bomb.valid)
                {
                    DeactivateIndex(i);
                }
            }
        }

        public static void Draw(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            // Drawing in reverse paints the newest bomb first, so the oldest ends up on top.
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                list[i].Draw(deltaSeconds);
            }
        }

        public static void CheckCollision(Player player)
        {
            if (list == null)
            {
                return;
            }
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                GasBomb gasBomb = list[i];
                // Burned bombs never hit the player, and each bomb that does hit calls Hit
                // separately.
                if (!list[i].burned && gasBomb.CheckCollision(player.sprite))
                {
                    player.Hit();
                }
            }
        }

        public static void DeactivateAll()
        {
            if (list == null)
            {
                return;
            }
            // Resetting areasStatus to nine false flags frees every area along with the bombs.
            GasBomb.areasStatus = new bool[9];
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                DeactivateIndex(i);
            }
            list.Clear();
        }

        public static void ClearAll()
        {
            if (list == null)
            {
                return;
            }
            DeactivateAll();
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
                // Only bombs that are not yet burned test the wave.
                if (!list[i].burned)
                {
                    list[i].FireWave(fireWave);
                }
            }
        }

        /// <summary>
        /// Unlike FireWave, this burns every bomb, including ones already burned.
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
