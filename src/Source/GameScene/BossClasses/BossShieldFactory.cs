/*
 * Keeps every active boss shield in one static list. Setup creates the list and loads the shield
 * sounds, Create adds shields, and the per-frame calls update, draw and test them. Most methods do
 * nothing when the list is null, but Create needs Setup to have run first. ClearAll sets the list
 * back to null.
 */
using System.Collections.Generic;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.GameScene.BossClasses
{
    class BossShieldFactory
    {
        public static List<BossShield> list;

        public static void Setup()
        {
            list = new List<BossShield>();

            SoundManager.Load("Boss/rockShieldBreaks");
            SoundManager.Load("Boss/rockShieldDamage");
        }

        public static void Create(int bossIndex, int type)
        {
            list.Add(new BossShield(bossIndex, type));
        }
        public static void Create(Vector2 position)
        {
            list.Add(new BossShield(position));
        }
        /// <summary>
        /// Calls the shield's Clear before removing it from the list.
        /// </summary>
        static void DeactivateIndex(int bulletIndex)
        {
            list[bulletIndex].Clear();
            list.RemoveAt(bulletIndex);
        }
        public static void Update(float deltaSeconds)
        {
            if (list == null)
                return;
            BossShield p;
            // Walks backwards so removing an invalid shield does not skip the next one.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                p = list[i];
                p.Update(deltaSeconds);                
                if (!p.valid)
                    DeactivateIndex(i);

            }
        }
        public static void Draw(float deltaSeconds)
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].Draw(deltaSeconds);
            }
        }
        /// <summary>
        /// Hits the player once per overlapping shield in the same call.
        /// </summary>
        public static void CheckCollision(Player player)
        {
            if (list == null)
                return;
            BossShield p;
            for (int i = list.Count - 1 ; i >= 0; i--)
            {
                p = list[i];
                if (p.CheckCollisionWithPlayer(player.sprite))
                    player.Hit();
            }
        }
        /// <summary>
        /// Leaves the list empty but still usable; ClearAll also discards it.
        /// </summary>
        public static void DeactivateAll()
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
                DeactivateIndex(i);
                
            list.Clear();
        }

        public static void ClearAll()
        {
            if (list == null)
                return;
            DeactivateAll();
            list = null;
        }
        public static void FireWave(SpriteAbstract fireWave)
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
                list[i].FireWave(fireWave);
        }

        public static void BurnAll()
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
                list[i].Burn();
        }
    }
}
