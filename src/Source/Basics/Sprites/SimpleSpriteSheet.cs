/*
 * Draws one frame at a time from a texture atlas whose frame rectangles and pivots come from an
 * XML file next to the texture. ReadXML parses that file once per texture name and caches both
 * lists in static dictionaries, so every sheet built from the same texture shares the same list
 * objects. SetFrame picks a frame and recomputes halfWidth and halfHeight for hit boxes.
 * StaticDraw draws that frame around its pivot with the current scale, rotation and colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Linq;

using ResourceManager;


namespace PhoenixForce.Source.Basics.Sprites
{
    public class SimpleSpriteSheet : SpriteAbstract
    {
        private static Dictionary<string, List<Rectangle>> framesDictionary = new Dictionary<string, List<Rectangle>>();
        private static Dictionary<string, List<Vector2>> frameCenterDictionary = new Dictionary<string, List<Vector2>>();
        public List <Rectangle> frames { get; private set; }

        public List <Vector2> frameCenter { get; private set; }

        int currentFrame;
        Vector2 scale;

        /// <summary>
        /// halfWidth and halfHeight stay 0 until SetFrame is called, because the constructor does
        /// not select a frame through it.
        /// </summary>
        public SimpleSpriteSheet(string textureName, Vector2 position, int originXHalfScale = 1, int originYHalfScale = 1)
        {
            ReadXML(textureName, originXHalfScale, originYHalfScale);

            this.position = position;
            texture = ResourceManager.ResourceManager.Instance.LoadAsset<Texture2D>(textureName);
            scale = new Vector2(1);
            rotation = 0f;
            color = Color.White;
        }

        protected SimpleSpriteSheet()
        {
        }

        protected void ReadXML(String textureName, int originXScale, int originYScale)
        {
            // A cache hit ignores originXScale and originYScale, so the pivots from the first load
            // of this texture are reused.
            if (framesDictionary.ContainsKey(textureName))
            {
                frames = framesDictionary[textureName];
                frameCenter = frameCenterDictionary[textureName];
                return;
            }

            frames = new List <Rectangle>();

            frameCenter = new List <Vector2>();

            // The path is Content/, then packPath, then the texture name with xml.xml appended;
            // packPath hd and texture ship give Content/hd/shipxml.xml.
            var xml = XElement.Load("Content/" + Auxiliar.packPath + "/" + textureName +"xml.xml");

            var elements = xml.Elements();

            int width, height;

            foreach(var element in elements)
            {
                width = (int)element.Attribute("width");
                height = (int)element.Attribute("height");

                frames.Add(new Rectangle((int)element.Attribute("x"), (int)element.Attribute("y"), width, height));

                Vector2 aux;
                var xAttribute = element.Attribute("frameX");

                // When frameX is present, the pivot is measured on frameWidth and frameHeight and
                // then shifted by frameX and frameY. Example: frameWidth 100, originXScale 1 and
                // frameX -10 give X = 50 - 10 = 40.
                if (xAttribute != null)
                {
                    aux = new Vector2((int)element.Attribute("frameWidth") * originXScale / 2.0f, (int)element.Attribute("frameHeight") * originYScale / 2.0f);
                    aux.X += (int)xAttribute;
                    aux.Y += (int)element.Attribute("frameY");
                }
                else
                {
                    // Otherwise the pivot uses the rectangle size. An origin scale of 0, 1 or 2
                    // puts it at the left or top edge, the centre, or the right or bottom edge;
                    // width 64 gives 0, 32 or 64.
                    aux = new Vector2(width * originXScale / 2.0f, (int)element.Attribute("height") * originYScale / 2.0f);
                }
                frameCenter.Add(aux);
            }

            // Add would throw on a duplicate key, but the early return above keeps each texture
            // name to one entry.
            framesDictionary.Add(textureName, frames);
            frameCenterDictionary.Add(textureName, frameCenter);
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

        /// <summary>
        /// Adopts the given lists without copying, so changes to them show in every sheet that
        /// shares them, then selects frame 0.
        /// </summary>
        public void Clone(Texture2D texture, List <Rectangle> frames, List <Vector2> frameCenter)
        {
            this.texture = texture;
            this.frames = frames;
            this.frameCenter = frameCenter;

            SetFrame(0);
        }

        public void StaticDraw()
        {
            // The pivot is in texture pixels while the position is scaled to screen pixels; the
            // layer depth is 1.
            ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(texture, position * Auxiliar.scale, frames[currentFrame], color, rotation, frameCenter[currentFrame], scale, SpriteEffects.None, 1);
        }

        public void SetFrame(int frame)
        {
            currentFrame = frame;

            // Frames past the end clamp to the last one: SetFrame(9) on a 6-frame sheet shows
            // frame 5.
            if (currentFrame >= frames.Count)
                currentFrame = frames.Count - 1;

            // Half sizes are converted from texture pixels to game units by inverseScaleGraphic,
            // for CreateHitBox to use.
            halfWidth = (int)(frames[currentFrame].Width / 2.0f * Auxiliar.inverseScaleGraphic);
            halfHeight = (int)(frames[currentFrame].Height / 2.0f * Auxiliar.inverseScaleGraphic);
        }

        /// <summary>
        /// Keeps halfWidth and halfHeight from the previous frame and does no clamping.
        /// </summary>
        public void SetFrameNoHit(int frame)
        {
            currentFrame = frame;
        }

        /// <summary>
        /// Drops the texture reference and returns null, so a caller can clear its own field in one
        /// assignment.
        /// </summary>
        public SpriteAnimated Clear()
        {
            texture = null;
            return null;
        }

        public Vector2 GetScale()
        {
            return scale;
        }
    }
}
