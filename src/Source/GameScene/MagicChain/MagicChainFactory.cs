/*
 * Keeps a static list of live magic chains. Setup must run before Create, since Create adds to the
 * list without a null check; every other method does nothing while the list is null. Update runs
 * each chain and removes invalid ones. ClearAll frees every chain and nulls the list, so Setup
 * must be called again before further use; DeactivateAll only empties the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework; 
using PhoenixForce.Source.GameScene.PlayerClasses;
using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.GameScene.MagicChain
{
    class MagicChainFactory
    {
        static List<MagicChain> list;

        public static void Setup()
        {
            list = new List<MagicChain>();
        }

        public static void Create(Vector2 position, int type)
        {
            list.Add(new MagicChain().Setup(position, type));
        }

        public static void Create(Vector2 position, int type, Vector2 dir)
        {
            list.Add(new MagicChain().Setup(position, type, dir));
        }

        /// <summary>
        /// Each chain's history is freed before it is removed from the list.
        /// </summary>
        private static void DeactivateIndex(int bulletIndex)
        {
            list[bulletIndex].Clear();

            list.RemoveAt(bulletIndex);
        }

        public static void DeactivateAll()
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                DeactivateIndex(i);
            }
        }

        public static void ClearAll()
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                list[i].Clear();
            }
            list.Clear();
            list = null;
        }

        public static void Update(float deltaSeconds)
        {
            if (list == null)
                return;
            MagicChain chain;
            // The loop walks backwards so that RemoveAt inside DeactivateIndex does not skip the
            // next chain.
            for (int i = list.Count - 1; i >= 0; i--)
            {
                chain = list[i];

                chain.Update(deltaSeconds);
                if (!chain.valid)
                    DeactivateIndex(i);
            }

        }

        public static void Draw(float deltaSeconds)
        {
            if (list == null)
                return;
            foreach (MagicChain b in list)
                b.Draw(deltaSeconds);
        }

        /// <summary>
        /// Hit is called once for every overlapping chain, so several chains can hit the player in
        /// the same call.
        /// </summary>
        public static void CheckCollision(Player player)
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (list[i].CheckCollision(player.sprite))
                    player.Hit();

            }
        }

        public static void FireWave(SpriteAbstract fireWave)
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
                list[i].FireWave(fireWave);
        }

        /// <summary>
        /// Burned chains stay in the list until Update finds their scale at 0.1 or less.
        /// </summary>
        public static void BurnAll()
        {
            if (list == null)
                return;
            for (int i = list.Count - 1; i >= 0; i--)
                list[i].Burn();
        }



    }
}
