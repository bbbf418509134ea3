/*
 * Saves game progress to XNA storage as one XML file and restores it. Save and Load each open the
 * storage device selector for player one. The selector callback (SaveToDevice or LoadFromDevice)
 * then opens the container. On save it copies the static state from Auxiliar, PhoenixLevelManager,
 * WorldMap and SettingsScreen into a SaveGame and serializes it. On load it deserializes a
 * SaveGame and copies it back. At the end of each load callback, phoenix unlocks are rebuilt from
 * nextLevel and prizesList.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

using System.Xml.Serialization;

namespace PhoenixForce.Source.Basics
{
    public class SaveLoadManager
    {
        /// <summary>
        /// The shape of the save file: XmlSerializer writes the attribute-tagged fields as
        /// attributes of the root element, and each array as an element named PhoenixLevel or
        /// Settings with one child per entry.
        /// </summary>
        public class SaveGame
        {
            [XmlAttribute]
            public int challengeLevel;
            [XmlAttribute]
            public int hardCash;
            [XmlArray("PhoenixLevel")]
            public int[] phoenixLevel;
            [XmlArray("Settings")]
            public int[] settings;
            [XmlAttribute]
            public int nextLevel;
            [XmlAttribute]
            public bool nextLevelUnlock;
        }
 
        // Save device, the result of saving
        static StorageDevice device;
        
        // Name of the file and root container
        static string containerName = "PFStorage";
        /// <summary>
        /// Save and load both use this one file inside the container named above, so each save
        /// replaces the previous one.
        /// </summary>
        static string filename = "mysave.sav";

        public static void Setup()
        {
        }
        
        public static bool AddOrUpdateValue(string key, object value)
        {
            bool valueChanged = false;
            
            return valueChanged;
        }
        
        /// <summary>
        /// Returns at once; the file is written later in SaveToDevice, once the selector completes.
        /// </summary>
        public static void Save()
        {
            InitiateSave();
        }

        private static void InitiateSave()
        {
            // Check to see whether the save device is available.
            device = null;
            // The selector completes asynchronously and passes its result to SaveToDevice. The
            // device field is cleared here and set again from that result.
            StorageDevice.BeginShowSelector(PlayerIndex.One, SaveToDevice, null);            
        }

        private static void SaveToDevice(IAsyncResult result)
        {
            // Only continue with save if the player didn't cancel
            device = StorageDevice.EndShowSelector(result);

            // A disconnected device is skipped the same way as a cancelled selector, so nothing is
            // written and no error is raised.
            if (device != null && device.IsConnected)
            {
                SaveGame saveGame = new SaveGame();

                saveGame.challengeLevel = Auxiliar.challengeLevel;
                saveGame.hardCash = Auxiliar.souls;
                saveGame.nextLevel = Auxiliar.nextLevel;
                saveGame.nextLevelUnlock = PhoenixForce.Source.Menus.WorldMap.unlockNextLevelFlag;

                // Ten phoenix levels are copied, so PhoenixLevelManager.phoenixLevel must hold at
                // least ten entries or this throws IndexOutOfRangeException.
                saveGame.phoenixLevel = new int[10];
                for (int i = 0; i < 10; i++)
                {
                    saveGame.phoenixLevel[i] = PhoenixLevelManager.phoenixLevel[i];
                }

                // The array is sized ten but only the first five settings are copied, so entries 5
                // to 9 are written as 0.
                saveGame.settings = new int[10];
                for (int i = 0; i < 5; i++)
                {
                    saveGame.settings[i] = PhoenixForce.Source.Menus.SettingsScreen.settings[i];
                }

                // Open a connection to the storage container
                IAsyncResult res = device.BeginOpenContainer(containerName, null, null);

                // Wait until the device is done, then close
                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = device.EndOpenContainer(res);

                // Delete file if existing
                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                // Because any older file was deleted just above, CreateFile starts from an empty
                // file and the XML is not mixed with an earlier save.
                Stream stream = container.CreateFile(filename);

                XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));

                serializer.Serialize(stream, saveGame);

                stream.Close();

                container.Dispose();

                // Close asynchronous
                result.AsyncWaitHandle.Close();
            }
        }

        /// <summary>
        /// Writes through Save, so the whole save file is rewritten from the current state, not
        /// just this phoenix's entry.
        /// </summary>
        public static void SavePhoenixLevel(int phoenixID)
        {
            AddOrUpdateValue("phoenixLevel" + phoenixID, PhoenixLevelManager.phoenixLevel[phoenixID]);
            Save();
        }

        public static void SaveChallengeLevel()
        {
            AddOrUpdateValue("challengeLevel", Auxiliar.challengeLevel);
        }

        /// <summary>
        /// When WorldMap's unlock flag is set, the value passed for nextLevel is one past
        /// Auxiliar.nextLevel (4 gives 5); otherwise it is passed unchanged. The unlock flag is
        /// passed as false either way.
        /// </summary>
        public static void SaveProgress()
        {
            if (!PhoenixForce.Source.Menus.WorldMap.unlockNextLevelFlag)
                AddOrUpdateValue("nextLevel", Auxiliar.nextLevel);
            else
                AddOrUpdateValue("nextLevel", Auxiliar.nextLevel + 1);

            AddOrUpdateValue("nextLevelUnlock", false);
        }

        /// <summary>
        /// Clamps the balance at zero: with 30 souls, AddCash(-50) leaves 0 rather than -20.
        /// </summary>
        public static void AddCash(int amount, bool save = true)
        {
            Auxiliar.souls += amount;
            if (Auxiliar.souls < 0)
                Auxiliar.souls = 0;
        }

        /// <summary>
        /// Returns at once; the in-memory state is replaced later in LoadFromDevice.
        /// </summary>
        public static void Load()
        {
            InitiateLoad();
        }

        private static void InitiateLoad()
        {
            device = null;
            StorageDevice.BeginShowSelector(PlayerIndex.One, LoadFromDevice, null);
        }

        // Load data 
        private static void LoadFromDevice(IAsyncResult result)
        {
            device = StorageDevice.EndShowSelector(result);

            // With no device, or a disconnected one, in-memory state is left as it is, but gems
            // and unlocks below are still recomputed from it.
            if (device != null && device.IsConnected)
            {
                IAsyncResult res = device.BeginOpenContainer(containerName, null, null);
                result.AsyncWaitHandle.WaitOne();
                StorageContainer container = device.EndOpenContainer(res);
                result.AsyncWaitHandle.Close();

                // With no save file, the container is only disposed and the current values stay in
                // place.
                if (container.FileExists(filename))
                {
                    Stream stream = container.OpenFile(filename, FileMode.Open);

                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGame));

                    SaveGame saveGame = (SaveGame)serializer.Deserialize(stream);
                    stream.Close();

                    // Only entries 0 to 4 of settings and of phoenixLevel are restored here, so
                    // the file must hold at least five of each or indexing throws.
                    for (int i = 0; i < 5; i++)
                    {
                        PhoenixForce.Source.Menus.SettingsScreen.settings[i] = saveGame.settings[i];
                    }

                    for (int i = 0; i <= 4; i++)
                    {
                        PhoenixLevelManager.phoenixLevel[i] = saveGame.phoenixLevel[i];
                    }


                    Auxiliar.nextLevel = saveGame.nextLevel;
                    PhoenixForce.Source.Menus.WorldMap.unlockNextLevelFlag = saveGame.nextLevelUnlock;
                    Auxiliar.challengeLevel = saveGame.challengeLevel;
                    Auxiliar.souls = saveGame.hardCash;
                }
                container.Dispose();
            }

            // Runs whether or not a file was loaded, so the derived data follows whatever
            // nextLevel is now in place.
            Auxiliar.ResetGemsByProgress();
            UnlockPhoenixes();
        }

        /// <summary>
        /// Phoenix 1 is unlocked unconditionally. Then each level from 1 up to nextLevel - 1 is
        /// checked in prizesList, where codes 11 to 14 unlock phoenixes 2 to 5. Example: nextLevel
        /// 4 checks prizesList[1..3], and if prizesList[2] is 12, phoenix 3 is unlocked. Entries
        /// are only set to 1 here, never cleared.
        /// </summary>
        public static void UnlockPhoenixes()
        {
            Auxiliar.phoenixUnlocked[1] = 1;
            for (int i = 1; i < Auxiliar.nextLevel; i++)
            {
                switch (Auxiliar.prizesList[i])
                {
                    case 11:
                        Auxiliar.phoenixUnlocked[2] = 1;
                        break;
                    case 12:
                        Auxiliar.phoenixUnlocked[3] = 1;
                        break;
                    case 13:
                        Auxiliar.phoenixUnlocked[4] = 1;
                        break;
                    case 14:
                        Auxiliar.phoenixUnlocked[5] = 1;
                        break;
                }
            }
        }

    }
}
