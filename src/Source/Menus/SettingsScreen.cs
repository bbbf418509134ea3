/*
 * Shows a popup settings panel that drops in from above the screen. On it the player steps the
 * sound-effects and music levels with SwitchButtons, and it also has a support button and a
 * version label. Begin builds every element half a screen above the top, and Update moves them all
 * together by the same offset each frame. That move is an eased slide in while buildingStep is -1,
 * nothing while it is 0, and a fixed-speed slide out once BackPressed sets it to 1. Clicks route
 * through ChangeSetting into the static settings array, and the finished slide out saves and hides
 * the overlay.
 */
namespace PhoenixForce.Source.Menus
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using PhoenixForce.Source.Basics;
    using PhoenixForce.Source.Basics.Sprites;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    internal class SettingsScreen : PopupScene
    {
        /// <summary>
        /// Static, so the values outlive any one screen instance; ChangeSetting keeps indices 0 and
        /// 1 in the range 0 to 3 and flips every other index between 0 and 1.
        /// </summary>
        public static int[] settings = new int[] { 3, 3, 1, 0, 1 };
        private List<Text> texts;
        private List<SwitchButton> options;
        private Sprite frame;
        /// <summary>
        /// -1 means sliding in, 0 means resting on screen, 1 means sliding out; Update has no case
        /// for 0, so nothing moves then.
        /// </summary>
        private int buildingStep;
        /// <summary>
        /// Vertical distance still to travel in the current slide; it is reset to a full screen
        /// height before each slide starts.
        /// </summary>
        private float toMoveFrame;
        private List<SpriteSuper> marks;
        private LabelButton support;
        private SpriteSuper versionMark;
        private Text version;

        public override void Begin(SceneManager sceneManager)
        {
            base.Begin(sceneManager);
            this.sceneManager = sceneManager;
            this.texts = new List<Text>();
            this.options = new List<SwitchButton>();
            this.marks = new List<SpriteSuper>();
            // Centred horizontally but half a screen above the top edge, so the whole panel starts
            // off screen; every element is placed relative to this point so the slides keep the
            // layout intact.
            Vector2 position = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);
            // The order of these calls sets the shared index into marks, texts and options, and
            // the third argument is the settings slot each row edits.
            this.AddOption("soundEffects", -50f, 0);
            this.AddOption("music", 50f, 1);
            this.frame = new Sprite("WinScreen/frame", position);
            // Going from -SCREEN_HEIGHT/2 to SCREEN_HEIGHT/2 is exactly one screen height.
            this.toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            this.buildingStep = -1;
            SoundManager.Load("Buttons/whoosh");
            this.support = new LabelButton(Glossary.Get("support"), position + new Vector2(0f, 270f), this.CallSupport, "label", 1f);
            this.versionMark = new SpriteSuper("WinScreen/levelMark", position + new Vector2(0f, 340f), 0.7f, 0f);
            this.version = new Text("Phoenix Force " + Auxiliar.versionName, this.versionMark.position, "Fonts/font24", Text.RightYellow, TextOrientation.center, (this.versionMark.halfWidth * 2) - 30);
            SoundManager.Load("Buttons/whoosh");
            // Plays the whoosh as the slide in begins; BackPressed plays it again for the slide
            // out.
            SoundManager.Play("Buttons/whoosh", 1f, 0f);
            
        }

        private void CallSupport()
        {
           // UseShellExecute lets the shell hand the mailto URI to the system's default mail
           // handler, since Process.Start cannot run a URI as an executable.
           Process.Start(new ProcessStartInfo("mailto:?to=help@support.example") { UseShellExecute = true });
        }

        // Adds an option row to the music / sfx settings menu
        private void AddOption(string key, float height, int settingsIndex)
        {
            // Uses the same off-screen base point as Begin so the row slides with the frame.
            Vector2 position = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);
            this.marks.Add(new SpriteSuper("WinScreen/levelMark", position + new Vector2(-25f, height), 0.9f, 0f));
            // The SwitchButton keeps settingsIndex and passes ChangeSetting as its callback, so
            // each row edits only its own slot.
            this.options.Add(new SwitchButton(position + new Vector2(140f, height), settingsIndex, this.ChangeSetting));
            // Index 3 gets the smaller 24 font; the two rows built in Begin use indices 0 and 1
            // and so take the 32 font.
            if (settingsIndex == 3)
            {
                // Label width comes from the first mark, so every row shares one wrap width
                // whatever mark it sits on.
                this.texts.Add(new Text(Glossary.Get(key), position + new Vector2(-145f, height), Text.Fonts.font24, Text.RightYellow, TextOrientation.left, (this.marks[0].halfWidth * 2) - 50));
            }
            else
            {
                this.texts.Add(new Text(Glossary.Get(key), position + new Vector2(-145f, height), Text.Fonts.font32, Text.RightYellow, TextOrientation.left, (this.marks[0].halfWidth * 2) - 50));
            }
        }

        public override void Update(float deltaSeconds)
        {
            base.Update(deltaSeconds);
            switch (this.buildingStep)
            {
                case -1:
                    {
                        // The step is proportional to the distance left, so the slide eases out;
                        // with SCREEN_HEIGHT 720, the frame at -360 and a 1/60 s frame, the first
                        // step is 720 × (1/60) × 15 = 180.
                        float delta = (Auxiliar.SCREEN_HEIGHT / 2f - this.frame.position.Y) * deltaSeconds * 15f;
                        // Clamping to the remaining distance keeps the panel from overshooting and
                        // marks it as resting.
                        if (delta >= this.toMoveFrame)
                        {
                            delta = this.toMoveFrame;
                            this.buildingStep = 0;
                        }
                        this.toMoveFrame -= delta;
                        this.frame.position.Y += delta;
                        // Every element gets the same delta, so relative positions set in Begin
                        // and AddOption never drift.
                        foreach (SpriteSuper sprite in this.marks)
                        {
                            sprite.position.Y += delta;
                        }
                        foreach (Text text in this.texts)
                        {
                            text.position.Y += delta;
                        }
                        foreach (SwitchButton button in this.options)
                        {
                            button.MoveY(delta);
                        }
                        this.support.MoveY(delta);
                        this.version.position.Y += delta;
                        this.versionMark.position.Y += delta;
                        break;
                    }

                case 1:
                    {
                        // Fixed speed of seven screen heights per second; at 720 px and 1/60 s
                        // that is 84 px a frame, about nine frames to leave.
                        float delta = Auxiliar.SCREEN_HEIGHT * deltaSeconds * 7f;
                        if (delta >= this.toMoveFrame)
                        {
                            delta = this.toMoveFrame;
                            this.buildingStep = -1;
                            // Saving happens only once the panel has fully left, and just before
                            // the overlay is dismissed.
                            SaveLoadManager.Save();
                            this.sceneManager.HideOverlayScene();
                        }
                        this.toMoveFrame -= delta;
                        this.frame.position.Y -= delta;
                        foreach (SpriteSuper sprite in this.marks)
                        {
                            sprite.position.Y -= delta;
                        }
                        foreach (Text text in this.texts)
                        {
                            text.position.Y -= delta;
                        }
                        foreach (SwitchButton button in this.options)
                        {
                            button.MoveY(-delta);
                        }
                        this.version.position.Y -= delta;
                        this.versionMark.position.Y -= delta;
                        this.support.MoveY(-delta);
                        break;
                    }
            }
            // Buttons are polled in every step, including mid-slide, using the mouse state kept by
            // the PopupScene base.
            foreach (SwitchButton button in this.options)
            {
                button.Update(this.mouseState);
            }
            this.support.Update(this.mouseState);
        }

        public override void Draw(float deltaSeconds)
        {
            base.Draw(deltaSeconds);
            this.frame.Draw();
            foreach (SpriteSuper sprite in this.marks)
            {
                sprite.Draw();
            }
            foreach (Text text in this.texts)
            {
                text.Draw();
            }
            foreach (SwitchButton button in this.options)
            {
                button.Draw(deltaSeconds);
            }
            this.support.Draw(deltaSeconds);
            this.versionMark.Draw();
            this.version.Draw();
        }

        public override void End()
        {
            // Lists are emptied and nulled and each sprite and button is cleared so this instance
            // holds no drawables after it closes.
            this.texts.Clear();
            this.texts = null;
            foreach (SpriteSuper sprite in this.marks)
            {
                sprite.Clear();
            }
            foreach (SwitchButton button in this.options)
            {
                button.Clear();
            }
            this.options.Clear();
            this.options = null;
            this.frame = this.frame.Clear();
            this.support = this.support.Clear();
            this.versionMark = this.versionMark.Clear();
            this.version = null;
        }

        public override void BackPressed()
        {
            base.BackPressed();
            // Restarts the distance counter for the slide out; Update then runs case 1 until it
            // reaches zero.
            this.toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            this.buildingStep = 1;
            SoundManager.Play("Buttons/whoosh", 1f, 0f);
        }

        /// <summary>
        /// Returns the new value to the SwitchButton that called it. Slots 0 and 1 step upward and
        /// wrap, so 3 becomes 4 and then 0. Every other slot becomes 0 if it was 1 and becomes 1 in
        /// any other case.
        /// </summary>
        private int ChangeSetting(int option)
        {
            if ((option == 0) || (option == 1))
            {
                settings[option]++;
                if (settings[option] == 4)
                {
                    settings[option] = 0;
                }
            }
            else if (settings[option] == 1)
            {
                settings[option] = 0;
            }
            else
            {
                settings[option] = 1;
            }
            return settings[option];
        }
    }
}
