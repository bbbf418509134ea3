/*
 * Keeps static upgrade levels for each phoenix and derives damage and cooldown from them. Public
 * methods take one-based IDs and shift them to zero-based indexes. Damage adds a per-phoenix base
 * curve to a global bonus built from all levels and one gem level.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source
{
    class PhoenixLevelManager
    {
        /// <summary>
        /// Each entry starts at level 1. The damage tables hold five entries, so GetDamage expects
        /// IDs 1 to 5.
        /// </summary>
        public static int[] phoenixLevel = { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
        /// <summary>
        /// Sum of all levels above 1, so twelve phoenixes at level 1 give 0.
        /// </summary>
        public static int globalLevel = 0;

        readonly static float[] startingDamage = { 0.8f, 0.8f, 0.8f, 0.8f, 0.8f};
        readonly static float[] level25Damage = { 1.7f, 1.7f, 1.7f, 1.7f, 1.7f};
        const float BONUS_AFTER_LEVEL_25 = 0.02f;
        const float COOLDOWN_DECREASE_RATE = 1.04f;
        const float BASE_COOLDOWN = 25f;
        public const float GLOBAL_DAMAGE_BONUS = 0.2f;
        const float MIN_COOLDOWN = 7;

        public static void UpdateGlobalLevel()
        {
            globalLevel = 0;
            for (int i = 0; i < phoenixLevel.Length; i++)
                globalLevel += phoenixLevel[i] - 1;
        }

        static float GemBonus()
        {
            // Uses gem slot 1 only, as a percentage.
            return (Auxiliar.gemsLevel[1] * Auxiliar.gemsBonus[1] )/ 100f;
        }
        public static float GlobalBonus(int plus = 0)
        {
            // Each global level adds 0.002, so a global level of 10 gives 0.02 plus the gem bonus.
            return (globalLevel + plus) * GLOBAL_DAMAGE_BONUS / 100f + GemBonus();
        }

        static float GetBaseDamage(int phoenixID, int plus = 0)
        {
            int level = phoenixLevel[phoenixID] + plus;
            // Linear from 0.8 at level 1 to 1.7 at level 25; for example, level 13 gives 0.8 +
            // 12/24 × 0.9 = 1.25.
            if (level < 25)
                return startingDamage[phoenixID] + ((level - 1) / (24f)) * (level25Damage[phoenixID] - startingDamage[phoenixID]);
            else
                return level25Damage[phoenixID] + (level - 25) * BONUS_AFTER_LEVEL_25;
        }
        public static float GetDamage(int phoenixID, bool nextLevel = false)
        {
            phoenixID--;
            if (nextLevel == false)
                return GetBaseDamage(phoenixID) +  GlobalBonus();
            else
                return GetBaseDamage(phoenixID, 1) + GlobalBonus(1);
        
        }

        public static float GetCooldown(int phoenixID, bool nextLevel = false)
        {
            phoenixID--;
            // IDs 3 and 4 have no cooldown.
            if (phoenixID == 2 || phoenixID == 3)
                return 0;
            if (nextLevel == false)
                return Math.Max(MIN_COOLDOWN, (float)(BASE_COOLDOWN / Math.Pow(COOLDOWN_DECREASE_RATE, phoenixLevel[phoenixID] - 1)));
            else
                return Math.Max(MIN_COOLDOWN, (float)(BASE_COOLDOWN / Math.Pow(COOLDOWN_DECREASE_RATE, phoenixLevel[phoenixID])));
        }

        public static int GetPhoenixLevel(int phoenixID)
        {
            phoenixID--;
            return phoenixLevel[phoenixID];
        }
        public static void LevelUpPhoenix(int phoenixID)
        {
            phoenixID--;
            phoenixLevel[phoenixID]++;
            UpdateGlobalLevel();
            // The global level is recomputed before saving, and the save call receives the
            // zero-based index.
            Basics.SaveLoadManager.SavePhoenixLevel(phoenixID);
        }
    }
}
