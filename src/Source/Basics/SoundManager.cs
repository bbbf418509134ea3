/*
 * Caches sound effects by content path and plays them at a volume scaled by the sound setting in
 * SettingsScreen.settings[0]. Setup must run before any other call, because it creates the
 * dictionary. Play and GetInstance look up paths that Load has added. SceneManager clears the
 * cache with UnloadAll on every scene change, so each scene must load its sounds again.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

using PhoenixForce.Source.Menus;
using ResourceManager;

namespace PhoenixForce.Source.Basics
{
    public static class SoundManager
    {
        static Dictionary<string, SoundEffect> dictionary;

        public static void Setup()
        {
            dictionary = new Dictionary<string, SoundEffect>();
        }

        public static void Load(string soundPath)
        {
            // Loading the same path twice does nothing, so scenes may call Load freely.
            if(!dictionary.ContainsKey(soundPath))
            {
            dictionary.Add(soundPath, ResourceManager.ResourceManager.Instance.LoadSound(soundPath));
            // Right after caching, the effect is played once at volume 0, which cannot be heard.
            ResourceManager.ResourceManager.Instance.LoadSound(soundPath).Play(0.0f, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// A path that is not loaded throws KeyNotFoundException, but only when the sound setting
        /// is above 0.
        /// </summary>
        public static void Play(string soundPath, float volume = 1.0f, float pitch = 0.0f)
        {
            // A setting of 0 mutes. Otherwise the volume is volume × 0.5 × setting / 3, so a
            // volume of 1.0 with setting 3 gives 0.5.
            if(SettingsScreen.settings[0] > 0)
                dictionary[soundPath].Play(volume*0.5f*SettingsScreen.settings[0]/3.0f, pitch, 0.0f);
        }

        public static SoundEffectInstance GetInstance(string soundPath)
        {
            // Throws KeyNotFoundException for a path not loaded since the last UnloadAll.
            return dictionary[soundPath].CreateInstance();
        }

        public static void UnloadAll()
        {
            dictionary.Clear();
        }
    }
}
