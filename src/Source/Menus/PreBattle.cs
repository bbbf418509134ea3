/*
 * Popup that slides in from above the screen before a level, showing that level's prize and five
 * phoenix buttons; picking a phoenix starts the Battle half a second later. The constructor builds
 * the frame and buttons one screen height above their resting place, Setup chooses the prize art
 * and caption for a level, and Reset puts moved parts back at the start so the instance can be
 * shown again. Update moves every part by the same step, with toMoveFrame holding the distance
 * still to travel and buildingStep -1 meaning a slide is running. BackPressed reuses that slide to
 * move the popup off the bottom and then hide the overlay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;

namespace PhoenixForce.Source.Menus
{
    class PreBattle : PopupScene
    {
        Sprite frame;
        SpriteAnimated prize;
        Sprite prizeMark;
        Text prizeText;

        SpriteSuper lightEffect1, lightEffect2;

        int buildingStep;
        float buildingTimer;

        int level;

        public PreBattle()
        {
            // Negative Y puts the frame centre a full screen height above the centred position it
            // slides to.
            Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);

            frame = new Sprite("WinScreen/frame", center); 

            phoenixes = new List<PhoenixButton>();
            // First row of three at x offsets -130, 0 and 130; the second loop puts ids 4 and 5 at
            // -65 and 65, centring the pair under the first row.
            for (int i = 1; i <= 3; i++)
                phoenixes.Add(new PhoenixButton(i, center + new Vector2(130 * (i - 2), 150), SelectPhoenix, true));

            for (int i = 4; i <= 5; i++)
                phoenixes.Add(new PhoenixButton(i, center + new Vector2(130 * (i - 5) + 65, 290), SelectPhoenix, true));

            // Distance still to travel; a slide covers exactly one screen height.
            toMoveFrame = Auxiliar.SCREEN_HEIGHT;

            buildingStep = -1;
            buildingTimer = 0;

            SoundManager.Load("Buttons/whoosh");

            new Sprite("WinScreen/prizeMark", Vector2.Zero);

            new SpriteSuper("BuyCoins/walletMark", center + new Vector2(0f, 330f), 0.8f);

            new Button("play", center + new Vector2(106, 200));
            new PurchaseButton("", "0", center + new Vector2(-50, 200));

            new SpriteSuper("WinScreen/levelMark", Vector2.Zero, 0.9f);
            new SpriteSuper("PreLevel/lightEffect", Vector2.Zero);
        }

        public void Setup(int level)
        {
            // Battle.thisLevel is static, so it is set here before any Battle is built.
            Battle.thisLevel = level;
            this.level = level;

            Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, -Auxiliar.SCREEN_HEIGHT / 2f);


            bool unlocked;
            int prizeBonus;

            if (!Battle.LEVEL_GENERATOR)
            {
                // A level counts as unlocked once the next level is beyond it; unlocked prizes
                // stop on a later frame and get a caption.
                unlocked = Auxiliar.nextLevel > level;
                prizeBonus = Auxiliar.prizesList[level];
            }
            else //level generator
            {
                // In level-generator mode every level is treated as unlocked and uses prize type
                // 3.
                unlocked = true;
                prizeBonus = 3;
            }

            // Cleared first so a caption from an earlier call does not stay for prize types that
            // have none.
            prizeMark = null;
            prizeText = null;

            // Only 0 to 4 and 10 to 14 are handled; any other value leaves prize as it was.
            switch (prizeBonus)
            {
                case 0:
                    prize = new SpriteAnimated("WinScreen/star", center + new Vector2(0f, -130f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked) prize.GotoAndStop(19);
                    break;
                case 1:
                    prize = new SpriteAnimated("WinScreen/prize1", center + new Vector2(0f, -110f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(18);
                                   
                        // The caption plate sits below the prize: its half height plus 35 pixels
                        // under the prize centre.
                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 35));
                        // Math.Round rounds halves to even: a bonus of 2.5 at gem level 3 gives
                        // 7.5, shown as "+8% speed"; the text width is the plate width minus 25.
                        prizeText = new Text("+" + Math.Round(Auxiliar.gemsBonus[0] * Auxiliar.gemsLevel[0]).ToString() + "% " + Glossary.Get("speed"), prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 25);
                    }
                    break;
                case 2:
                    prize = new SpriteAnimated("WinScreen/prize2", center + new Vector2(0f, -100f), 1, 1);
                    prize.RegisterAnimation(1, 1, 18, 30, false, 0f);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(17);
                        
                        
                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 35));
                        // Like the speed caption but doubled: 1.5 at level 3 gives 9, shown as "+9
                        // damage".
                        prizeText = new Text("+" + Math.Round(Auxiliar.gemsBonus[1] * Auxiliar.gemsLevel[1] * 2f).ToString() + " " + Glossary.Get("damage"), prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    break;
                case 3:
                    prize = new SpriteAnimated("WinScreen/prize3", center + new Vector2(0f, -100f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(16);
                       

                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 35));
                        // Progress caption in the form challengeLevel/1000.
                        prizeText = new Text(Auxiliar.challengeLevel + "/1000", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    break;
                case 4:
                    prize = new SpriteAnimated("WinScreen/prize4", center + new Vector2(0f, -100f), 1, 1);
                    prize.RegisterAnimation(1, 0, 16, 24, false, 0f);
                    prize.GotoAndStop(0);
                    if (unlocked)
                        prize.GotoAndStop(16);
                    break;
                case 10:
                    prize = new SpriteAnimated("PreLevel/phoenix1", center + new Vector2(0f, -100f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(13); 


                        // Phoenix prizes show the phoenix name, with the plate 20 to 25 pixels
                        // below the sprite.
                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 20));
                        prizeText = new Text("Fury", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    break;
                case 11:
                    prize = new SpriteAnimated("PreLevel/phoenix2", center + new Vector2(0f, -100f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(13);
                       
                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 25));
                        prizeText = new Text("Cryo", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    break;
                case 12:
                    prize = new SpriteAnimated("PreLevel/phoenix3", center + new Vector2(0f, -100f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(13);

                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 25));
                        prizeText = new Text("Tupã", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    break;
                case 13:
                    prize = new SpriteAnimated("PreLevel/phoenix4", center + new Vector2(0f, -100f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(13);
                        
                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 25));
                        prizeText = new Text("Gaia", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    
                    break;
                case 14:
                    prize = new SpriteAnimated("PreLevel/phoenix5", center + new Vector2(0f, -100f), 1, 1);
                    prize.GotoAndStop(0);
                    if (unlocked)
                    {
                        prize.GotoAndStop(13);

                        prizeMark = new Sprite("WinScreen/prizeMark", prize.position + new Vector2(0f, prize.halfHeight + 25));
                        prizeText = new Text("Gast", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth * 2 - 20);
                    }
                    break;
            }

            lightEffect1 = new SpriteSuper("PreLevel/lightEffect", center + new Vector2(0f, -100f));
            // Second copy at the same spot with a different fourth argument; Draw spins the two in
            // opposite directions.
            lightEffect2 = new SpriteSuper("PreLevel/lightEffect", lightEffect1.position, 1, 0.3925f);

            if (prizeBonus < 4)
                prize.SetScale(1f);
            else
                prize.SetScale(1f);
        }

        public void Reset()
        {
            // Only parts that finished sliding in are moved back; during a slide, positions are
            // left as they are.
            if (buildingStep != -1)
            {
                buildingStep = -1;
                buildingTimer = 0;

                // Offset from the current frame centre back to the start: on a 720 high screen
                // with the frame at 360, invMove is -360 - 360 = -720.
                float invMove = (-Auxiliar.SCREEN_HEIGHT / 2f) - frame.position.Y;
                frame.position.Y += invMove;
                prize.position.Y += invMove;
                
                foreach (PhoenixButton p in phoenixes)
                    p.MoveY(invMove);

                if (prizeMark != null)
                {
                    prizeMark.position.Y += invMove;
                    prizeText.position.Y += invMove;
                }

                toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            }

            // Clearing the closing flags makes the next slide go in rather than out.
            fadeOff = false;
            pleaseClose = false;
        }

        public override void Begin(SceneManager sceneManager)
        {
            base.Begin(sceneManager);
            this.sceneManager = sceneManager;

            SoundManager.Play("Buttons/whoosh");
        }

        bool pleaseClose;
        float toMoveFrame;
        public override void Update(float deltaSeconds)
        {
            base.Update(deltaSeconds);
            buildingTimer += deltaSeconds;

            if (buildingStep == -1)
            {
                float move;

                // Closing moves at a fixed six screen heights per second, so the exit takes about
                // a sixth of a second; opening moves fifteen times the remaining gap per second,
                // an ease-out: at 60 fps with the frame at -360 on a 720 high screen the first
                // step is 720 × 15 / 60 = 180.
                if (pleaseClose)
                    move = Auxiliar.SCREEN_HEIGHT * deltaSeconds * 6f;
                else
                    move = (Auxiliar.SCREEN_HEIGHT / 2f - frame.position.Y) * deltaSeconds * 15f;

                // Clamping to the remaining distance stops the parts on target; arriving ends the
                // slide, and when closing it hides the overlay.
                if (move >= toMoveFrame)
                {
                    move = toMoveFrame;

                    buildingStep = 0;
                    buildingTimer = 0;

                    if (pleaseClose)
                        sceneManager.HideOverlayScene();
                }

                toMoveFrame -= move;

                frame.position.Y += move;
                lightEffect2.position.Y += move;
                lightEffect1.position.Y += move;
                prize.position.Y += move;

                // Every part moves by the same amount so the layout stays together.
                foreach (PhoenixButton p in phoenixes)
                    p.MoveY(move);

                if (prizeMark != null)
                {
                    prizeMark.position.Y += move;
                    prizeText.position.Y += move;
                }
            }

            // Once a phoenix is chosen the buttons stop taking input, so a second click cannot
            // schedule another Play; mouseState comes from the base PopupScene.
            if (phoenixSelected == false)
                foreach (PhoenixButton p in phoenixes)
                    p.Update(mouseState);
        }

        List<PhoenixButton> phoenixes;
        bool phoenixSelected;

        private int SelectPhoenix(int id)
        {
            // Stores the choice globally, fades the menu music and starts the battle 0.5 seconds
            // later through TimerActionManager.
            Auxiliar.selectedPhoenix = id;
            MenuMusicManager.GetInstance().FadeOut();

            TimerActionManager.NewAction(new TimerAction(0.5f, Play));

            phoenixSelected = true;
            return 1;
        }

        public override void Draw(float deltaSeconds)
        {
            // Rotation advances in Draw at 0.15 per second, in opposite directions for the two
            // effects.
            lightEffect1.rotation += deltaSeconds * 0.15f;
            lightEffect2.rotation -= deltaSeconds * 0.15f;

            base.Draw(deltaSeconds);

            // Drawn back to front: frame, light effects, caption, phoenix buttons, then the prize
            // on top.
            frame.Draw();

            lightEffect2.Draw();
            lightEffect1.Draw();

            if (prizeMark != null)
            {
                prizeMark.Draw();
                prizeText.Draw();
            }

            foreach (PhoenixButton p in phoenixes)
                p.Draw(deltaSeconds);

            prize.Draw(deltaSeconds);
        }

        public override void End()
        {
            // Each part is replaced by what Clear returns; the null checks let End run even when a
            // part was never created.
            if (frame != null)
                frame = frame.Clear();

            if (prize != null)
                prize = prize.Clear();

            if (prizeMark != null)
                prizeMark = prizeMark.Clear();

            prizeText = null;
        }

        public override void BackPressed()
        {
            base.BackPressed();

            // Reuses the slide with one screen height to travel, so the popup moves from the
            // centre to below the screen before Update hides it.
            pleaseClose = true;
            buildingStep = -1;
            buildingTimer = 0;
            toMoveFrame = Auxiliar.SCREEN_HEIGHT;

            SoundManager.Play("Buttons/whoosh");
            fadeOff = true;
        }

        void Play()
        {
            // Uses the level stored by Setup.
            sceneManager.LoadScene(new Battle(level));
        }
    }
}
