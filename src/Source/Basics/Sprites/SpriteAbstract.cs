/*
 * Holds the state shared by the sprite classes: position, texture, colour, rotation, half sizes
 * and a hit box, with box-overlap tests and timed colour effects. Subclasses set halfWidth and
 * halfHeight from their texture or frame. CreateHitBox derives hitWidth and hitHeight from those,
 * and the CheckCollision overloads test against them. A Start method picks one effect and its
 * timing, and UpdateEffect must then be called every frame to advance it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhoenixForce.Source.Basics.Sprites
{
    public abstract class SpriteAbstract
    {
        public Vector2 position;
        public Texture2D texture { get; protected set; }
        /// <summary>
        /// Half of the texture or frame size in game units, set by subclasses; hit boxes are
        /// derived from these.
        /// </summary>
        public int halfWidth;
        public int halfHeight;

        public Vector2 origin;
        /// <summary>
        /// Half extents of the hit box around position.
        /// </summary>
        public int hitWidth;
        public int hitHeight;

        public Color color;
        /// <summary>
        /// The effect timer, plus a per-effect value in colorModVar2: the burn rate, or for blink
        /// the toggle between white and the blink colour.
        /// </summary>
        public float colorModDuration;
        public float colorModVar2;
        Color colorModColor;

        public ColorMods colorMod;

        public float rotation;

        /// <summary>
        /// Tests axis-aligned overlap of two boxes centred on their positions; edges that only
        /// touch do not count. Example: y values 100 and 130 with hitHeights 20 and 15 give |dy| 30
        /// &lt; 35, so Y overlaps and X is then tested the same way.
        /// </summary>
        public bool CheckCollision(SpriteAbstract other)
        {
            float dy;
            float sumHeight;
            dy = position.Y - other.position.Y;

            sumHeight = hitHeight + other.hitHeight;
            if (dy < sumHeight && dy > -sumHeight)
            {
                dy = position.X - other.position.X;
                sumHeight = hitWidth + other.hitWidth;
                if (dy < sumHeight && dy > -sumHeight)
                    return(true);
            }
            return (false);
        }

        public bool CheckCollision(float pointX, float pointY)
        {
            // Inclusive: a point exactly on the hit-box edge counts as inside.
            if (Math.Abs(position.X - pointX) <= hitWidth && Math.Abs(position.Y - pointY) <= hitHeight)
                return (true);
            return (false);
        }

        public void CreateHitBox(float scale)
        {
            CreateHitBox(scale, scale);
        }

        /// <summary>
        /// Example: halfWidth 40 with scaleX 0.8 gives hitWidth 32; the cast truncates toward zero.
        /// </summary>
        public virtual void CreateHitBox(float scaleX, float scaleY)
        {
            hitWidth = (int)(halfWidth * scaleX);
            hitHeight = (int)(halfHeight * scaleY);
        }

        public abstract void SetScale(float scale);

        public void UpdateEffect(float deltaSeconds)
        {
            switch (colorMod)
            {
                case ColorMods.burn:
                    // The timer starts at 1, falls at colorModVar2 per second and doubles as the
                    // scale. With rate 3, the sprite shrinks in black to nothing in about a third
                    // of a second. The burn mode is not cleared afterwards, so later calls keep
                    // the scale at 0 in white.
                    colorModDuration = colorModDuration - deltaSeconds * colorModVar2;
                    if (colorModDuration > 0f)
                    {
                        SetScale(colorModDuration);
                        color = Color.Black;
                    }
                    else
                    {
                        color = Color.White;
                        SetScale(0);
                    }
                    break;
                case ColorMods.freeze:
                    colorModDuration = colorModDuration - deltaSeconds;
                    if (colorModDuration > 0f)
                    {
                        // Only red changes: with 0.2 s left it is 255 - 106 = 149, with 0.1 s left
                        // it is 202, and it rises toward 255 as the timer runs out.
                        color.R = (byte)(255 - (int)(106f * (colorModDuration / 0.2f)));
                    }
                    else
                    {
                        colorMod = ColorMods.none;
                        color = Color.White;
                    }
                    break;
                case ColorMods.blink:
                    colorModDuration -= deltaSeconds;
                    if (colorModDuration > 0f)
                    {
                        // The colour flips on every call, not on a time interval, so the flash
                        // rate follows the frame rate until the duration ends.
                        if (colorModVar2 == 1f)
                        {
                            color = Color.White;
                            colorModVar2 = 0;
                        }
                        else
                        {
                            colorModVar2 = 1f;
                            color = colorModColor;
                        }
                    }
                    else
                    {
                        colorMod = ColorMods.none;
                        color = Color.White;
                    }
                    break;
            }
        }

        public void StartBurningEffect(float parameter = 3f)
        {
            colorMod = ColorMods.burn;
            colorModColor = Color.Black;
            colorModDuration = 1f;
            colorModVar2 = parameter;

        }

        public void StartFreezeEffect(float duration = 0.3f)
        {
            colorMod = ColorMods.freeze;
            colorModDuration = duration;
        }

        public void StartBlinkEffect(float parameter)
        {
            colorMod = ColorMods.blink;
            // The blink colour is a fixed grey.
            colorModColor = new Color(100, 100, 100);
            colorModDuration = parameter;
            colorModVar2 = 1f;

        }

        /// <summary>
        /// Ends any effect at once; it does not restore the scale after a burn.
        /// </summary>
        public void RemoveEffect()
        {
            color = Color.White;
            colorModColor = Color.White;
            colorMod = ColorMods.none;
        }
    }
}
