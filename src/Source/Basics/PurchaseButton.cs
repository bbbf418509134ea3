/*
 * A LabelButton that shows a price line under its label. Draw positions and fades the price with
 * the button's press animation before the label and sprite are drawn.
 */
using System;
using Microsoft.Xna.Framework;

namespace PhoenixForce.Source.Basics
{
    class PurchaseButton : LabelButton
    {
        private Vector2 pricePosition;
        private Text priceText;
        public PurchaseButton(String label, String price, Vector2 position, Action action = null, string buttonName = "purchaseButton", float scale = 1) : base(label, position, action, buttonName, scale)
        {
            // Overrides the label offset set by the base constructor, lifting the label 20 units
            // so the price fits 5 units below the centre.
            textRelativePos = new Vector2(0, -20);
            pricePosition = new Vector2(0, 5);
            priceText = new Text(price.ToString(), position + pricePosition, 
                Text.Fonts.smallNumbers, Color.White,
                TextOrientation.center, 480);
        }

        public void UpdateText(String newLabel, String newPrice)
        {
            text.SetText(newLabel);
            priceText.SetText(newPrice);
        }

        public override void Draw(float deltaSeconds)
        {
            // Set before base.Draw; the price scale follows scaleAnimation only, not the button's
            // own scale.
            priceText.position = sprite.position + pricePosition * scaleAnimation * scale;
            base.Draw(deltaSeconds);

            priceText.SetScale(scaleAnimation);
            priceText.color = Color.White * scaleAnimation;
            priceText.Draw();
        }
    }
}
