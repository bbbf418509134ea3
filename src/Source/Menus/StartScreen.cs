/*
 * Builds the title screen: a background scaled to the screen height, the title, a play button, a
 * button that opens a web page, and a language selector. Update polls the mouse directly each
 * frame and forwards that state to every button. Draw paints background, title, then buttons. Play
 * replaces this scene with WorldMap through the SceneManager singleton, and the language button
 * calls Glossary.ManualSelectLanguage.
 */
namespace PhoenixForce.Source.Menus
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using PhoenixForce.Source.Basics;
    using PhoenixForce.Source.Basics.Sprites;
    using System;
    using System.Diagnostics;

    public class StartScreen : Scene
    {
        private SpriteSuper background;
        private Sprite title;
        private Button play;
        private LabelButton multiplayer;
        private Button greenlight;
        private LabelButton language;

        public override void Begin(SceneManager sceneManager)
        {
            this.background = new SpriteSuper("StartScreen/startScreen", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f), 1f, 0f);
            this.play = new Button("play", new Vector2(Auxiliar.SCREEN_WIDTH / 2f - 80f, Auxiliar.SCREEN_HEIGHT - 60), this.PLAY, 1f);
            // Only the x scale is narrowed; the second argument is left at 1.
            this.play.SetScale(0.85f, 1f);
            this.greenlight = new Button("greenlight", new Vector2(Auxiliar.SCREEN_WIDTH / 2f + 80f, Auxiliar.SCREEN_HEIGHT - 60), this.GREENLIGHT, 1f);
            this.greenlight.SetScale(0.6f, 1f);
            this.language = new LabelButton(Glossary.Get("language"), new Vector2(Auxiliar.SCREEN_WIDTH - 150f, 60f), Glossary.ManualSelectLanguage, "label", 1f);
            // Scales uniformly so the background's height matches the screen; with SCREEN_HEIGHT
            // 720, a 1080-pixel texture and scale 1 the factor is 0.667.
            this.background.SetScale(Auxiliar.SCREEN_HEIGHT * Auxiliar.scale / this.background.texture.Height);
            this.title = new Sprite("StartScreen/phoenixForceTitle", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT - 200));
            // Menu music starts as the title screen opens.
            MenuMusicManager.GetInstance().Play();
        }

        private void GotoMultiplayer()
        {
        }

        private void GREENLIGHT()
        {
            // UseShellExecute makes the shell open the address in the default browser, since
            // Process.Start cannot run a URL as an executable.
            Process.Start(new ProcessStartInfo("http://steamcommunity.com/sharedfiles/filedetails/?id=295261361") { UseShellExecute = true });
        }

        private void PLAY()
        {
            // Goes through SceneManager.GetInstance rather than a stored field, because Begin
            // never saves the scene manager it is given.
            SceneManager.GetInstance().LoadScene(new WorldMap());
        }

        public override void Update(float deltaSeconds)
        {
                // Reads the mouse directly, since this scene derives from Scene rather than
                // PopupScene and has no stored mouseState.
                MouseState state = Mouse.GetState();
                this.play.Update(state);
                this.language.Update(state);
                // multiplayer and greenlight are null-checked in Update and Draw, so either can be
                // left unset without a crash.
                if (this.multiplayer != null)
                {
                    this.multiplayer.Update(state);
                }
                if (this.greenlight != null)
                {
                    this.greenlight.Update(state);
                }
        }

        public override void Draw(float deltaSeconds)
        {
            this.background.Draw();
            this.title.Draw();
            this.play.Draw(deltaSeconds);
            this.language.Draw(deltaSeconds);
            if (this.multiplayer != null)
            {
                this.multiplayer.Draw(deltaSeconds);
            }
            if (this.greenlight != null)
            {
                this.greenlight.Draw(deltaSeconds);
            }
        }

        public override void End()
        {
            this.title = this.title.Clear();
            this.play = this.play.Clear();
            this.language = this.language.Clear();
        }

        /// <summary>
        /// Back input does nothing on the title screen.
        /// </summary>
        public override void BackPressed()
        {
        }
    }
}
