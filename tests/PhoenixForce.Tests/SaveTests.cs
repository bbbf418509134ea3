/*
 * Round-trips progress through the save file. The test writes known values into the statics and
 * saves, then Restart overwrites them with fresh-start values and boots from SplashScene, so only
 * the load path can bring the saved values back. Deleting the file and restarting again checks the
 * defaults of a new game.
 */
using System.IO;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Menus;
using Xunit;

namespace PhoenixForce.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// The path under the host's save folder where SaveLoadManager writes.
        /// </summary>
        static readonly string SaveFile = Path.Combine(GameHost.SaveFolder, "PhoenixForce", "PFStorage", "mysave.sav");

        /// <summary>
        /// Sets the values a new game would have, so anything different seen after the restart must
        /// come from the file. It then waits until the splash has reached an idle StartScreen.
        /// </summary>
        static void Restart()
        {
            Auxiliar.nextLevel = 1;
            Auxiliar.souls = 0;
            Auxiliar.challengeLevel = 0;
            PhoenixLevelManager.phoenixLevel[1] = 1;
            SettingsScreen.settings[0] = 3;
            WorldMap.unlockNextLevelFlag = false;
            // Only phoenix index 1 is unlocked before loading.
            Auxiliar.phoenixUnlocked = new int[] { -1, 1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
            GameHost.Open(new SplashScene());
            GameHost.StepUntil(() => GameHost.Scenes.currentScene is StartScreen && GameHost.Idle);
        }

        [Fact]
        public void ProgressSoulsLevelsAndSettingsSurviveARestartAndPhoenixesUnlockFromThePrizes()
        {
            GameHost.Game.ToString();
            Auxiliar.nextLevel = 31;
            Auxiliar.souls = 77;
            Auxiliar.challengeLevel = 3;
            PhoenixLevelManager.phoenixLevel[1] = 5;
            SettingsScreen.settings[0] = 2;
            WorldMap.unlockNextLevelFlag = true;
            GameHost.Run(() => SaveLoadManager.Save());
            Assert.True(File.Exists(SaveFile));

            Restart();
            Assert.Equal(31, Auxiliar.nextLevel);
            Assert.Equal(77, Auxiliar.souls);
            Assert.Equal(3, Auxiliar.challengeLevel);
            Assert.Equal(5, PhoenixLevelManager.phoenixLevel[1]);
            Assert.Equal(2, SettingsScreen.settings[0]);
            Assert.True(WorldMap.unlockNextLevelFlag);
            // Cryo, Tupã and Gaia are prizes of levels 5, 15 and 30; Gast waits at level 50
            Assert.Equal(new[] { 1, 1, 1, 1, -1 }, Auxiliar.phoenixUnlocked[1..6]);

            // With no file, the boot leaves the fresh values: level 1, no souls and only the first
            // phoenix.
            File.Delete(SaveFile);
            Restart();
            Assert.Equal(1, Auxiliar.nextLevel);
            Assert.Equal(0, Auxiliar.souls);
            Assert.Equal(new[] { 1, -1, -1, -1, -1 }, Auxiliar.phoenixUnlocked[1..6]);
        }
    }
}
