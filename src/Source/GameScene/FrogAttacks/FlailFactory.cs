/*
 * Runs the boss's flail attacks as a static list of Flail objects. Setup must come before Create.
 * It makes the list, stores the boss in the static Flail.boss that every flail reads, and loads
 * the chain textures and the break sound. Flails invalidate themselves when their swing ends or
 * their burning finishes, and Update clears and removes them in the same pass. ClearAll also drops
 * the boss reference, so Setup is needed again afterward.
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

namespace PhoenixForce.Source.GameScene.FrogAttacks
{
    class FlailFactory
    {
        static List<Flail> list;

        public static void Setup(BossClasses.Boss boss, int variation)
        {
            list = new List<Flail>();

            // The loaded textures are not kept here, and Flail.Setup loads them again by name. The
            // second chain is loaded in advance only for variation 1.
            ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("EnemyBullets/superChain");
            if (variation == 1)
            {
                ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("EnemyBullets/superChain2");
            }
            Flail.boss = boss;
            SoundManager.Load("EnemyBullets/chainBreak");
        }

        /// <summary>
        /// Flail.Setup reads Flail.boss and the player, so both must exist before this call.
        /// </summary>
        public static void Create(int ID)
        {
            list.Add(new Flail().Setup(ID));
        }

        /// <summary>
        /// Clears the flail's sprite before removing the flail from the list.
        /// </summary>
        static void DeactivateIndex(int bulletIndex)
        {
            list[bulletIndex].Clear();
            list.RemoveAt(bulletIndex);
        }

        public static void DeactivateAll()
        {
            if (list == null)
            {
                return;
            }
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                DeactivateIndex(i);
            }
        }

        public static void Update(float deltaSeconds)
        {
            if (list == null)
            {
                return;
            }
            // Iterating backward keeps indexes valid while removing.
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                Flail flail = list[i];
                flail.Update(deltaSeconds);

                if (!flail.valid)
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
            foreach (Flail flail in list)
            {
                flail.Draw(deltaSeconds);
            }
        }

        public static void CheckCollision(Player player)
        {
            if (list == null)
            {
                return;
            }
            // Every flail touching the player calls Hit, and there is no invulnerability check at
            // this level.
            for (int i = (list.Count) - 1; i >= 0; i--)
            {
                Flail flail = list[i];
                if (flail.CheckCollision(player))
                {
                    player.Hit();
                }
            }
        }

        public static void ClearAll()
        {
            if (list == null)
            {
                return;
            }
            DeactivateAll();
            list = null;
            Flail.boss = null;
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
        /// Burned flails stay in the list until their ball shrinks and Update removes them.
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
