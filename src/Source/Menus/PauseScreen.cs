/*
 * Overlay shown over a paused Battle: it dims the screen, offers play, settings and menu buttons,
 * and runs a three-second countdown before handing control back. BackPressed, which the play
 * button also calls, switches between the button state and the countdown state, and Update and
 * Draw branch on the unpausing flag. When the count ends it casts the scene manager's current
 * scene to Battle, so it must only be shown over a Battle.
 */
using System.Collections.Generic;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;


namespace PhoenixForce.Source.Menus
{
    class PauseScreen : Scene
    {
        const bool SHOW = true;

        private List<Button> buttons;
        private SpriteSuper blackFade;

        float timer = 1.0f;
        int secondsLeft = 3;
        bool unpausing;

        Text countDown;

        public override void Begin(SceneManager sceneManager)
        {
            this.sceneManager = sceneManager;
            Game1.instance.IsMouseVisible = true;

            // The anchor is the centre of the bottom edge; buttons sit 100 pixels above it, with
            // play 120 to the left, settings in the middle and menu 120 to the right.
            Vector2 buttonCenter = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT);
            buttons = new List<Button>();
            buttons.Add(new Button("play", buttonCenter + new Vector2(-120, -100), BackPressed));
            buttons.Add(new Button("menu", buttonCenter + new Vector2(120 ,-100), Exit));
            buttons.Add(new Button("settings", buttonCenter + new Vector2(0, -100), OpenSettings));

            blackFade = new SpriteSuper("Fade/black",
                                        new Vector2(Auxiliar.SCREEN_WIDTH / 2, Auxiliar.SCREEN_HEIGHT / 2),
                                        new Vector2(Auxiliar.SCREEN_WIDTH / 40f, Auxiliar.SCREEN_HEIGHT / 40f) * Auxiliar.scale,
                                        0,
                                        new Color(255, 255, 255, 0));

            unpausing = false;
            countDown = new Text("3", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f), Text.Fonts.bigNumbers, Text.RightYellow, TextOrientation.center, 480);

            SoundManager.Load("Pause/beep");
        }

        void OpenSettings()
        {
            sceneManager.LoadOverlayScene(new SettingsScreen());
        }

        /// <summary>
        /// Dim level: rises 4 per second while paused and falls at the same rate during the
        /// countdown, so each fade takes about a quarter of a second.
        /// </summary>
        float fadeUp = 0;
        public override void Update(float deltaSeconds)
        {
            if (unpausing == false)
            {
                MouseState mouseState = Mouse.GetState();

                foreach (Button button in buttons)
                    button.Update(mouseState);

                if (fadeUp <= 1)
                {
                    // Multiplying White scales every channel including alpha, so the black overlay
                    // peaks near 40% opacity.
                    blackFade.color = Color.White * fadeUp * 0.4f;
                    fadeUp += deltaSeconds * 4;
                }
            }
            else
            {
                timer -= deltaSeconds;
                if (fadeUp >= 0)
                {
                    blackFade.color = Color.White * fadeUp * 0.4f;
                    fadeUp -= deltaSeconds * 4;
                }

                //text change
                if (timer <= 0)
                {
                    // Adding one keeps any overshoot, so a long frame does not stretch the count:
                    // beeps fall at 0 s (from BackPressed), 1 s and 2 s, and play resumes at 3 s.
                    timer++;
                    secondsLeft--;

                    if (secondsLeft <= 0)
                    {
                        // Throws if the current scene is not a Battle.
                        Battle battle = (Battle)sceneManager.currentScene;
                        battle.Unpaused();
                        sceneManager.HideOverlayScene();
                    }
                    else
                        SoundManager.Play("Pause/beep");

                    countDown.SetText(secondsLeft.ToString());
                }
            }
        }

        public override void Draw(float deltaSeconds)
        {
            blackFade.Draw();

            if (unpausing == false)
                foreach (Button button in buttons)
                    button.Draw(deltaSeconds);

            if (unpausing == true)
                countDown.Draw();
        }

        public override void End()
        {
            blackFade = blackFade.Clear();

            foreach (Button button in buttons)
                button.Clear();

            buttons.Clear();
            buttons = null;

            countDown = null;
        }

        public override void BackPressed()
        {
            // A first press starts the countdown with its opening beep; a press during the
            // countdown cancels it and restores the counter to 3.
            if (unpausing == false)
            {
                unpausing = true;
                SoundManager.Play("Pause/beep");
            }
            else
            {
                unpausing = false;
                timer = 1;
                secondsLeft = 3;
                countDown.SetText("3");
            }
        }

        public void Exit()
        {
            // Replaces the whole scene instead of hiding the overlay.
            sceneManager.LoadScene(new WorldMap());
        }
    }
}
