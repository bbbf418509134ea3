/*
 * Plays the menu music as a single looped SoundEffectInstance owned by a lazily created singleton.
 * Play starts a new instance only when none is playing. Update reapplies the volume on every call:
 * zero while MusicManager.externalBlockMusic is set, otherwise the fade level times settings[1] /
 * 3. After FadeOut, each Update lowers the level until the sound is stopped and disposed. Clear
 * releases the sound and the singleton, so the next GetInstance builds a new one.
 */
using ResourceManager;
using Microsoft.Xna.Framework.Audio;
using PhoenixForce.Source.Menus;
using PhoenixForce.Source.GameScene;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.Basics
{
    class MenuMusicManager
    {
        private static MenuMusicManager Instance = null;
        public static MenuMusicManager GetInstance()
        {
            // The constructor stores itself in Instance, so later calls return the same object.
            if (Instance == null) return new MenuMusicManager();
            return Instance;
        }

        private MenuMusicManager()
        {
            Instance = this;
        }

        private SoundEffectInstance music = null;
        private bool fading = false;
        private float volume;

        public void Play()
        {
            if (music == null || music.State != SoundState.Playing) //if it doesn't already plays this song
            {
                music = ResourceManager.ResourceManager.Instance.GetMenuMusic().CreateInstance();
                music.IsLooped = true;
                music.Play();
                volume = 1;

                if (MusicManager.externalBlockMusic)
                {
                    music.Volume = 0;
                }
                else
                {
                    // A setting of 2, for example, gives two-thirds volume.
                    music.Volume = volume * SettingsScreen.settings[1]/3;
                }
                fading = false;
            }
        }

        public void Update(float deltaSeconds)
        {
            if (music != null)
            {
                // Applied on every call, so a change of the block flag or the setting takes effect
                // while the music plays.
                if (MusicManager.externalBlockMusic)
                {
                    music.Volume = 0;
                }
                else
                {
                    music.Volume = volume * SettingsScreen.settings[1] / 3;
                }
                   
                if (fading)
                {
                    // The level drops by 2 per second, so a fade from 1 takes about half a second;
                    // the last step that would reach zero stops the sound instead.
                    if (volume > deltaSeconds * 2f)
                    {
                        volume -= deltaSeconds * 2f;
                    }
                    else
                    {
                        music.Stop(true);
                        music.Dispose();
                        music = null;
                    }
                }
            }
        }

        public void FadeOut()
        {
            fading = true;
        }

        public void Clear()
        {
            if (music != null)
            {
                music.Stop(true);
                music.Dispose();
                music = null;
            }

            // Dropping the singleton makes the next GetInstance start fresh.
            if (Instance != null)
            {
                Instance = null;
            }
        }
    }
}
