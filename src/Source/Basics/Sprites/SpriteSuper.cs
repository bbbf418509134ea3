/*
 * Draws a whole texture about its center with separate X and Y scale through the shared
 * SpriteBatch. The constructor derives half sizes in logical units and the origin in texture
 * pixels. Draw maps position to the screen by multiplying it by Auxiliar.scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResourceManager;

namespace PhoenixForce.Source.Basics.Sprites
{
    public class SpriteSuper : SpriteAbstract
    {
        public Vector2 scale;

        public SpriteSuper(string textureName, Vector2 position, float scale = 1, float rotation = 0)
            : this(textureName, position, new Vector2(scale), rotation, Color.White)
        {
        }

        public SpriteSuper(string textureName, Vector2 position, Vector2 scale, float rotation, Color color)
        {
            texture = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>(textureName);
            // A 128-pixel-high texture with inverseScaleGraphic 0.5 gives halfHeight 32; the
            // result is truncated to int.
            halfHeight = (int)(texture.Height / 2.0f * Auxiliar.inverseScaleGraphic);
            halfWidth = (int)(texture.Width / 2.0f * Auxiliar.inverseScaleGraphic);
            // Integer division, so a 65-pixel width puts the origin at x 32.
            origin = new Vector2(texture.Width / 2, texture.Height / 2);

            this.position = position;
            this.scale = scale;
            this.rotation = rotation;
            this.color = color;
        }

        public override void SetScale(float scale)
        {
            this.scale.X = scale;
            this.scale.Y = scale;
        }

        public void SetScale(float scaleX, float scaleY)
        {
            scale.X = scaleX;
            scale.Y = scaleY;
        }

        public void Draw()
        {
            ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(texture, position * Auxiliar.scale, null, color, rotation, origin, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Drops the texture and returns null so a caller can write x = x.Clear() to release its
        /// reference in the same line.
        /// </summary>
        public SpriteSuper Clear()
        {
            texture = null;
            return null;
        }
    }
}
