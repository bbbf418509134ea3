/*
 * Represents one level on the world map: a clickable button with its number, a prize sprite above
 * it, or a lock icon when the level is not open yet. The constructor picks the prize art from
 * Auxiliar.prizesList and sets the unlocked and completed state from Auxiliar.nextLevel. It then
 * calls Move and SetScale to lay the pieces out. Move, PinchMove and Draw work out the label and
 * prize positions from the button sprite's position, so the button is the single anchor. Touch
 * turns a press and release into a call of loadPreBattle with this level number, and Clear tears
 * everything down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;

namespace PhoenixForce.Source.Menus{
    class LevelButton{
        SpriteAnimated prize;
     
        Text label;
        /// <summary>
        /// Offsets subtracted from the button position to place the label and the prize. The label
        /// offset is also scaled by the button's scaleAnimation; the prize offset is scaled only by
        /// scale.
        /// </summary>
        Vector2 labelRelativePos, prizeRelativePos;
        /// <summary>
        /// True when Auxiliar.nextLevel is at least this level, or after UnlockLevel. While it is
        /// false, Touch ignores input and Draw shows lockedIcon instead of the button.
        /// </summary>
        bool unlocked;
        int level;
        /// <summary>
        /// Callback that receives this level number when the button is activated; its return value
        /// is discarded.
        /// </summary>
        Func<int, int> loadPreBattle;
        Button levelButton;
        SpriteSuper lockedIcon;

        float scale = 1;
        public LevelButton(int level, Vector2 position, Func<int, int> LoadPreBattle){
            loadPreBattle = LoadPreBattle;
            labelRelativePos = new Vector2(0, 4);
            prizeRelativePos = Vector2.Zero;
            this.level = level;
            // Values that match no case fall to default, which shares the star branch. In each
            // branch, animation 1 plays toward the frame that animation 0 is registered on.
            // prizeRelativePos lifts the prize above the button by a height that differs per art.
            switch(Auxiliar.prizesList[level]){
                default:
                case 0://Star
                    prize = new SpriteAnimated("WinScreen/star",position,1,1);
                    prize.RegisterAnimation(1,0,19,30,false);
                    prize.RegisterAnimation(0,19,19,30,false);
                    prizeRelativePos = new Vector2(0,74);
                break;
                case 1: //Speed
                     prize = new SpriteAnimated("WinScreen/prize1",position,1,1);
                    prize.RegisterAnimation(1,1,18,30,false);
                    prize.RegisterAnimation(0,18,18,30,false);
                    prizeRelativePos = new Vector2(0,65);
                break;
                case 2: //Dmg
                     prize = new SpriteAnimated("WinScreen/prize2",position,1,1);
                    prize.RegisterAnimation(1,1,17,30,false);
                    prize.RegisterAnimation(0,17,17,30,false);
                    prizeRelativePos = new Vector2(0,65);
                break;
                case 3://Gems
                     prize = new SpriteAnimated("WinScreen/prize3",position,1,1);
                    prize.RegisterAnimation(1,1,16,30,false);
                    prize.RegisterAnimation(0,16,16,30,false);
                    prizeRelativePos = new Vector2(0,65);
                break;
                case 4://Phoenix Mode
                     prize = new SpriteAnimated("WinScreen/prize4",position,1,1);
                    prize.RegisterAnimation(1,0,16,30,false);
                    prize.RegisterAnimation(0,16,16,30,false);
                    prizeRelativePos = new Vector2(0,75);
                break;
                case 10://Phoe1
                     prize = new SpriteAnimated("PreLevel/phoenix1",position,1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    prize.RegisterAnimation(0,13,13,30,false);
                    prizeRelativePos = new Vector2(0,70);
                break;
                case 11://Phoe2
                     prize = new SpriteAnimated("PreLevel/phoenix2",position,1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    prize.RegisterAnimation(0,13,13,30,false);
                    prizeRelativePos = new Vector2(0,70);
                break;
                case 12://Phoe3
                     prize = new SpriteAnimated("PreLevel/phoenix3",position,1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    prize.RegisterAnimation(0,13,13,30,false);
                    prizeRelativePos = new Vector2(0,70);
                break;
                case 13://Phoe4
                     prize = new SpriteAnimated("PreLevel/phoenix4",position,1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    prize.RegisterAnimation(0,13,13,30,false);
                    prizeRelativePos = new Vector2(0,70);
                break;
                case 14://Phoe5
                     prize = new SpriteAnimated("PreLevel/phoenix5",position,1,1);
                    prize.RegisterAnimation(1,2,13,30,false);
                    prize.RegisterAnimation(0,13,13,30,false);       
                    prizeRelativePos = new Vector2(0,70);
                break;
            }
            // Completed levels (nextLevel greater than this level) show the finished prize, and so
            // does every level once nextLevel equals LAST_LEVEL; the rest stay on frame 0. With
            // nextLevel 5, levels 1 to 4 show it, level 5 is unlocked but still on frame 0, and
            // level 6 is locked.
            if(Auxiliar.nextLevel>level || Auxiliar.nextLevel==Auxiliar.LAST_LEVEL){
                prize.Play(0,true,null);
            }else{
                prize.GotoAndStop(0);
            }

            levelButton = new Button("levelButton", position, new Action(LoadBattle),1);
            // SetScale at the end of the constructor calls CreateHitBox again from the scale,
            // giving 1.0 at scale 1 instead of this 1.5.
            levelButton.sprite.CreateHitBox(1.5f);
            label = new Text(level.ToString(), Vector2.Zero, Text.Fonts.mediumNumbers, Text.RightYellow, TextOrientation.center, 480f);
            lockedIcon = new SpriteSuper("WorldMap/levelButtonLock", position, 1, 0);
            
            if(Auxiliar.nextLevel>=level){
                unlocked=true;
            }
            // A zero move leaves the button where it is but places lockedIcon, label and prize
            // relative to it for the first time.
            Move(Vector2.Zero);
        
            SoundManager.Load("Buttons/SFX1");
            SoundManager.Load("WinScreen/win");
            SetScale(1);
        }
        public void Update(float deltaSeconds){

        }
        /// <summary>
        /// Clears the pressed state, so a later release over the prize does not start the battle.
        /// </summary>
        public void Untouch(){
            levelButton.over = false;
        }
        /// <summary>
        /// Moves only the button, then rebuilds the other positions from it. Example with
        /// scaleAnimation and scale both 1 and the button at (100,200): the label goes to (100,196)
        /// and a star prize to (100,200)-(0,74) = (100,126).
        /// </summary>
        public void Move(Vector2 delta){
            
            levelButton.Move(delta);
            lockedIcon.position = levelButton.sprite.position;
            label.position = levelButton.sprite.position-labelRelativePos*levelButton.scaleAnimation*scale;
            prize.position = label.position + labelRelativePos*scale - prizeRelativePos*scale;
             
        }
        /// <summary>
        /// Plays animation 1, the build-up toward the finished prize, along with the win sound
        /// loaded in the constructor.
        /// </summary>
        public void CompleteLevel(){
            prize.Play(1,true,null); 
            SoundManager.Play("WinScreen/win",1,0);
        }

        /// <summary>
        /// Mouse coordinates are scaled by Auxiliar.inverseScalePosition into game space before hit
        /// testing.
        /// </summary>
        public void Touch(MouseState mouse){
            if(!unlocked)return;

            // A hit on the prize is handled here, and the button's own Update is skipped. A press
            // sets levelButton.over and plays the click once; a release while over starts the
            // battle. A miss goes to the button's Update instead.
            if(prize.CheckCollision((int)(mouse.X*Auxiliar.inverseScalePosition), (int)(mouse.Y*Auxiliar.inverseScalePosition))){//Checando primeiro o prêmio
                if(mouse.LeftButton==ButtonState.Pressed ){
                    if(!levelButton.over){
                        levelButton.over = true;
                        SoundManager.Play("Buttons/SFX1",1,0);
                    }
                }else if(mouse.LeftButton==ButtonState.Released){
                    if(levelButton.over){
                        levelButton.over = false;
                        LoadBattle();
                        SoundManager.Play("Buttons/SFX2",1,0);
                    }
                }
            }else{
                levelButton.Update(mouse);
            }
        }
        /// <summary>
        /// Passes this button's level to the callback supplied at construction.
        /// </summary>
        private void LoadBattle(){
            loadPreBattle(level);
        }
        /// <summary>
        /// position1 and position2 are the current finger positions and delta1, delta2 their
        /// movement, so p1 and p2 are the previous positions. The label's offset from each old
        /// finger is scaled by scaleFactor and reattached to the new finger, and the two results
        /// are averaged. Example: fingers move from (0,0) and (100,0) to (10,0) and (110,0) with
        /// scaleFactor 1 and the label at (50,0). Both give (60,0), so the button pans by (10,0).
        /// </summary>
        public void PinchMove(Vector2 position1, Vector2 position2, Vector2 delta1, Vector2 delta2, float scaleFactor){
            

            Vector2 p1 = position1-delta1;
            Vector2 p2 = position2-delta2;

            Vector2 position1_2 = position1+(label.position-p1)*scaleFactor;
            Vector2 position2_2 = position2+(label.position-p2)*scaleFactor;

            Vector2 medianNewPosition = (position1_2+position2_2)/2;
    
            Vector2 pinchDelta = (medianNewPosition-label.position);
            
            Move(pinchDelta );
        }    
        /// <summary>
        /// The label position is the anchor that PinchMove measures from.
        /// </summary>
        public Vector2 GetPos(){
            return label.position;
        }
        public void Draw(float deltaSeconds){
            // Skips drawing when the label is more than 50 pixels outside the screen, or more than
            // 100 below its bottom edge.
            if(label.position.X>-50&&label.position.X<Auxiliar.SCREEN_WIDTH+50 && label.position.Y>-50 && label.position.Y<Auxiliar.SCREEN_HEIGHT+100){
                if(unlocked){
                    levelButton.Draw(deltaSeconds);
                    // The label position and size are rebuilt here from the button's current
                    // scaleAnimation, so the label follows the button as it draws.
                    label.position = levelButton.sprite.position-labelRelativePos*levelButton.scaleAnimation*scale;
                    label.SetScale(levelButton.scaleAnimation*scale);
                    label.Draw();
                    
                }else{lockedIcon.Draw();}
                // The prize is placed and drawn whether or not the level is unlocked.
                prize.position = label.position + labelRelativePos*scale - prizeRelativePos*scale;
                prize.Draw(deltaSeconds);
            }
        }
        public void SetScale(float scale){
            this.scale = scale;
            // Prize types 4 and above use the larger 0.6 base; the rest use 0.4. The prize hitbox
            // then grows with the scale read back from GetScale: at scale 1 a star gets
            // 0.5+0.4*0.7 = 0.78 and a phoenix 0.92. The button hitbox is 0.75+scale/4, which is
            // 1.0 at scale 1.
            if(Auxiliar.prizesList[level]>=4){
                 prize.SetScale(0.6f*scale);
            }else{
                prize.SetScale(0.4f*scale);
            }
            prize.CreateHitBox(0.5f+prize.GetScale().X*0.7f);
            levelButton.SetScale(scale,1);
            label.SetScale(levelButton.scaleAnimation*scale);
            lockedIcon.SetScale(scale);
            levelButton.sprite.CreateHitBox(0.75f+(scale)/4f);
        }
        /// <summary>
        /// Touch and Draw treat the level as open straight away, without rebuilding any sprite.
        /// </summary>
        public void UnlockLevel(){
            unlocked = true;
            levelButton.animation = MathHelper.PiOver2;
        }
        /// <summary>
        /// After Clear, label and loadPreBattle are null, so Move, Draw and PinchMove would throw;
        /// the object should be dropped.
        /// </summary>
        public void Clear(){
            prize = prize.Clear();
            levelButton = levelButton.Clear();
            loadPreBattle = null;
         
            lockedIcon = lockedIcon.Clear();
         
            label = null;
        }
    }
}
