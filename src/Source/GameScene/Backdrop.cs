/*
 * Draws the scrolling level background with one texture split into two slices, so it wraps
 * seamlessly. The constructor picks the texture and a scale wide enough for the screen. Update
 * moves the seam down and recomputes both source rectangles, and Draw stacks the texture's bottom
 * slice above its top slice. The horizontal position follows the player for a slight parallax
 * shift, which is why `EnemyBulletFactory.playerRef` must be set before SendPhoenixMovement runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics;
using ResourceManager;
using PhoenixForce.Source.GameScene;


namespace PhoenixForce.Source.GameScene
{
    class Backdrop
    {
        private const int SPEED = 22;

        private Texture2D backgroundTexture;
        private Rectangle rect2, rect1;
        private Vector2 separatingPoint;
        float SCALE = 0;
        Vector2 origin;

        public Backdrop(int level, bool random)
        {
            string directory;
            if (!random)
            {
                // The level picks the texture folder; for example, level 30 falls into the second
                // band and loads "backdrop1".
                if (level <= 20)
                    directory = "0";
                else if (level <= 45)
                    directory = "1";
                else if (level <= 70)
                    directory = "2";
                else
                    directory = "3";
            }
            else
            {
                directory = Auxiliar.rand.Next(4).ToString();
            }

            backgroundTexture = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>("Background/Landscape/backdrop" + directory);

            rect1 = new Rectangle(0, 0, backgroundTexture.Width, backgroundTexture.Height);
            rect2 = new Rectangle(0, 0, backgroundTexture.Width, backgroundTexture.Height);

            // The origin sits at the top centre, so separatingPoint.X positions the horizontal
            // middle of the image.
            origin = new Vector2(backgroundTexture.Width / 2f, 0);


            // The scale makes the texture cover 105% of the scaled screen width but never shrinks
            // it below 1. For example, a 720-wide screen at scale 1 with a 600-wide texture gives
            // 756 / 600 = 1.26.
            float screenToBackgroundRatioX = ((Auxiliar.SCREEN_WIDTH * 1.05f) * Auxiliar.scale) / backgroundTexture.Width;
            float screenToBackgroundRatioY = 1f;
            SCALE = Math.Max(screenToBackgroundRatioX, screenToBackgroundRatioY);

            Reset();               
        }

        public void SendPhoenixMovement(Vector2 delta)
        {
            // The delta argument plays no part; the offset comes from the player's x position
            // divided by 40. A player at x = 400 shifts the image 10 units left of centre.
            separatingPoint.X = Auxiliar.SCREEN_WIDTH * Auxiliar.scale / 2 - EnemyBulletFactory.playerRef.GetPosition().X / 40;
        }

        public void Update(float deltaSeconds)
        {
            separatingPoint.Y += SPEED * deltaSeconds;

            // This wraps the seam into the range 0 to the texture height, so scrolling repeats.
            if (separatingPoint.Y > backgroundTexture.Height)
                separatingPoint.Y -= backgroundTexture.Height;
            else if (separatingPoint.Y < 0)
                separatingPoint.Y += backgroundTexture.Height;

            int i = (int)separatingPoint.Y + 2;


            // While the seam is above the screen bottom, rect2 takes the last int(Y)+2 rows of the
            // texture for the top of the screen and rect1 fills the rest from the texture's start.
            // Once the seam passes the bottom, rect2 alone covers the screen and rect1 is emptied.
            if (i + 2 < Auxiliar.SCREEN_HEIGHT * Auxiliar.scale)
            {
                rect2.Height = (int)separatingPoint.Y + 2;

                rect2.Y = backgroundTexture.Height - rect2.Height;

                rect1.Height = (int)(Auxiliar.SCREEN_HEIGHT * Auxiliar.scale) - rect2.Height + 2;

            }
            else
            {
                rect2.Height = (int)(Auxiliar.SCREEN_HEIGHT * Auxiliar.scale) + 1;

                rect2.Y = backgroundTexture.Height - (int)separatingPoint.Y - 2;

                rect1.Height = 0;

            }
        }

        public void Draw()
        {
            // The source rectangles use the truncated seam, so the top slice is shifted by the
            // fractional part times SCALE. For Y = 300.4 that offset is 0.4 × SCALE, which keeps
            // sub-pixel scrolling smooth.
            Vector2 position = new Vector2(separatingPoint.X, -(0 - separatingPoint.Y + (int)separatingPoint.Y) * SCALE);

            ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(backgroundTexture, position, rect2, Color.White, 0,
                origin, SCALE,
                SpriteEffects.None, 0);

            //bottom part
            Vector2 position2 = new Vector2(separatingPoint.X, separatingPoint.Y * SCALE);

            ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(backgroundTexture, position2, rect1, Color.White, 0,
                origin, SCALE,
                SpriteEffects.None, 0);
        }

        public Backdrop Clear()
        {
            backgroundTexture = null;

            // Returns null so the caller can drop its reference in one assignment.
            return null;
        }

        public void Reset()
        {
            separatingPoint.Y = 0;
            separatingPoint.X = Auxiliar.SCREEN_WIDTH * Auxiliar.scale / 2;
        }
    }
}
