/*
 * Shows a full-screen splash image and a shrinking loading bar for 2.5 seconds, while running
 * one-time setup steps at fixed points on a countdown. Update subtracts frame time from timer,
 * rescales the image and bar, and fires each step once through its own flag. The steps run in this
 * order: sound, prize data, save data, text, particle and boss setup after about 0.125 s; a custom
 * resolution once 0.75 s remain; language selection at zero.
 */
namespace PhoenixForce.Source.Menus
{
    using Microsoft.Xna.Framework;
    using PhoenixForce.Source.Basics;
    using PhoenixForce.Source.Basics.Sprites;
    using PhoenixForce.Source.GameScene.BossClasses;
    using ResourceManager;

    public class SplashScene : Scene
    {
        private SpriteSuper norsatecGames;
        /// <summary>
        /// Length of the splash in seconds; also the divisor that turns the remaining time into the
        /// bar's width.
        /// </summary>
        private const float TIMER = 2.5f;
        private float timer;
        private bool fatSetupCalled;
        private bool webSetupCalled;
        private bool webSetupCalled2;
        private bool exitCalled;
        private SpriteSuper loadingBar;

        public override void Begin(SceneManager sceneManager)
        {
            this.timer = TIMER;
            this.sceneManager = sceneManager;
            this.norsatecGames = new SpriteSuper("Splash/norsatecGames", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f), 1f, 0f);
            this.loadingBar = new SpriteSuper("Splash/loadingBar", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT - 40), 1f, 0f);
        }

        public override void Update(float deltaSeconds)
        {
            // Positions are recomputed each frame so the sprites follow any change to SCREEN_WIDTH
            // or SCREEN_HEIGHT, such as after CreateCustomResolution.
            this.norsatecGames.position = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f);
            this.loadingBar.position = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT - 40);
            // Picks the larger of the two axis ratios so the image covers the whole screen,
            // cropping the other axis; with 1280×720 and a 1000×1000 texture the ratios are 1.28
            // and 0.72, so the scale is 1.28 times Auxiliar.scale.
            if (((float)Auxiliar.SCREEN_WIDTH / this.norsatecGames.texture.Width) > ((float)Auxiliar.SCREEN_HEIGHT / this.norsatecGames.texture.Height))
            {
                this.norsatecGames.SetScale(((float)Auxiliar.SCREEN_WIDTH / this.norsatecGames.texture.Width) * Auxiliar.scale);
            }
            else
            {
                this.norsatecGames.SetScale(((float)Auxiliar.SCREEN_HEIGHT / this.norsatecGames.texture.Height) * Auxiliar.scale);
            }
            this.timer -= deltaSeconds;
            // Only the x scale changes, so the bar shrinks from full width at 2.5 s to zero at 0
            // s.
            this.loadingBar.SetScale(this.timer / TIMER, 1f);
            // Runs once after the first 0.125 s; SaveLoadManager.Setup precedes Load within this
            // block.
            if ((this.timer < 2.375f) && !this.fatSetupCalled)
            {
                this.fatSetupCalled = true;
                SoundManager.Setup();
                Auxiliar.LoadPrizesXML();
                SaveLoadManager.Setup();
                SaveLoadManager.Load();
                Text.SetupYellow();
                ParticlesMachine.OneTimeSetup();
                BossMaker.OneSetup();
                SceneManager.CheckExternalMusic();
                ResourceManager.Instance.GetDoorTexture();
                ResourceManager.Instance.GetMenuMusic().CreateInstance();
            }
            if ((this.timer < 0.75f) && !this.webSetupCalled2)
            {
                this.webSetupCalled2 = true;
                // Runs once when 0.75 s remain.
                Game1.instance.CreateCustomResolution(false);
            }
            // exitCalled guards against calling AutoSelectLanguage again on later frames while the
            // timer keeps falling below zero.
            if ((this.timer <= 0f) && !this.exitCalled)
            {
                this.exitCalled = true;
                Glossary.AutoSelectLanguage();
            }
        }

        public override void Draw(float deltaSeconds)
        {
            this.norsatecGames.Draw();
            this.loadingBar.Draw();
        }

        public override void End()
        {
            this.norsatecGames = this.norsatecGames.Clear();
            this.loadingBar = this.loadingBar.Clear();
        }

        /// <summary>
        /// Back input is ignored during the splash.
        /// </summary>
        public override void BackPressed()
        {
        }
    }
}
