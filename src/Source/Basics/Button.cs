/*
 * A clickable sprite button for mouse input. Update runs a press-then-release state machine: the
 * callback fires only when the release happens over the sprite it was pressed on. Draw eases a
 * press scale that both shrinks and dims the sprite. When the button is idle and floating, it bobs
 * vertically by an offset that is removed before the next one is added. Mouse positions are
 * converted to logical coordinates through Auxiliar.inverseScalePosition before hit testing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics.Sprites;
using ResourceManager;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.Basics
{
    class Button
    {
        /// <summary>
        /// True while the pointer holds the button pressed over the sprite.
        /// </summary>
        public bool over;
        private Action callback;
        /// <summary>
        /// Press animation factor: it moves towards 0.8 while pressed and 1 otherwise, and drives
        /// both size and brightness.
        /// </summary>
        public float scaleAnimation;
        public float animation;
        /// <summary>
        /// The bob offset currently applied to the sprite's Y position, kept so it can be taken off
        /// again.
        /// </summary>
        private float deltaPos;
        protected float scale = 1;

        public bool floating = true;

        public SpriteSuper sprite { get; private set; }

        public Button(string name, Vector2 position, Action action = null, float hitBoxScale = 1f)
        {
            sprite = new SpriteSuper("Buttons/" + name, position);
            callback = action;
            over = false;
            sprite.CreateHitBox(hitBoxScale);
            SoundManager.Load("Buttons/SFX1");
            SoundManager.Load("Buttons/SFX2");
            scaleAnimation = 1f;

            // A random starting phase between 0 and 2.99 radians keeps buttons from bobbing in
            // step.
            animation = Auxiliar.rand.Next(300) / 100f;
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

        public void Move(Vector2 delta)
        {
            sprite.position += delta;
        }

        /// <summary>
        /// The hit box is scaled by scale / hitBoxInverseScale, so a larger divisor gives a smaller
        /// clickable area than the drawn sprite.
        /// </summary>
        public virtual void SetScale(float scale, float hitBoxInverseScale = 1f)
        {
            this.scale = scale;
            sprite.CreateHitBox(scale / hitBoxInverseScale);
        }

        public void Update(MouseState mouseState)
        {
            // Mouse pixels are converted into the logical coordinates the sprite uses.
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
                else if (mouseState.LeftButton == ButtonState.Released)
                {
                    // A release counts as a click only when the press began on this button.
                    if (over)
                    {
                        over = false;
                        callback.Invoke();
                        SoundManager.Play("Buttons/SFX2", 1, 0);
                    }
                }
            }
            else
            {
                // Dragging off the sprite cancels the press, so releasing elsewhere does not fire
                // the callback.
                if (over)
                {
                    over = false;
                }
            }
        }

        public void Draw(float deltaSeconds)
        {
            if (over)
            {
                // Closes a quarter of the gap each frame: from 1 the value goes to 0.95, then
                // 0.9125.
                scaleAnimation += (.8f - scaleAnimation)/4f;
            }
            else
            {
                scaleAnimation += (1f - scaleAnimation)/5f;
                if(floating)
                {
                    // The phase advances per Draw call rather than per second, so the bob speed
                    // follows the frame rate.
                    animation += .05f;
                    // Removing the previous offset before adding the new one keeps the bob from
                    // drifting; the amplitude is plus or minus 2.
                    sprite.position.Y -= deltaPos;
                    deltaPos = (float)(Math.Cos(animation) * 2);
                    sprite.position.Y += deltaPos;
                }
            }
            sprite.SetScale(scaleAnimation*scale);
            // Brightness follows the press factor, so a fully pressed button is drawn at about 204
            // of 255.
            sprite.color.R = sprite.color.G = sprite.color.B = (byte)(scaleAnimation*255f);
            sprite.Draw();
        }

        /// <summary>
        /// Returns null so a caller can release its reference in the same statement.
        /// </summary>
        public Button Clear()
        {
            sprite = sprite.Clear();
            callback = null;
            return null;
        }

        public void Reset()
        {
            scaleAnimation = 1f;
            sprite.SetScale(1f);
            // Takes off the bob offset, but deltaPos keeps its value, so the next floating Draw
            // subtracts it again.
            sprite.position.Y -= deltaPos;
            over = false;
        }
    }
}
