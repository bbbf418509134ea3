/*
 * Keeps a static list of live air strikes and drives each one per frame from the battle scene.
 * Setup must run first, because Create adds to the list without a null check; the other methods
 * return early when the list is null. Update removes each strike as soon as it reports itself
 * invalid. ClearAll releases the sprites and nulls the list, so another Setup is needed before the
 * next Create.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.GameScene.AirStrike
{
    class AirStrikeFactory
    {
        static List<AirStrike> list;

        public static void Setup()
        {
            list = new List<AirStrike>();
            SoundManager.Load("Boss/2attackB");
        }

        public static void Create(int bossIndex, Vector2 position, Vector2 target, int type, float delay = 0)
        {
            // Each call builds a fresh AirStrike; instances are never reused.
            list.Add(new AirStrike().Setup(bossIndex, position, target, type, delay));
        }

        private static void DeactivateIndex(int bulletIndex)
        {
            list[bulletIndex].Clear();
            list.RemoveAt(bulletIndex);
        }

        public static void DeactivateAll()
        {
            if (list == null)
                return;

            // Walking backwards keeps the indices of the entries still to be visited valid while
            // RemoveAt shrinks the list.
            for (int i = list.Count - 1; i >= 0; i--)
                DeactivateIndex(i);
        }

        public static void Update(float deltaSeconds)
        {
            if (list == null)
                return;

            AirStrike bullet;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                bullet = list[i];
                bullet.Update(deltaSeconds);

                // A strike that turned invalid during this update is removed in the same pass.
                if (!bullet.valid)
                    DeactivateIndex(i);
            }
        }

        public static void Draw(float deltaSeconds)
        {
            if (list == null)
                return;

            foreach (var bullet in list)
                bullet.Draw(deltaSeconds);
        }
    
        public static void CheckCollision(Player player)
        {
            if (list == null)
                return;

            AirStrike bullet;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                bullet = list[i];

                // Each touching strike calls Hit, so overlapping strikes call it more than once in
                // one frame.
                if (bullet.CheckCollision(player.sprite))
                    player.Hit();
            }
        }

        public static void ClearAll()
        {
            if (list == null)
                return;

            for (int i = list.Count - 1; i >= 0; i--)
                list[i].Clear();

            list.Clear();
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
