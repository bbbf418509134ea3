/*
 * Draws a whole texture, unrotated and unscaled, centred on its position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ResourceManager;

namespace PhoenixForce.Source.Basics.Sprites
{
    class Sprite : SpriteAbstract
    {
        public Sprite(string textureName, Vector2 position)
        {
            this.position = position;
            color = Color.White;
            NewTexture(textureName);
        }

        public Sprite(string textureName, Vector2 position, Color color)
        {
            this.position = position;
            this.color = color;
            NewTexture(textureName);
        }

        public void NewTexture(string textureName)
        {
            // halfWidth and halfHeight are in game units via inverseScaleGraphic, while origin
            // stays in texture pixels with integer division, so a texture 65 wide gives an origin
            // X of 32.
            texture = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>(textureName);
            halfHeight = (int)(texture.Height / 2.0f * Auxiliar.inverseScaleGraphic);
            halfWidth = (int)(texture.Width / 2.0f * Auxiliar.inverseScaleGraphic);

            origin = new Vector2(texture.Width / 2, texture.Height / 2);
        }

        public void Draw()
        {
            // The origin is subtracted after the position is scaled, so the texture is centred on
            // the scaled position and is always drawn at its own pixel size.
            ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(texture, position * Auxiliar.scale - origin, color);
        }

        public override void SetScale(float scale)
        {
        }

        /// <summary>
        /// Returns null so a caller can drop its reference in one assignment.
        /// </summary>
        public Sprite Clear()
        {
            texture = null;
            return null;
        }
    }
}
