/*
 * Shows the victory panel after a level or challenge is won and applies its rewards. The
 * constructor does all the bookkeeping at once: it multiplies souls by five and adds them as cash,
 * records a best time or advances the challenge level, grants a first-time prize, saves, and
 * builds every sprite a full screen height above its resting place. Update slides that layout down
 * to the screen centre, then starts the prize animation and the win sound. When the animation
 * ends, ShowPrizeDescription lets Draw reveal the reward marks. Continue and Reset go through the
 * sceneManager stored in Begin.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace PhoenixForce.Source.Menus{
 public class WinScreen : Scene{
    
        Sprite frame;
        SpriteAnimated prize;
        Sprite soulsMark;
        Text soulsText;
        SpriteSuper lightEffect1, lightEffect2;
        Button continueButton, replayButton;
        int buildingStep, level;
        float buildingTimer, toMoveFrame;
        Sprite prizeMark;
        Text prizeText;
        bool prizeDisplay;
        SoundEffectInstance winSFX;
        /// <summary>
        /// Builds throwaway copies of the title text, prize mark, play and replay buttons and clock
        /// mark, and loads the win sound. Nothing is kept, and no instance is needed.
        /// </summary>
        public static void EarlySetup(int level){
            new Text(Glossary.Get("level")+" "+level.ToString()+" "+Glossary.Get("complete"), Vector2.Zero, Text.Fonts.font32, Text.RightYellow, TextOrientation.center, 480f);
            new Sprite("WinScreen/prizeMark", Vector2.Zero);
            SoundManager.Load("WinScreen/win");
            new Button("play", new Vector2(0, 250), null, 1);
            new Button("replay", new Vector2(0, 250), null, 1);
            new Sprite("WinScreen/clockMark", new Vector2(0, 48));
        }
        /// <summary>
        /// Places the wallet mark 35 below prizeMark when there is one, otherwise 70 below the
        /// prize itself, and right-aligns the count 40 pixels into it.
        /// </summary>
        private void AddSoulsMark(int nSouls){
            string sNSouls = "+"+nSouls.ToString();
            if(prizeMark!=null)
                soulsMark = new Sprite("BuyCoins/walletMark", prizeMark.position+new Vector2(0, prizeMark.halfHeight+35));
            else
                soulsMark = new Sprite("BuyCoins/walletMark", prize.position+new Vector2(0, prize.halfHeight+70));
            soulsText = new Text(sNSouls, soulsMark.position+new Vector2(40, -4), Text.Fonts.smallNumbers32, Color.White, TextOrientation.right, soulsMark.halfWidth*2-40);
        }
        /// <summary>
        /// Callback that restarts the level; Reset hands it to the scene manager.
        /// </summary>
        private Action ResetLevel;
        public WinScreen(int level, float time, int nSouls, Action Replay){
            ResetLevel = Replay;
            Game1.instance.IsMouseVisible = true;

            this.level = level;
            // Centred horizontally, but a full screen height above its final centre; toMoveFrame
            // holds that distance for the slide in Update.
            Vector2 pos = new Vector2(Auxiliar.SCREEN_WIDTH/2f,-Auxiliar.SCREEN_HEIGHT/2f);
            frame = new Sprite("WinScreen/frame",pos);
            int prizeType;
            // Read before any state changes below, so it reflects whether the level had been
            // beaten before this win.
            bool alreadyCompleted = Auxiliar.nextLevel>level;
            // The credited and displayed amount is five times the souls passed in; 12 souls shows
            // +60.
            nSouls *= 5;
            // Level numbers above 1000 are challenge levels. They advance and save
            // Auxiliar.challengeLevel, always give the souls prize and keep no best time.
            if(level>1000){//Minigame Level
                Auxiliar.challengeLevel++;
                SaveLoadManager.SaveChallengeLevel();
                prizeType = 3;
            }else{//Normal Level                
                prizeType = Auxiliar.prizesList[level];
                // bestTimes is indexed from zero, unlike prizesList. A stored 0 counts as no time
                // yet, so the first win always records; later wins record only if faster.
                if(time<Auxiliar.bestTimes[level-1] || Auxiliar.bestTimes[level-1]==0){
                    Auxiliar.bestTimes[level-1] = time;
                }
            }
            SaveLoadManager.AddCash(nSouls, true);
            string sNSouls;
            // Later code uses prize without a null check, so prizeType has to match one of these
            // cases. A branch starts at frame 0 so the prize animation plays in full, or on a
            // replay jumps straight to its final frame.
            switch(prizeType){
                case 0://3 Stars
                    prize = new SpriteAnimated("WinScreen/star",pos+new Vector2(0,-80),1,1);
                    prize.RegisterAnimation(1,1,19,30,false);
                    if(alreadyCompleted)
                        prize.GotoAndStop(19);
                    else
                        prize.GotoAndStop(0);
                break;
                case 1://Speed prize
                    prize = new SpriteAnimated("WinScreen/prize1",pos+new Vector2(0,-60),1,1);
                    prize.RegisterAnimation(1,1,18,30,false);
                    if(alreadyCompleted)
                        prize.GotoAndStop(18);
                    else{
                        prize.GotoAndStop(0);
                        // gemsLevel rises only on the first win of this level, so replays do not
                        // stack the bonus.
                        Auxiliar.gemsLevel[0]++;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+35));
                    // The shown bonus is gemsBonus times gemsLevel, rounded; with 2 and 3 it reads
                    // +6%. The damage text below doubles the product.
                    prizeText = new Text("+"+Math.Round(Auxiliar.gemsBonus[0]*Auxiliar.gemsLevel[0])+"% "+Glossary.Get("speed"), prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-25);
                break;
                case 2://Damage Prize
                    prize = new SpriteAnimated("WinScreen/prize2",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,1,17,30,false);
                    if(alreadyCompleted)
                        prize.GotoAndStop(17);
                    else{
                        prize.GotoAndStop(0);
                        Auxiliar.gemsLevel[1]++;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+35));
                    prizeText = new Text("+"+Math.Round(Auxiliar.gemsBonus[1]*Auxiliar.gemsLevel[1]*2)+" "+Glossary.Get("damage"), prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-20);
                break;
                case 3://Souls Prize
                    prize = new SpriteAnimated("WinScreen/prize3",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,1,16,30,false);
                    // The souls prize always replays its full animation, even on an already
                    // completed level.
                    prize.GotoAndStop(0);
                    sNSouls = "+"+nSouls.ToString();
                    soulsMark = new Sprite("BuyCoins/walletMark", prize.position+new Vector2(0, prize.halfHeight+35));
                    soulsText = new Text(sNSouls, soulsMark.position+new Vector2(40, -4), Text.Fonts.smallNumbers32, Color.White, TextOrientation.right, soulsMark.halfWidth*2-40);
                break;
                case 4://Gem Prize
                    prize = new SpriteAnimated("WinScreen/prize4",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,0,16,30,false);
                    if(alreadyCompleted)
                        prize.GotoAndStop(16);
                    else
                        prize.GotoAndStop(0);
                break;
                case 10://Phoenix1 Prize
                    prize = new SpriteAnimated("PreLevel/phoenix1",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    // Phoenix prizes check phoenixUnlocked instead of alreadyCompleted. The unlock
                    // and the full animation happen only the first time that phoenix is won, and
                    // the index matches the phoenix number.
                    if(Auxiliar.phoenixUnlocked[1]>0)
                        prize.GotoAndStop(13);
                    else{
                        prize.GotoAndStop(0);
                        Auxiliar.phoenixUnlocked[1]=1;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+25));
                    prizeText = new Text("Fury", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-20);
                break;
                case 11://Phoenix2 Prize
                    prize = new SpriteAnimated("PreLevel/phoenix2",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    if(Auxiliar.phoenixUnlocked[2]>0)
                        prize.GotoAndStop(13);
                    else{
                        prize.GotoAndStop(0);
                        Auxiliar.phoenixUnlocked[2]=1;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+25));
                    prizeText = new Text("Cryo", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-20);
                break;
                case 12://Phoenix3 Prize
                    prize = new SpriteAnimated("PreLevel/phoenix3",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    if(Auxiliar.phoenixUnlocked[3]>0)
                        prize.GotoAndStop(13);
                    else{
                        prize.GotoAndStop(0);
                        Auxiliar.phoenixUnlocked[3]=1;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+25));
                    prizeText = new Text("Tupã", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-20);
                break;
                case 13://Phoenix4 Prize
                    prize = new SpriteAnimated("PreLevel/phoenix4",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    if(Auxiliar.phoenixUnlocked[4]>0)
                        prize.GotoAndStop(13);
                    else{
                        prize.GotoAndStop(0);
                        Auxiliar.phoenixUnlocked[4]=1;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+25));
                    prizeText = new Text("Gaia", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-20);
                break;
                case 14://Phoenix5 Prize
                    prize = new SpriteAnimated("PreLevel/phoenix5",pos+new Vector2(0,-50),1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    if(Auxiliar.phoenixUnlocked[5]>0)
                        prize.GotoAndStop(13);
                    else{
                        prize.GotoAndStop(0);
                        Auxiliar.phoenixUnlocked[5]=1;
                    }
                    prizeMark = new Sprite("WinScreen/prizeMark", prize.position+new Vector2(0, prize.halfHeight+25));
                    prizeText = new Text("Gast", prizeMark.position, Text.Fonts.font24, Text.RightYellow, TextOrientation.center, prizeMark.halfWidth*2-20);
                break;
            }
            // Runs after the switch for every prize type, so the wallet mark lands below prizeMark
            // whenever one was created.
            AddSoulsMark(nSouls);
            lightEffect1 = new SpriteSuper("PreLevel/lightEffect", pos+new Vector2(0,-50), 1, 0);
            // The two light layers start at different rotations and turn in opposite directions in
            // Draw.
            lightEffect2 = new SpriteSuper("PreLevel/lightEffect", lightEffect1.position, 1, 0.3925f);
            // A replay button appears only for an already completed level, which is why later code
            // null-checks replayButton.
            if(alreadyCompleted){
                continueButton = new Button("play",pos+new Vector2(70,285),new Action(Continue),1);
                replayButton = new Button("replay",pos+new Vector2(-70,285),new Action(Reset),1);
            }else{
                continueButton = new Button("play",pos+new Vector2(0,285),new Action(Continue),1);
            }


            // buildingStep -1 is the slide-in. Save runs only after every state change made above.
            toMoveFrame = Auxiliar.SCREEN_HEIGHT;
            buildingStep = -1;
            buildingTimer = 0;
            SaveLoadManager.Save();
            SoundManager.Load("WinScreen/win");
            // The win sound is kept as an instance so Update can set its volume and End can stop
            // it.
            winSFX = SoundManager.GetInstance("WinScreen/win");
        }
        private void Reset(){
            // FakeTransition receives the replay callback instead of a new scene.
            sceneManager.FakeTransition(ResetLevel);
        }
        public override void Begin(SceneManager sceneManager){
            this.sceneManager = sceneManager;
            SoundManager.Load("Buttons/whoosh");
            SoundManager.Play("Buttons/whoosh",1,0);
        }

        public override void Update(float deltaSeconds){
            MouseState mouse = Mouse.GetState();

            // Buttons take input on every frame, even while the panel is still sliding.
            continueButton.Update(mouse);
            if(replayButton!=null){
                replayButton.Update(mouse);
            }
           
            buildingTimer += deltaSeconds;
            switch(buildingStep){
                case -1://Go down frame
                    // Each second the panel moves 20 times the remaining distance to the screen
                    // centre, so the slide slows as it arrives. Example: at 1/60 s with the frame
                    // 480 above centre, delta is 160. Once delta+1 reaches the remaining
                    // toMoveFrame, delta snaps to it and the prize starts.
                    float delta = (Auxiliar.SCREEN_HEIGHT/2f-frame.position.Y)*deltaSeconds*20;
                    if(delta+1>=toMoveFrame){
                        delta = toMoveFrame;
                        buildingStep=0;
                        buildingTimer = 0;
                        CheckPrize();
                        // settings[0] sets the volume at one third per step, so 3 gives 1.0; 0
                        // skips the sound.
                        if(SettingsScreen.settings[0]>0){
                            winSFX.Volume = SettingsScreen.settings[0]/3f;
                            winSFX.Play();
                        }
                    }
                    toMoveFrame-=delta;
                    // Every piece gets the same delta, so the layout built in the constructor
                    // stays intact.
                    frame.position.Y+=delta;
                    prize.position.Y+=delta;
                    lightEffect1.position.Y+=delta;
                    lightEffect2.position.Y+=delta;
                    
                    continueButton.MoveY(delta);
                    if(replayButton!=null){
                        replayButton.MoveY(delta);
                    }
                    if(prizeMark!=null){
                        prizeMark.position.Y+=delta;
                        prizeText.position.Y+=delta;
                    }
                    if(soulsMark!=null && soulsText!=null){
                        soulsMark.position.Y+=delta;
                        soulsText.position.Y+=delta;
                    }
                break;
                // Steps 0 and 1 pass through in two frames to step 4, which has no case; after
                // that, Update only feeds the buttons.
                case 0://Checando prêmio
                    buildingTimer = 0;
                    buildingStep = 1;
                   
                break;
                case 1:
                    buildingTimer = 0;//Mostrar recompensas
                    buildingStep = 4;
                break;
            }
        }
        private void CheckPrize(){
            // Passes ShowPrizeDescription as the callback of animation 1.
            prize.Play(1,true,new Action(ShowPrizeDescription));
        }
        private void ShowPrizeDescription(){
            prizeDisplay = true;
        }
        public override void Draw(float deltaSeconds){
            frame.Draw();
            // Light rotation advances here instead of in Update, at 0.15 radians per second.
            lightEffect1.rotation+=deltaSeconds*0.15f;
            lightEffect2.rotation-=deltaSeconds*0.15f;
            if(replayButton!=null){
                replayButton.Draw(deltaSeconds);
            }
            continueButton.Draw(deltaSeconds);
            lightEffect1.Draw();
            // The reward marks appear only after the prize animation's callback has set
            // prizeDisplay.
            if(prizeDisplay){
                if(soulsMark!=null && soulsText!=null){
                    soulsMark.Draw();soulsText.Draw();
                }
                if(prizeMark!=null){
                    prizeMark.Draw();prizeText.Draw();
                }
            }
            lightEffect2.Draw();
            // Drawn last so the prize sits above both light layers.
            prize.Draw(deltaSeconds);
        }
        public override void End(){
            // Runs only while frame is set; it stops the win sound and clears the sprites.
            if(frame!=null){
                winSFX.Stop();
                frame = frame.Clear();
                prize = prize.Clear();
                soulsMark = null;
                soulsText = null;
                if(prizeMark!=null){
                    prizeMark = prizeMark.Clear();
                    prizeText = null;
                }
            }
        }

        public override void BackPressed(){
            // Back acts like the play button and returns to the world map.
            Continue();
        }
        private void Continue(){
            sceneManager.LoadScene(new WorldMap());
        }
     
    }
}
