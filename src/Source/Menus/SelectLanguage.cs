/*
 * Language picker whose frame and buttons slide down from above the screen in the same way as
 * PreBattle; each button loads one language through Glossary.LoadLanguage and then calls Finish.
 * Begin builds six buttons through AddOption, Update slides them in while buildingStep is -1 and
 * polls the mouse every frame, and End releases the sprites.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.Menus
{
    public class SelectLanguage : Scene
    {
        List<LabelButton> buttons;
        Sprite frame;

        const int FIRST_OPTION_Y = -200;
        const int COLLUMN_LENGTH = 3;

        int options;

        float buildingTimer;
        float toMoveFrame;
        public override void Begin(SceneManager sceneManager)
        {
            this.sceneManager = sceneManager;
            Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);

            toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            frame = new Sprite("WinScreen/frame", center);

            buttons = new List<LabelButton>();

            AddOption("English", SetEnglish);
            AddOption("Español", SetSpanish);
            AddOption("Italiano", SetItalian);
            AddOption("Deutsch", SetGerman);
            AddOption("Português", SetPortuguese);
            AddOption("Français", SetFrench);

            SoundManager.Load("Buttons/whoosh");
            SoundManager.Play("Buttons/whoosh");
        }

        void AddOption(string language, Action SetLanguage)
        {
            // Despite their names, x is the row (0 to 2) and y the column, so options fill a
            // column of three before moving right: option 4 (Português) gets x = 1, y = 1, an
            // offset of (100, -130).
            int x = options % 3;
            int y = options / 3;

            Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);

            // Columns sit at -100 and +100 from the centre; rows start 200 above it, 70 apart.
            LabelButton newButton = new LabelButton(language, center + new Vector2(-100 + y * 200, FIRST_OPTION_Y + x * 70), SetLanguage, "label");
            newButton.SetScale(0.9f, 1);
            buttons.Add(newButton);
            options++;
        }

         /// <summary>
         /// -1 means still sliding in; it becomes 0 once the frame has arrived.
         /// </summary>
         int buildingStep = -1;

        public override void Update(float deltaSeconds)
        {
            buildingTimer += deltaSeconds;

            switch (buildingStep)
            {
                case -1:
                    {
                        // Ease-out step of fifteen times the remaining gap per second, clamped so
                        // the frame stops exactly one screen height below its start.
                        float move = (Auxiliar.SCREEN_HEIGHT / 2f - frame.position.Y) * deltaSeconds * 15f;


                        if (move >= toMoveFrame)
                        {
                            move = toMoveFrame;

                            buildingStep = 0;
                            buildingTimer = 0;
                        }

                        toMoveFrame -= move;

                        frame.position.Y += move;

                        // Buttons move by the same step as the frame so they stay inside it.
                        foreach (LabelButton b in buttons)
                            b.MoveY(move);

                        break;
                    }
            }


            // Buttons take input even while sliding.
            MouseState mouseState = Mouse.GetState();
            foreach (LabelButton b in buttons)
                b.Update(mouseState);
        }

        public override void Draw(float deltaSeconds)
        {
            frame.Draw();

            foreach (LabelButton b in buttons)
                b.Draw(deltaSeconds);
        }

        public override void End()
        {
            frame = frame.Clear();

            foreach (LabelButton b in buttons)
                b.Clear();

            buttons.Clear();
            buttons = null;
        }

        public override void BackPressed()
        {
            // Back chooses English.
            SetEnglish();
        }


        void Finish()
        {
        }

        /// <summary>
        /// Each setter passes a two-letter language code to Glossary and then calls Finish.
        /// </summary>
        void SetEnglish()
        {
            Glossary.LoadLanguage("en");
            Finish();
        }

        void SetSpanish()
        {
            Glossary.LoadLanguage("es");
            Finish();
        }

        void SetItalian()
        {
            Glossary.LoadLanguage("it");
            Finish();
        }

        void SetGerman()
        {
            Glossary.LoadLanguage("de");
            Finish();
        }

        void SetPortuguese()
        {
            Glossary.LoadLanguage("pt");
            Finish();
        }

        void SetFrench()
        {
            Glossary.LoadLanguage("fr");
            Finish();
        }

        void SetRussian()
        {
            Glossary.LoadLanguage("ru");
            Finish();
        }

        void SetChinese()
        {
            Glossary.LoadLanguage("zh");
            Finish();
        }

        void SetThai()
        {
            Glossary.LoadLanguage("th");
            Finish();
        }

        void SetViet()
        {
            Glossary.LoadLanguage("vi");
            Finish();
        }
    }
}
