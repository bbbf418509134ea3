/*
 * Draws one selectable phoenix portrait that reacts to mouse press and release, with a level badge
 * on top. Each phoenix owns three frames in a shared sheet: locked, available and pressed. The
 * unlocked table decides which frame is shown and whether input is accepted. A release over the
 * button either passes the ID to the owner's callback or opens an upgrade overlay. Draw eases the
 * scale and brightness each call and gives idle buttons a small vertical bob.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.Menus
{
    class PhoenixButton
    {
        public SpriteAnimated sprite { get; private set; }
        bool over;
        /// <summary>
        /// The owner's callback receives the phoenix ID when the button is pressed.
        /// </summary>
        Func<int,int> callback;
        bool pressed;
        int ID;
        bool available;
        float scale;
        /// <summary>
        /// This is the bob phase. Its random start of 0 to 2.99 keeps neighbouring buttons from
        /// bobbing in step.
        /// </summary>
        float animation;
        /// <summary>
        /// This stores the last bob offset applied, so Draw can undo it before applying the next.
        /// </summary>
        float deltaPos;
        Text level;
        Vector2 levelPosition;
        bool offerUpgrade;
        SpriteSuper levelCircle;
        Vector2 levelCirclePosition;
        public PhoenixButton(int id, Vector2 position, Func<int,int> action, bool offerInfinity = false)
        {
            ID = id;
            offerUpgrade = offerInfinity;
            sprite = new SpriteAnimated("Buttons/phoenixButtons", position, 1, 1);
            callback = action;
            over = false;
            // The unlocked table is indexed by ID, while the level table is indexed by ID-1. For
            // ID 2 the frames are 6 (locked), 7 (available) and 8 (pressed).
            if (Auxiliar.phoenixUnlocked[id] > 0)
            {
                sprite.GotoAndStop(ID * 3 + 1);
                available = true;
            }
            else
            {
                sprite.GotoAndStop(ID * 3);
                available = false;
            }
            scale = 1;
            sprite.CreateHitBox(0.94f);
            SoundManager.Load("Buttons/SFX1");
            SoundManager.Load("Buttons/SFX2");
            animation = Auxiliar.rand.Next(300) / 100.0f;
            levelPosition = new Vector2(38, -50);
            levelCircle = new SpriteSuper("PreLevel/levelCircle", Vector2.Zero);
            levelCirclePosition = new Vector2(38, -48);
            level = new Text(PhoenixLevelManager.phoenixLevel[ID-1].ToString(), 
                position + position+ levelPosition,
                Text.Fonts.smallNumbers, Text.RightYellow,
                TextOrientation.center, (levelCircle.halfWidth*2) - 5);
        }
        /// <summary>
        /// Clears the pressed state and re-reads the unlocked table, so a reused screen reflects
        /// any new unlocks.
        /// </summary>
        public void Reset()
        {
            scale = 1;
            pressed = false;
            //if the phoenix is available highlight the sprite
            //else greyscale it
            if (Auxiliar.phoenixUnlocked[ID] > 0)
            {
                sprite.GotoAndStop(ID * 3 + 1);
                available = true;
            }
            else
            {
                sprite.GotoAndStop(ID * 3);
                available = false;
            }
        }
        public void SetPosition(float posX, float posY)
        {
            sprite.position.X = posX;
            sprite.position.Y = posY;
        }
        public void MoveY(float deltaY)
        {
            sprite.position.Y += deltaY;
        }
        public void Update(MouseState mouseState)
        {
            if (!available || pressed)
            {
                return;
            }
            // Mouse coordinates are multiplied by the inverse scale to reach the sprite's
            // coordinate space before the hit test.
            if (sprite.CheckCollision((int)(mouseState.X * Auxiliar.inverseScalePosition), (int)(mouseState.Y * Auxiliar.inverseScalePosition)))
            {
                // A tap needs a press inside the button followed by a release still inside it.
                // Dragging off clears the pending press.
                if (mouseState.LeftButton == ButtonState.Pressed)
                {
                    if (!over)
                    {
                        over = true;
                        SoundManager.Play("Buttons/SFX1", 1, 0);
                    }
                }
                else if (mouseState.LeftButton == ButtonState.Released)
                {
                    if (over)
                    {
                        Tap();
                        Auxiliar.controlScheme = 1;
                    }
                }
            }
            else
            {
                if (over && !pressed)
                {
                    over = false;
                    sprite.GotoAndStop(ID * 3 + 1);
                }
            }
        }
        
        void Tap()
        {
            Auxiliar.selectedPhoenix = ID;
            if (Auxiliar.phoenixUnlocked[ID] > 0)
            {
                if (!offerUpgrade)
                {
                    // Once pressed, Update ignores further input until Reset runs.
                    pressed = true;
                    sprite.GotoAndStop(ID * 3 + 2);
                    callback(ID);
                }
                else
                {
                    // With an upgrade offer, the button opens the upgrade overlay instead of
                    // calling the owner, and it stays unpressed.
                    SceneManager.GetInstance().LoadOverlayScene(new UpgradePhoenix());
                }
            }
            over = false;
            SoundManager.Play("Buttons/SFX2", 1, 0);
        }
        
        public void Draw(float deltaSeconds)
        {
            if (available)//is not available greyscaled
            {
                if (over)
                {
                    // While held, the scale closes a quarter of the gap to 0.8 on each draw: 1,
                    // then 0.95, then 0.9125. The colour channels track scale·255, darkening to
                    // 204.
                    scale += ((0.8f) - scale) / 4;
                    sprite.SetScale(scale);
                    sprite.color.R = sprite.color.G = sprite.color.B = (byte)(scale * 255);
                }
                else
                {
                    // When idle, the scale returns toward 1 by a fifth of the gap on each draw.
                    scale += ((1.0f) - scale) / 5.0f;
                    animation += 0.05f;
                    // The previous bob offset is removed before the new one, cos(phase)·2, is
                    // added. This keeps the button within 2 pixels of its base position rather
                    // than drifting.
                    sprite.position.Y -= deltaPos;
                    deltaPos = (float)(Math.Cos(animation) * 2);
                    sprite.position.Y += deltaPos;
                    sprite.SetScale(scale);
                    sprite.color.R = sprite.color.G = sprite.color.B = (byte)(scale * 255);
                }
                if (Auxiliar.phoenixUnlocked[ID] > 0)
                {
                    // The badge offsets are multiplied by the scale, so the badge shrinks toward
                    // the button's centre along with it.
                    levelCircle.position = sprite.position + levelCirclePosition * scale;
                    level.SetText(PhoenixLevelManager.phoenixLevel[ID - 1].ToString());
                    level.position = sprite.position + levelPosition * scale;
                    levelCircle.SetScale(scale);
                    levelCircle.color = Color.White * scale;
                    level.SetScale(scale);
                    level.color = Text.RightYellow * scale;
                }
                level.SetScale(scale);
                level.color = Text.RightYellow * scale;
            }
            sprite.StaticDraw();
            // The level badge is hidden on locked and pressed buttons.
            if (available && !pressed)
            {
                if (Auxiliar.phoenixUnlocked[ID] > 0)
                {
                    levelCircle.Draw();
                    level.Draw();
                }
                
            }
            
        }
        public PhoenixButton Clear()
        {
            sprite = sprite.Clear();
            callback = null;
            levelCircle = null;
            // Returns null so the caller can write button = button.Clear().
            return null;
        }
    }
}
