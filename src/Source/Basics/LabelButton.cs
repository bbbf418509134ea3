/*
 * A Button that draws a text label over its sprite. The constructor chooses a layout: the
 * "facebook" sprite gets white, left-aligned text, and other sprites get centered yellow text.
 * Each Draw moves the label with the sprite's press animation and bob. The label's scale and
 * colour follow scaleAnimation, so the text shrinks and dims with the button. SetPosition, MoveY,
 * Draw, Clear and Reset hide the Button members rather than override them, so the label is handled
 * only through a LabelButton-typed reference.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ResourceManager;

namespace PhoenixForce.Source.Basics
{
    class LabelButton : Button
    {
        protected Text text;
        public Vector2 textRelativePos;

        private Color textColor;
        private float textBaseScale;

        /// <summary>
        /// The layout width is the sprite width minus padding, times the scale: 80 for the facebook
        /// layout and 30 otherwise.
        /// </summary>
        public LabelButton(String label, Vector2 position, Action action, string buttonName = "label", float scale = 1) : base(buttonName, position, action)
        {
            SetScale(scale);

            if (buttonName == "facebook")
            {
                textRelativePos = new Vector2(-40f, -7);
                textColor = Color.White;
                text = new Text(label, position + textRelativePos, Text.Fonts.font32,
                    textColor,
                    TextOrientation.left, (sprite.halfWidth * 2 - 80)*scale);
            }
            else
            {
                textRelativePos = new Vector2(0, -7);
                textColor = Text.RightYellow;

                text = new Text(label, position + textRelativePos, Text.Fonts.font32,
                    textColor,
                    TextOrientation.center, (sprite.halfWidth * 2 - 30)*scale);
            }

            // Records the scale Text chose for this label, so Draw can multiply it by the sprite's
            // animated scale.
            textBaseScale = text.GetScale();
        }

        public void CheckChars()
        {
            text.RemoveUnavailableChars();
        }

        public void SetPosition(float posX, float posY)
        {
            base.SetPosition(posX, posY);
            text.position = sprite.position;
        }

        public void MoveY(float deltaY)
        {
            base.MoveY(deltaY);
            text.position = sprite.position;
        }

        public virtual void Draw(float deltaSeconds)
        {
            // The offset shrinks with the press animation, keeping the label in place on the
            // smaller sprite.
            text.position = sprite.position + textRelativePos * scaleAnimation * scale;
            // Runs before the text scale is read, so sprite.scale already holds this frame's press
            // value.
            base.Draw(deltaSeconds);
            text.SetScale(sprite.scale.X*textBaseScale);
            // The colour is multiplied by the press factor, so the label dims along with the
            // sprite.
            text.color = textColor * scaleAnimation;
            text.Draw();
        }

        public LabelButton Clear()
        {
            base.Clear();
            text = null;
            return null;
        }

        public void Reset()
        {
            base.Reset();
            text = null;
        }
    }
}
