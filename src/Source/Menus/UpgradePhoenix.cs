/*
 * Shows a popup that slides down from above with the selected phoenix's portrait, level, damage
 * and cooldown, each stat paired with the change the next level brings. The purchase button spends
 * souls through DoLevelUp and refreshes every figure in place, and the play button starts a
 * battle. Update polls both buttons, keeps the wallet label current and, by buildingStep, eases
 * the panel in or slides it out at fixed speed. The slide out hides the overlay, and End saves
 * progress and frees the sprites.
 */
namespace PhoenixForce.Source.Menus
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input;
    using PhoenixForce.Source.Basics;
    using PhoenixForce.Source.Basics.Sprites;
    using PhoenixForce.Source.GameScene;
    using System;
    using System.Collections.Generic;

    internal class UpgradePhoenix : PopupScene
    {
        private Sprite frame;
        private List<SpriteSuper> marks;
        /// <summary>
        /// Order matters: index 0 is the level, 1 damage, 2 cooldown, and the last entry is the
        /// souls wallet; DoLevelUp and Update address entries by these positions.
        /// </summary>
        private List<Text> labels;
        /// <summary>
        /// Index 0 holds the current damage and index 1 the current cooldown; upgradeDelta uses the
        /// same order for the next-level change.
        /// </summary>
        private List<Text> currentState;
        private List<Text> upgradeDelta;
        /// <summary>
        /// Vertical distance left in the current slide; set to one screen height before each slide.
        /// </summary>
        private float toMoveFrame;
        /// <summary>
        /// Base cost step used by GetPrice.
        /// </summary>
        private const int pricePerLevel = 5;
        private SpriteAnimated phoenixPortrait;
        private PurchaseButton levelUp;
        private Button play;
        private bool submitChanges;

        public override void Begin(SceneManager sceneManager)
        {
            base.Begin(sceneManager);

            PhoenixLevelManager.UpdateGlobalLevel();

            this.sceneManager = sceneManager;
            SoundManager.Load("WinScreen/win");
            // Centred horizontally and half a screen above the top, so the panel starts hidden;
            // everything below is offset from this point so the slide keeps the layout.
            Vector2 position = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);
            this.frame = new Sprite("WinScreen/frame", position);
            this.labels = new List<Text>();
            this.currentState = new List<Text>();
            this.upgradeDelta = new List<Text>();
            this.marks = new List<SpriteSuper>();
            this.toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            this.marks.Add(new SpriteSuper("WinScreen/levelMark", position + new Vector2(0f, -50f), 0.9f, 0f));
            // phoenixLevel is indexed by selectedPhoenix - 1, so selectedPhoenix counts from 1.
            this.labels.Add(new Text(Glossary.Get("level") + " " + PhoenixLevelManager.phoenixLevel[Auxiliar.selectedPhoenix - 1], this.marks[0].position + new Vector2(0f, 0f), Text.Fonts.font32, Text.RightYellow, TextOrientation.center, 200f));

            this.phoenixPortrait = new SpriteAnimated("Buttons/phoenixButtons", position + new Vector2(0, -160), 1, 1);
            // The portrait's frame is picked from the phoenix number and then held still.
            this.phoenixPortrait.GotoAndStop((Auxiliar.selectedPhoenix * 3) + 2);

            this.marks.Add(new SpriteSuper("WinScreen/levelMark", position + new Vector2(0f, 20f), 0.9f, 0f));
            this.labels.Add(new Text(Glossary.Get("damage"), position + new Vector2(-120f, 20f), Text.Fonts.font32, Text.RightYellow, TextOrientation.left, 150f));
            // Damage is shown scaled by 200 and rounded; a raw 0.5 shows as 100, and if the next
            // level gives 0.55 the delta reads +10.
            int damage = (int)Math.Round(PhoenixLevelManager.GetDamage(Auxiliar.selectedPhoenix, false) * 200f);
            int upgradedDamage = (int)Math.Round(PhoenixLevelManager.GetDamage(Auxiliar.selectedPhoenix, true) * 200f);
            this.currentState.Add(new Text(damage.ToString(), position + new Vector2(80f, 20f), Text.Fonts.smallNumbers32, Color.White, TextOrientation.right, 480f));
            this.upgradeDelta.Add(new Text("+" + (upgradedDamage - damage).ToString(), position + new Vector2(90f, 20f), Text.Fonts.smallNumbers32, Text.RightYellow, TextOrientation.left, 480f));
            this.marks.Add(new SpriteSuper("WinScreen/levelMark", position + new Vector2(0f, 90f), 0.9f, 0f));
            this.labels.Add(new Text(Glossary.Get("cooldown"), position + new Vector2(-120f, 90f), Text.Fonts.font32, Text.RightYellow, TextOrientation.left, 150f));
            // Cooldown is shown times 10 and rounded to a whole number, then stored as a float, so
            // it prints without decimals.
            float cooldown = (int)Math.Round(PhoenixLevelManager.GetCooldown(Auxiliar.selectedPhoenix, false) * 10f);
            float upgradedCooldown = (int)Math.Round(PhoenixLevelManager.GetCooldown(Auxiliar.selectedPhoenix, true) * 10f);
            this.currentState.Add(new Text(cooldown.ToString(), position + new Vector2(80f, 90f), Text.Fonts.smallNumbers32, Color.White, TextOrientation.right, 480f));
            // No "+" is added here, so the displayed sign is whatever the subtraction gives.
            this.upgradeDelta.Add(new Text((upgradedCooldown - cooldown).ToString(), position + new Vector2(90f, 90f), Text.Fonts.smallNumbers32, Text.RightYellow, TextOrientation.left, 480f));
            

            // The button names the level it buys, one above the current level, with its price.
            this.levelUp = new PurchaseButton(
                Glossary.Get("level") + " " + (PhoenixLevelManager.phoenixLevel[Auxiliar.selectedPhoenix - 1] + 1), 
                this.GetPrice().ToString(), position + new Vector2(-50f, 220f), this.DoLevelUp, "purchaseButton", 1f);
            this.play = new Button("play", position + new Vector2(106, 220f), this.Continue, 1f);

            this.marks.Add(new SpriteSuper("BuyCoins/walletMark", position + new Vector2(0f, 330f), 1f, 0f));
            // The wallet label is added last so labels[Count - 1] always finds it.
            this.labels.Add(new Text(Auxiliar.souls.ToString(), this.marks[this.marks.Count - 1].position + new Vector2(0f, -3f), Text.Fonts.font24, Color.White, TextOrientation.left, 480f));

            SoundManager.Load("Buttons/whoosh");
            SoundManager.Play("Buttons/whoosh", 1.0f, 0.0f);
        }

        private int GetPrice()
        {
            // Simplifies to 5 × level - 1: level 1 costs 4, level 3 costs 14.
            return (pricePerLevel * (1 + (PhoenixLevelManager.phoenixLevel[Auxiliar.selectedPhoenix - 1] - 1)) - 1);
        }

        private void DoLevelUp()
        {
            // With too few souls nothing happens, with no message or sound.
            if (Auxiliar.souls >= GetPrice())
            {
                // The charge must come before LevelUpPhoenix, since GetPrice reads the current
                // level; swapping them would charge the next level's price.
                SaveLoadManager.AddCash(-this.GetPrice(), false);
                PhoenixLevelManager.LevelUpPhoenix(Auxiliar.selectedPhoenix);
                SoundManager.Play("WinScreen/win", 1.0f, 0.0f);

                // Every figure is rebuilt from PhoenixLevelManager after the level change rather
                // than adjusted by hand, so all figures follow its formulas.
                labels[0].SetText(Glossary.Get("level") + " " + PhoenixLevelManager.phoenixLevel[Auxiliar.selectedPhoenix - 1]);
                labels[labels.Count - 1].SetText(Auxiliar.souls.ToString());

                int current = (int)Math.Round(PhoenixLevelManager.GetDamage(Auxiliar.selectedPhoenix, false) * 200f);
                int upgraded = (int)Math.Round(PhoenixLevelManager.GetDamage(Auxiliar.selectedPhoenix, true) * 200f);
                currentState[0].SetText(current.ToString());
                upgradeDelta[0].SetText("+" + (upgraded - current).ToString());

                current = (int)Math.Round(PhoenixLevelManager.GetCooldown(Auxiliar.selectedPhoenix, false) * 10f);
                upgraded = (int)Math.Round(PhoenixLevelManager.GetCooldown(Auxiliar.selectedPhoenix, true) * 10f);
                currentState[1].SetText(current.ToString());
                upgradeDelta[1].SetText((upgraded - current).ToString());

                // Refreshes the button for the following level and its new price.
                levelUp.UpdateText(Glossary.Get("level") + " " + (PhoenixLevelManager.phoenixLevel[Auxiliar.selectedPhoenix - 1] + 1).ToString(), GetPrice().ToString());

                submitChanges = true;
            }
        }

        public override void Update(float deltaSeconds)
        {
            base.Update(deltaSeconds);
            this.levelUp.Update(this.mouseState);
            play.Update(this.mouseState);
            // Rewritten every frame so the wallet shows any change to Auxiliar.souls, including
            // the deduction in DoLevelUp.
            this.labels[this.labels.Count - 1].SetText(Auxiliar.souls.ToString());
            switch (this.buildingStep)
            {
                case -1:
                    {
                        // The step is proportional to the distance left, so the panel eases in;
                        // with SCREEN_HEIGHT 720, the frame at -360 and a 1/60 s frame, the first
                        // step is 720 × (1/60) × 20 = 240.
                        float delta = (Auxiliar.SCREEN_HEIGHT / 2f - this.frame.position.Y) * deltaSeconds * 20f;
                        // Clamping to the remaining distance stops the panel exactly in place and
                        // marks it as resting.
                        if (delta >= this.toMoveFrame)
                        {
                            delta = this.toMoveFrame;
                            this.buildingStep = 0;
                        }
                        this.toMoveFrame -= delta;
                        this.frame.position.Y += delta;
                        this.phoenixPortrait.position.Y += delta;
                        foreach (SpriteSuper sprite in this.marks)
                        {
                            sprite.position.Y += delta;
                        }
                        foreach (Text text in this.labels)
                        {
                            text.position.Y += delta;
                        }
                        foreach (Text text in this.currentState)
                        {
                            text.position.Y += delta;
                        }
                        foreach (Text text in this.upgradeDelta)
                        {
                            text.position.Y += delta;
                        }
                        this.levelUp.MoveY(delta);
                        play.MoveY(delta);
                        break;
                    }
                case 1:
                    {
                        // Fixed speed of seven screen heights per second; at 720 px and 1/60 s
                        // that is 84 px a frame.
                        float delta = Auxiliar.SCREEN_HEIGHT * deltaSeconds * 7f;
                        if (delta >= this.toMoveFrame)
                        {
                            delta = this.toMoveFrame;
                            this.buildingStep = -1;
                            // Hiding the overlay here does not save; saving is left to End.
                            this.sceneManager.HideOverlayScene();
                        }
                        this.toMoveFrame -= delta;
                        this.frame.position.Y -= delta;
                        this.phoenixPortrait.position.Y -= delta;
                        foreach (SpriteSuper sprite in this.marks)
                        {
                            sprite.position.Y -= delta;
                        }
                        foreach (Text text in this.labels)
                        {
                            text.position.Y -= delta;
                        }
                        foreach (Text text in this.currentState)
                        {
                            text.position.Y -= delta;
                        }
                        foreach (Text text in this.upgradeDelta)
                        {
                            text.position.Y -= delta;
                        }
                        this.levelUp.MoveY(-delta);
                        this.play.MoveY(-delta);
                        break;
                    }
                // Step 0 is the resting state, with no movement.
                default:
                    return;
            }
        }

        /// <summary>
        /// Starts at -1 so the first Update begins the slide in; -1 slides in, 0 rests, 1 slides
        /// out.
        /// </summary>
        private int buildingStep = -1;

        public override void Draw(float deltaSeconds)
        {
            base.Draw(deltaSeconds);
            this.frame.Draw();
            foreach (SpriteSuper sprite in this.marks)
            {
                sprite.Draw();
            }
            foreach (Text text in this.labels)
            {
                text.Draw();
            }
            foreach (Text text in this.currentState)
            {
                text.Draw();
            }
            foreach (Text text in this.upgradeDelta)
            {
                text.Draw();
            }
            this.levelUp.Draw(deltaSeconds);
            play.Draw(deltaSeconds);
            // Drawn last so the portrait sits above the frame and marks.
            this.phoenixPortrait.StaticDraw();
        }

        public override void End()
        {
            // Progress, including any level bought here, is saved as the popup ends.
            SaveLoadManager.Save();
            MenuMusicManager.GetInstance().Clear();
            this.frame = this.frame.Clear();
            foreach (SpriteSuper sprite in this.marks)
            {
                sprite.Clear();
            }
            this.marks.Clear();
            this.marks = null;
        }

        public override void BackPressed()
        {
            base.BackPressed();
            // Resets the distance counter so case 1 slides the full screen height out.
            this.toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            this.buildingStep = 1;
            SoundManager.Play("Buttons/whoosh", 1f, 0f);
        }

        private void Continue()
        {
            // Starts the battle at Battle.thisLevel, then fades the menu music.
            this.sceneManager.LoadScene(new Battle(Battle.thisLevel));
            MenuMusicManager.GetInstance().FadeOut();
        }
    }
}
