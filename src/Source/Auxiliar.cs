/*
 * Holds game-wide settings and progress as static fields, together with the screen metrics that
 * Game1 writes when it sets the resolution. A prize table is loaded from XML into prizesList,
 * where the index is a level id. ResetGemsByProgress rebuilds the three gem levels by counting the
 * prizes of levels already passed. GetUpgradedMultiplier turns a gem level into a bonus
 * multiplier.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Xml.Linq;

namespace PhoenixForce.Source
{
    public static class Auxiliar
    {
        /// <summary>
        /// Defaults only; Game1.CreateCustomResolution replaces them with the logical screen size.
        /// </summary>
        public static int SCREEN_WIDTH = 480;
        public static int SCREEN_HEIGHT = 800;
        public static bool BLOCK_RECEIVES_RANKING = false;

        public static int controlScheme = 0;

        public static Random rand = new Random();

        public static int selectedPhoenix = 0;

        public static int souls = 0;
        public static int nextLevel = 1;
        public const int LAST_LEVEL = 100;

        public static int[] gemsLevel = new int[3];

        /// <summary>
        /// Percent bonus per gem level for each of the three gem kinds.
        /// </summary>
        public static float[] gemsBonus = new float[] { 6f, 1f, 1 };

        public static int[] phoenixUnlocked = new int[] { -1, 1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };

        public static float[] bestTimes = new float[1001];
        public static bool[] scoreUploaded = new bool[1001];

        public static string versionName = "1.4.5 PC";

        public static string userID = "0";

        public static bool[] gainedFreeCoins = new bool[10];
        public static int [] gainedLevelCoins = new int[1000];

        public static bool premiumPlayer = false;

        public static int doorMovements = 0;

        public static int challengeLevel = 0;

        public static bool ratingAsked = false;

        public static int nPlays = 0;

        /// <summary>
        /// Prize id per level id, filled by LoadPrizesXML; ids 1 to 3 stand for gem kinds.
        /// </summary>
        public static int[] prizesList = new int[11000];

        /// <summary>
        /// Each level above 1 adds gemsBonus percent. For example, id 0 at level 3 gives 1 + 6 * 2
        /// / 100 = 1.12, and level 0 gives 0.94.
        /// </summary>
        public static float GetUpgradedMultiplier(int id)
        {
            return 1+gemsBonus[id]*(gemsLevel[id]-1)/100;
        }

        public static void ResetGemsByProgress()
        {
            gemsLevel[0] = 0;
            gemsLevel[1] = 0;
            gemsLevel[2] = 0;

            // Counts only levels below nextLevel, which are the levels already reached; prize p
            // adds one level to gem p - 1, so prize 2 on level 5 raises gemsLevel[1].
            for (int i = 1; i < nextLevel; i++)
            {
                if (prizesList[i] > 0 && prizesList[i] < 4)
                {
                    gemsLevel[prizesList[i] - 1]++;
                }
            }
        }

        public static void LoadPrizesXML()
        {
            String path = "Content/Prizes.xml";
            XElement source = XElement.Load(path);

            IEnumerable<XElement> phoenixElements = source.Elements();
            foreach (XElement phoenix in phoenixElements)
            {
                // Each child element must carry integer levelID and prizeID attributes. A missing
                // attribute makes the int cast throw, and a levelID of 11000 or more falls outside
                // prizesList.
                prizesList[(int)phoenix.Attribute("levelID")] = (int)phoenix.Attribute("prizeID");
            }
        }

        /// <summary>
        /// Written by Game1.CreateCustomResolution; inverseScalePosition converts mouse pixels to
        /// logical units.
        /// </summary>
        public static float inverseScaleGraphic = 1f;
        public static float inverseScalePosition = 1f;
        public static float scale = 1;

        public static string packPath = "1.0";

        public static float minorScaleX = 1f, minorScaleY = 1f;
    }
}
