/*
 * Toggle button for one entry of SettingsScreen.settings, whose value is also the sprite frame
 * shown. Pressing inside the hit box sets over and plays the first sound. Releasing inside calls
 * change(settingsIndex), shows the frame it returns and plays the second sound. Leaving the box
 * clears over without calling change, so dragging away cancels the toggle.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.Basics
{
    class SwitchButton
    {
        public SpriteAnimated sprite { get; private set; }
        bool over;
        int settingsIndex;
        /// <summary>
        /// Takes the settings index and returns the frame to show after the toggle.
        /// </summary>
        Func<int, int> change;
        float scaleAnimation = 1f;

        public SwitchButton(Vector2 position, int settingsIndex, Func<int, int> change)
        {
            sprite = new SpriteAnimated("Buttons/switchButton", position, 1, 1);
            sprite.GotoAndStop(SettingsScreen.settings[settingsIndex]);
            sprite.CreateHitBox(1f);
            this.settingsIndex = settingsIndex;
            this.change = change;
            SoundManager.Load("Buttons/SFX1");
            SoundManager.Load("Buttons/SFX2");
        }

        public void MoveY(float deltaY)
        {
            sprite.position.Y += deltaY;
        }

        public void Update(MouseState mouseState)
        {
            // Mouse coordinates are window pixels, turned into logical units with
            // inverseScalePosition before the hit test.
            if (sprite.CheckCollision((int)(mouseState.X * Auxiliar.inverseScalePosition), (int)(mouseState.Y * Auxiliar.inverseScalePosition)))
            {
                if (mouseState.LeftButton == ButtonState.Pressed)
                {
                    if (!over)
                    {
                        over = true;
                        SoundManager.Play("Buttons/SFX1", 1, 0);
                    }
                }
                else if (over)
                {
                    over = false;
                    sprite.GotoAndStop(change(settingsIndex));
                    SoundManager.Play("Buttons/SFX2", 1, 0);
                }
            }
            else
            {
                over = false;
            }
        }

        public void Draw(float deltaSeconds)
        {
            // Each call closes a quarter of the gap: from 1 toward 0.8 the scale goes 0.95, then
            // 0.9125. The step is per draw call, not per second.
            scaleAnimation += ((over ? .8f : 1f) - scaleAnimation) / 4f;
            sprite.SetScale(scaleAnimation);
            sprite.StaticDraw();
        }

        /// <summary>
        /// Returns null so the owner can drop its reference with button = button.Clear().
        /// </summary>
        public SwitchButton Clear()
        {
            sprite = sprite.Clear();
            change = null;
            return null;
        }
    }
}
