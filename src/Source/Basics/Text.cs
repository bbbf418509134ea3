/*
 * Draws a string in a SpriteFont, shrunk to fit maxWidth and anchored at position according to
 * orientation. Fonts are loaded by trying each entry of suffixPriority in order, with the plain
 * path last. SetText recomputes scale and origin. A SetScale call overrides the fitted scale until
 * the next SetText.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ResourceManager;

namespace PhoenixForce.Source.Basics
{
    public class Text
    {
        public enum Fonts
        {
            font24, font32, smallNumbers, smallNumbers32, mediumNumbers, bigNumbers
        }

        /// <summary>
        /// SetupYellow later replaces this with (255, 210, 40).
        /// </summary>
        public static Color RightYellow = Color.Yellow;
        /// <summary>
        /// With only the empty suffix, the first try loads the plain path.
        /// </summary>
        public static string[] suffixPriority = new string[] { "" };

        public Vector2 position;
        public Color color;

        private SpriteFont font;
        private string text;
        private TextOrientation orientation;
        private float maxWidth;
        private float scale;
        private Vector2 origin;

        public static void SetupYellow()
        {
            RightYellow = new Color(255, 210, 40);
        }

        /// <summary>
        /// The enum name becomes the asset name, so Fonts.font32 loads "Fonts/font32".
        /// </summary>
        public Text(string text, Vector2 position, Fonts font, Color color, TextOrientation orientation, float maxWidth)
            : this(text, position, "Fonts/" + font, color, orientation, maxWidth)
        {
        }

        public Text(string text, Vector2 position, string fontPath, Color color, TextOrientation orientation, float maxWidth)
        {
            this.font = LoadFont(fontPath);
            this.position = position;
            this.color = color;
            this.orientation = orientation;
            this.maxWidth = maxWidth;
            SetText(text);
        }

        /// <summary>
        /// A ContentLoadException moves on to the next suffix. When all suffixes fail, the final
        /// plain load lets its exception reach the caller.
        /// </summary>
        private static SpriteFont LoadFont(string fontPath)
        {
            foreach (string suffix in suffixPriority)
            {
                try
                {
                    return ResourceManager.ResourceManager.Instance.LoadAsset<SpriteFont>(fontPath + suffix);
                }
                catch (ContentLoadException)
                {
                }
            }
            return ResourceManager.ResourceManager.Instance.LoadAsset<SpriteFont>(fontPath);
        }

        public void SetText(string text)
        {
            // Null becomes empty text. The size.X > 0 test guards the division. A 300-wide string
            // with maxWidth 200 gets scale 0.667.
            this.text = text ?? "";
            Vector2 size = font.MeasureString(this.text);
            scale = (size.X > maxWidth && size.X > 0) ? maxWidth / size.X : 1f;

            // The origin is in unscaled text units; DrawString scales around it, so the chosen
            // anchor stays on position. An orientation not listed keeps the previous origin.
            switch (orientation)
            {
                case TextOrientation.left: origin = new Vector2(0, size.Y / 2f); break;
                case TextOrientation.topLeft: origin = Vector2.Zero; break;
                case TextOrientation.center: origin = size / 2f; break;
                case TextOrientation.right: origin = new Vector2(size.X, size.Y / 2f); break;
                case TextOrientation.topRight: origin = new Vector2(size.X, 0); break;
            }
        }

        /// <summary>
        /// Removes characters the font lacks, which DrawString would otherwise reject, keeps line
        /// breaks, and refits through SetText.
        /// </summary>
        public void RemoveUnavailableChars()
        {
            SetText(new string(text.Where(c => c == '\n' || font.Characters.Contains(c)).ToArray()));
        }

        public void SetScale(float scale)
        {
            this.scale = scale;
        }

        public float GetScale()
        {
            return scale;
        }

        public void Draw()
        {
            ResourceManager.ResourceManager.Instance.SpriteBatch.DrawString(font, text, position * Auxiliar.scale, color, 0f, origin, scale, SpriteEffects.None, 0f);
        }
    }
}
