/*
 * Base class for overlay popups. Only the first overlay on the stack creates a full-screen black
 * layer. That layer fades in to half opacity and back out once BackPressed sets fadeOff. Each
 * Update also watches for a click outside a 440-unit-wide central column and treats it as
 * BackPressed. Derived popups call these base members to keep the fade and the outside-click
 * behaviour.
 */
using ResourceManager;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace PhoenixForce.Source.Menus
{
    abstract class PopupScene : Scene 
    {
        private SpriteSuper blackFade;
        private float fadeUp = 0;
        protected bool fadeOff = false;
        protected MouseState mouseState;
        private bool mousePressed = false;

        public override void Begin(SceneManager sceneManager)
        {
            this.sceneManager = sceneManager;
            // A popup stacked on another one adds no fade of its own, so the darkening does not
            // double.
            if (sceneManager.overlayScenes.Count == 1)
            {
                // Placed at the screen centre and stretched to the logical screen size divided by
                // 40; it starts fully transparent.
                blackFade = new SpriteSuper("Fade/black", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f), new Vector2(Auxiliar.SCREEN_WIDTH / 40f, Auxiliar.SCREEN_HEIGHT / 40f) * Auxiliar.scale, 0f, (Color.White * 0f));
            }
        }

        public override void Update(float deltaSeconds)
        {
            mouseState = Mouse.GetState();

            if (blackFade != null)
            {
                if (!fadeOff)
                {
                    if (fadeUp <= 1)
                    {
                        // The colour is set before fadeUp advances, so it trails by one step; at 4
                        // per second the fade-in takes about a quarter of a second and stops at
                        // half opacity.
                        blackFade.color = Color.White * fadeUp * .5f;
                        fadeUp += deltaSeconds * 4f;
                    }
                }
                else if (fadeUp > 0)
                {
                    blackFade.color = Color.White * fadeUp * .5f;
                    fadeUp -= deltaSeconds * 4f;
                }
            }

            CheckOutSideClick(mouseState);
        }

        private void CheckOutSideClick(MouseState mouseState)
        {
            if (!fadeOff)
            {
                // Only the horizontal position counts: the column spans 220 logical units on each
                // side of the centre.
                if (mouseState.X * Auxiliar.inverseScalePosition < Auxiliar.SCREEN_WIDTH / 2f - 220 ||
                    mouseState.X * Auxiliar.inverseScalePosition > Auxiliar.SCREEN_WIDTH / 2f + 220)
                {
                    if (mouseState.LeftButton == ButtonState.Pressed)
                    {
                        // Both the press and the release must happen outside the column for the
                        // popup to close.
                        mousePressed = true;
                    }
                    else if (mousePressed && mouseState.LeftButton == ButtonState.Released)
                    {
                        mousePressed = false;
                        BackPressed();
                    }
                }
                else
                {
                    // Entering the column cancels a pending outside press.
                    mousePressed = false;
                }
            }
        }

        public override void Draw(float deltaSeconds)
        {
            if (blackFade != null)
            {
                blackFade.Draw();
            }
        }

        public override void End()
        {
        }

        public override void BackPressed()
        {
            // Only the single bottom overlay starts fading off; this base version does nothing for
            // stacked popups.
            if (sceneManager.overlayScenes.Count == 1)
            {
                fadeOff = true;
            }
        }
    }
}
