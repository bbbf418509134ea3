/*
 * Turns mouse or keyboard input into a per-frame movement vector that pulls the player ship toward
 * a target point. In GetMovement, KeyboardMovement first places the target one step from the
 * player along the pressed direction and switches the scheme to keyboard; otherwise, under the
 * mouse scheme, the target follows the cursor. TupaCondition, GetFingerDistance and Draw read the
 * keyBoardInUse and focusInUse flags that GetMovement last set, and TupaCondition's stop flag in
 * turn blocks movement. SetActive must run before any non-zero movement is returned.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.GameScene.Basics;
using PhoenixForce.Source.GUI;
using PhoenixForce.Source.Managers;

namespace PhoenixForce.Source.GameScene.Controls
{
    class OmniControl
    {
        /// <summary>
        /// The target is in unscaled game coordinates; the mouse position is multiplied by
        /// inverseScalePosition before it is stored here.
        /// </summary>
        Vector2 targetPoint;
        /// <summary>
        /// maxSpeed is 480 per second times the engine upgrade multiplier. It caps movement per
        /// frame except for phoenix 3.
        /// </summary>
        float maxSpeed;
        Sprite crossMark;
        bool touched;
        public bool active;
        SpriteSuper mouseHint;
        /// <summary>
        /// Static so that once the hint is dismissed, later OmniControl instances don't create it
        /// again.
        /// </summary>
        static bool showMouseHint=true;
        Vector2 targetShift;

        /// <summary>
        /// Keyboard step in units per frame, not per second: 6 normally, or 6 × 0.45 = 2.7 while a
        /// focus key is held.
        /// </summary>
        float keyBoardSpeed;
        /// <summary>
        /// stop is set while TupaCondition reports a halt, and it keeps GetMovement returning zero.
        /// </summary>
        private bool stop;
        private bool keyBoardInUse;

        private bool focusInUse;

        public OmniControl(int shift)
        {
            crossMark = new Sprite("Controls/crossMark",Vector2.Zero);
            touched = false;
            targetPoint = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT * 0.75f);
            targetShift = new Vector2(0, -shift);
            maxSpeed = 480*Auxiliar.GetUpgradedMultiplier(EngineUpgrade.omniControlSpeedBoost);
            // The mouse hint is created only for phoenix 3 under the mouse scheme, and only until
            // it has been dismissed once.
            if (Auxiliar.selectedPhoenix==3&&showMouseHint && Auxiliar.controlScheme==Scheme.Mouse)
            {
                mouseHint = new SpriteSuper("Controls/mouseHint", new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT / 2f), 1, 0);
                mouseHint.SetScale(Auxiliar.scale);
            }
            keyBoardSpeed = 6;
        }

        public bool TupaCondition(MouseState mouse)
        {
            // A held focus key halts ahead of every other check.
            if(focusInUse)
            {
                stop = true;
                return true;
            }
            // Keyboard movement never halts, and ending a halt here also dismisses the hint.
            if (keyBoardInUse)
            {
                if (stop)
                {
                    mouseHint = null;
                    showMouseHint = false;
                }
                stop = false;
                return false;
            }
            if (Auxiliar.controlScheme == Scheme.Mouse)
            {
                if (mouse.LeftButton == ButtonState.Pressed)
                {
                    stop = true;
                    return true;
                }
                // The hint goes away the first time a halt ends, i.e. when the button is released
                // after a press.
                if (stop)
                {
                    mouseHint = null;
                    showMouseHint = false;
                }
                stop = false;
                return false;
            }
            else //scheme keyboard
            {
                // The keyboard scheme with no movement keys never halts.
                return false;
            }
        }


        /// <summary>
        /// Reads arrows/WASD into a direction and the focus keys into focusInUse. It returns true
        /// whenever any movement key is down, even if opposite keys cancel out.
        /// </summary>
        bool KeyboardMovement()
        {
            bool keyboardEntry = false;
            Vector2 direction = new Vector2();
            if(Game1.instance.currentKeyboardState.IsKeyDown(Keys.Left) || Game1.instance.currentKeyboardState.IsKeyDown(Keys.A))
            {
                keyboardEntry = true;
                direction.X -= 1;
            }
            if (Game1.instance.currentKeyboardState.IsKeyDown(Keys.Right) || Game1.instance.currentKeyboardState.IsKeyDown(Keys.D))
            {
                keyboardEntry = true;
                direction.X += 1;
            }
            if (Game1.instance.currentKeyboardState.IsKeyDown(Keys.Up) || Game1.instance.currentKeyboardState.IsKeyDown(Keys.W))
            {
                keyboardEntry = true;
                direction.Y -= 1;
            }
            if (Game1.instance.currentKeyboardState.IsKeyDown(Keys.Down) || Game1.instance.currentKeyboardState.IsKeyDown(Keys.S))
            {
                keyboardEntry = true;
                direction.Y += 1;
            }

            if (Game1.instance.currentKeyboardState.IsKeyDown(Keys.Space) 
                || Game1.instance.currentKeyboardState.IsKeyDown(Keys.LeftControl) 
                || Game1.instance.currentKeyboardState.IsKeyDown(Keys.RightControl) 
                || Game1.instance.currentKeyboardState.IsKeyDown(Keys.LeftShift) 
                || Game1.instance.currentKeyboardState.IsKeyDown(Keys.RightShift))
            {
                focusInUse = true;
            }
            else
            {
                focusInUse = false;
            }

            // Opposite keys give length 0, so no target is set though the method still returns
            // true. Diagonals are normalized: (1,1) becomes about (0.707,0.707), then × 6.
            if (keyboardEntry&&direction.Length() >= 1)
            {
                direction.Normalize();
                if(focusInUse)
                {
                    direction *= keyBoardSpeed * 0.45f;
                }
                else
                {
                    direction *= keyBoardSpeed;
                }
                Auxiliar.controlScheme = Scheme.KeyBoard;
                // The target is one step from the player, so the gap GetMovement sees is 6 long,
                // or 2.7 with focus. At 60 fps with maxSpeed 480 the cap is 8, so that step is not
                // cut.
                targetPoint = EnemyBulletFactory.playerRef.GetPosition() + direction;
                touched = true;
                // Keyboard input switches the scheme and hides the cursor; nothing here switches
                // it back.
                Game1.instance.IsMouseVisible = false;
            }
            return keyboardEntry;
        }


        /// <summary>
        /// Returns the player position minus the target. If that is longer than maxSpeed ×
        /// deltaSeconds and the phoenix isn't 3, it is cut to that length.
        /// </summary>
        public Vector2 GetMovement(MouseState mouseState, float deltaSeconds)
        {
            // Reset each frame before anything reads it.
            keyBoardInUse = false;
            if (KeyboardMovement())
            {
                keyBoardInUse = true;
            }
            else
            {
                if (Auxiliar.controlScheme == Scheme.Mouse)
                {
                    targetPoint = new Vector2(mouseState.X, mouseState.Y) * Auxiliar.inverseScalePosition;
                    crossMark.position = targetPoint;
                    touched = true;
                }
            }
            // Movement needs SetActive and a first target, and stays zero while stop is set.
            if (active && touched&&!stop)
            {
                Vector2 shipSpeed = EnemyBulletFactory.playerRef.GetPosition() - targetPoint;
                // With maxSpeed 480 and deltaSeconds 0.02 the cap is 9.6, so a 30-unit gap returns
                // a vector 9.6 long. Phoenix 3 skips the cap and returns the whole gap.
                if (maxSpeed * deltaSeconds < shipSpeed.Length() && Auxiliar.selectedPhoenix!=3)
                {
                    Vector2 auxVector = shipSpeed;
                    auxVector.Normalize();
                    auxVector *= maxSpeed * deltaSeconds;
                    // While capped, the cross mark eases toward the target by 20 × deltaSeconds of
                    // the remaining gap, e.g. 0.4 of it at 0.02 s.
                    shipSpeed = crossMark.position - targetPoint;
                    crossMark.position -= shipSpeed * deltaSeconds * 20; //time is a way of making the speed values correctly
                    return auxVector;
                }
                else
                {
                    Vector2 auxVector = shipSpeed;
                    // Within the cap the mark snaps straight to the target.
                    crossMark.position = targetPoint;
                    return auxVector;
                }
            }
            return Vector2.Zero;
        }

        /// <summary>
        /// Under keyboard input this returns fixed values, 1 with focus and 100 without, instead of
        /// a real gap; otherwise it returns the player-to-target distance.
        /// </summary>
        public float GetFingerDistance()
        {
            if (keyBoardInUse)
            {
                if (focusInUse)
                {
                    return 1;
                }
                return 100;
            }
            return (EnemyBulletFactory.playerRef.GetPosition() - targetPoint).Length();
        }

        public void Clear()
        {
        }

        public void Draw()
        {
            // The cross mark is hidden during keyboard movement. The hint is drawn whenever it
            // exists.
            if (touched && active&&!keyBoardInUse)
            {
                crossMark.Draw();
            }
            if (mouseHint!=null)
            {
                mouseHint.Draw();
            }
        }

        /// <summary>
        /// Restores the start target at the horizontal centre and 75% of the height. SetActive and
        /// new input are needed before movement resumes.
        /// </summary>
        public void Reset()
        {
            touched = false;
            active = false;
            targetPoint = new Vector2(Auxiliar.SCREEN_WIDTH / 2f, Auxiliar.SCREEN_HEIGHT * 0.75f);
        }

        /// <summary>
        /// If there is no target yet, the target and mark start on the player, so the first
        /// GetMovement returns zero instead of pulling toward the default point.
        /// </summary>
        public void SetActive()
        {
            active = true;
            if (!touched)
            {
                crossMark.position = EnemyBulletFactory.playerRef.GetPosition();
                targetPoint = EnemyBulletFactory.playerRef.GetPosition();
            }
        }

    }
}
