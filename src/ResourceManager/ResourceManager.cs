/*
 * Provides one shared object through which game code loads textures, sounds and music from two XNA
 * content managers. Register has to run before any load or play call, because it supplies the
 * managers and loads the door sound. Screen assets go through a manager that UnloadContentManager
 * can empty, while the door sound, door texture and menu music come from a second manager that is
 * never unloaded here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace ResourceManager
{
    public class ResourceManager
    {
        /// <summary>
        /// Created lazily by Instance on first access and then reused for the rest of the run.
        /// </summary>
        private static ResourceManager _instance;
        /// <summary>
        /// Holds assets that must outlive screen changes; UnloadContentManager leaves it untouched.
        /// </summary>
        private ContentManager ContentManagerEternal;
        public ContentManager ContentManager;
        private GraphicsDevice GraphicsDevice;
        /// <summary>
        /// Loaded once in Register and reused, so the door sound only has its volume reset before
        /// each play.
        /// </summary>
        private SoundEffectInstance doorSFX;
        

        public static ResourceManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ResourceManager();
                }
                return _instance;
            }
        }

        private ResourceManager() { }

        public static ResourceManager GetInstance()
        {
            return Instance;
        }

        public SpriteBatch SpriteBatch { get; set; }

        /// <summary>
        /// The door sound is loaded from the eternal manager inside this call, so that manager must
        /// not be null.
        /// </summary>
        public void Register(SpriteBatch spriteBatch, ContentManager contentManager, ContentManager contentManagerEternal,
            GraphicsDevice graphicsDevice)
        {
            SpriteBatch = spriteBatch; 
            ContentManager = contentManager;
            ContentManagerEternal = contentManagerEternal;
            doorSFX = ContentManagerEternal.Load<SoundEffect>("SFX/Transition/gateSFX1").CreateInstance();
            GraphicsDevice = graphicsDevice;
        }

        public T LoadAsset<T>(string asset)
        {
            // At scale 1 assets come from the "1.0" folder; at any other scale they come from the
            // folder named by packPath.
            if (PhoenixForce.Source.Auxiliar.scale == 1)
                return ContentManager.Load<T>("1.0/" + asset);
            else
                return ContentManager.Load<T>(PhoenixForce.Source.Auxiliar.packPath + "/" + asset);
        }
        public SoundEffect LoadSound(string asset)
        {
            return ContentManager.Load<SoundEffect>("SFX/" + asset);
        }
        public void PlayDoorSound()
        {
            // The first settings value is divided by three, so a setting of 3 gives full volume
            // 1.0 and a setting of 1.5 gives 0.5.
            doorSFX.Volume = PhoenixForce.Source.Menus.SettingsScreen.settings[0]/3f;
            doorSFX.Play();
        }
        public Texture2D GetDoorTexture()
        {
            return ContentManagerEternal.Load<Texture2D>(PhoenixForce.Source.Auxiliar.packPath + "/Transition/leftGate");
        }


        /// <summary>
        /// Releases everything loaded through LoadAsset and LoadSound; those assets have to be
        /// loaded again before further use.
        /// </summary>
        public void UnloadContentManager()
        {
            ContentManager.Unload();
        }

        public SoundEffect GetMenuMusic()
        {
            return ContentManagerEternal.Load<SoundEffect>("SFX/Music/menuSong");
        }
    }
}
