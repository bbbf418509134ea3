/*
 * Runs one main scene plus a stack of overlay scenes, and swaps scenes behind a two-door curtain
 * animation. transitionState drives Update and Draw: 0 updates the top overlay or the main scene
 * and slides the doors open, 1 moves the doors closed until they call back, and 2 freezes the
 * scenes while TimerActionManager timers finish the swap. A scene change runs LoadScene first.
 * ChangeScene then ends all scenes and unloads content once the doors shut, ChangeScene2 follows
 * 0.2 s later, and FinishTransition 0.4 s after that. The constructor stores the instance that
 * GetInstance returns and starts at SplashScene.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using PhoenixForce.Source.Menus;
using ResourceManager;

namespace PhoenixForce.Source.Basics
{
    public class SceneManager
    {
        /// <summary>
        /// Set by the constructor, so the most recently constructed manager is the one reached
        /// through GetInstance.
        /// </summary>
        static SceneManager instance;

        public Scene currentScene = null;
        public List<Scene> overlayScenes;
        /// <summary>
        /// A deferred close request, acted on in Update right after the top overlay's own update,
        /// so an overlay can ask to close from inside its Update.
        /// </summary>
        private bool closeOverlayScene = false;

        private Transition transitionAnimation;

        int transitionState = 0;
        Action fakeTransitionFunction;
        /// <summary>
        /// Held between LoadScene and ChangeScene2, which begins it and makes it the current scene.
        /// </summary>
        Scene nextScene;

        public bool showAds = false;

        private class Transition

        {
            /// <summary>
            /// Door speed in unscaled screen units per second. At minorScaleX 1 on an 800-wide
            /// screen, the left door travels 400 units to close in about 0.13 s.
            /// </summary>
            private float SPEED = 3000 * Auxiliar.minorScaleX;
            private Texture2D leftDoorTexture;
            private Vector2 origin;
            private Vector2 scale;
            private Action callback;
            private Vector2 leftDoorPosition;
            private Vector2 rightDoorPosition;
            private float leftDoorLimitX;
            private bool playSFX;

            public Transition()
            {
                leftDoorTexture = ResourceManager.ResourceManager.Instance.GetDoorTexture();
                origin = new Vector2(leftDoorTexture.Width / 2.0f, leftDoorTexture.Height / 2.0f);
                // Each door is stretched to half the scaled screen width and the full scaled
                // height, so the two doors together cover the screen when closed.
                scale = new Vector2((Auxiliar.SCREEN_WIDTH * Auxiliar.scale / 2.0f) / leftDoorTexture.Width, (Auxiliar.SCREEN_HEIGHT * Auxiliar.scale / 1.0f) / leftDoorTexture.Height);
            }

            /// <summary>
            /// Repeats the constructor's scale calculation; call it after Auxiliar.scale or the
            /// screen size changes.
            /// </summary>
            public void ResetScale()
            {
                scale = new Vector2((Auxiliar.SCREEN_WIDTH * Auxiliar.scale / 2.0f) / leftDoorTexture.Width, (Auxiliar.SCREEN_HEIGHT * Auxiliar.scale / 1.0f) / leftDoorTexture.Height);    
            }

            public void CloseDoors(Action finishedAnimation)
            {
                // Play sound
                if (SettingsScreen.settings[0] > 0)
                    ResourceManager.ResourceManager.GetInstance().PlayDoorSound();

                callback = finishedAnimation;

                // Doors start just off screen, with their centres a quarter width outside each
                // edge: on an 800-wide screen the left centre is at -200 and the right at 1000.
                leftDoorPosition.X = 0 - Auxiliar.SCREEN_WIDTH / 4.0f;
                leftDoorPosition.Y = Auxiliar.SCREEN_HEIGHT / 2.0f;

                rightDoorPosition.X = Auxiliar.SCREEN_WIDTH + Auxiliar.SCREEN_WIDTH / 4.0f;
                rightDoorPosition.Y = Auxiliar.SCREEN_HEIGHT / 2.0f;

                // The closed position of the left centre is W/4 (200 for 800 wide); the right door
                // closes at the mirror point W - W/4 (600).
                leftDoorLimitX = Auxiliar.SCREEN_WIDTH / 2.0f - Auxiliar.SCREEN_WIDTH / 4.0f;
            }

            public void MoveClosingDoors(float deltaSeconds)
            {
                // Exact equality works because the move below clamps X to the limit. The first
                // frame at the limit only arms playSFX, so the callback fires one frame later. It
                // then fires every frame until the callback moves transitionState off 1.
                if (leftDoorPosition.X == leftDoorLimitX)
                {
                    if (!playSFX)
                    {
                        playSFX = true;
                    }
                    else
                        callback();
                }
                else
                {
                    leftDoorPosition.X += SPEED * deltaSeconds;
                    rightDoorPosition.X -= SPEED * deltaSeconds;

                    // Clamps on overshoot: from 190 with a 20-unit step, the left door would reach
                    // 210 and is set back to 200, and the right door to 600.
                    if (leftDoorPosition.X >= leftDoorLimitX)
                    {
                        leftDoorPosition.X = leftDoorLimitX;
                        rightDoorPosition.X = Auxiliar.SCREEN_WIDTH - leftDoorLimitX;
                    }
                }
            }

            public void MoveOpeningDoors(float deltaSeconds)
            {
                // playSFX was armed when the doors closed, so the gate sound plays once on the
                // first opening frame. The volume is the sound setting divided by 3, so a setting
                // of 2 gives about 0.67.
                if (playSFX)
                {
                    // sfx
                    if (SettingsScreen.settings[0] > 0)
                        ResourceManager.ResourceManager.GetInstance().LoadSound("Transition/gateSFX2").Play(SettingsScreen.settings[0] / 3.0f, 0f, 0f);

                    playSFX = false;
                }

                // The doors keep moving until the left centre passes -limit - 10 (-210 for 800
                // wide), where each door is fully off screen. Draw uses the same bound to stop
                // drawing them.
                if (leftDoorPosition.X >= (-leftDoorLimitX-10f))
                {
                    leftDoorPosition.X -= SPEED * deltaSeconds;
                    rightDoorPosition.X += SPEED * deltaSeconds;
                }
            }

            public void Draw()
            {
                if (leftDoorPosition.X >= (-leftDoorLimitX - 10f))
                {
                    // Positions are kept in unscaled units and scaled here; the right door reuses
                    // the same texture, mirrored.
                    ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(leftDoorTexture, leftDoorPosition * Auxiliar.scale, null, Color.White, 0.0f, origin, scale, SpriteEffects.None, 0.0f);
                    ResourceManager.ResourceManager.Instance.SpriteBatch.Draw(leftDoorTexture, rightDoorPosition * Auxiliar.scale, null, Color.White, 0.0f, origin, scale, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }
        }

        /// <summary>
        /// Returns null until a SceneManager has been constructed.
        /// </summary>
        public static SceneManager GetInstance()
        {
            if (instance != null)
            {
                return instance;
            }
            return null;
        }

        public SceneManager()
        {
            instance = this;
            transitionAnimation = new Transition();
            overlayScenes = new List<Scene>();
            currentScene = new SplashScene();
            // The splash scene begins immediately, without a door transition.
            currentScene.Begin(this);
        }

        /// <summary>
        /// Builds a fresh object of the current scene's runtime type through its public
        /// parameterless constructor and loads it with the normal transition. Activator throws if
        /// the type has no such constructor.
        /// </summary>
        public void RestartScreen()
        {
            Type type = currentScene.GetType();
            LoadScene((Scene)Activator.CreateInstance(type));
        }

        public void LoadScene(Scene newScene)
        {
            // Requests that arrive while the doors are closing are dropped, so the first request
            // wins; doorMovements counts only the accepted ones.
            if (transitionState != 1)
            {
                transitionState = 1;
                transitionAnimation.CloseDoors(ChangeScene);
                nextScene = newScene;
                Auxiliar.doorMovements++;
            }
        }

        /// <summary>
        /// Closes the doors, runs function while they are shut, and reopens them 0.25 s later
        /// without replacing any scene. Unlike LoadScene, it does not check transitionState, so it
        /// restarts a closing animation already in progress.
        /// </summary>
        public void FakeTransition(Action function)
        {
            transitionState = 1;
            transitionAnimation.CloseDoors(FakeChangeScene);
            fakeTransitionFunction = function;
        }

        /// <summary>
        /// The new overlay goes on top of the stack and begins at once; only the top overlay
        /// receives Update and BackPressed.
        /// </summary>
        public void LoadOverlayScene(Scene newScene)
        {
            overlayScenes.Add(newScene);
            newScene.Begin(this);
        }

        public void CloseOverlayScene()
        {
            closeOverlayScene = true;
        }

        /// <summary>
        /// Removes the top overlay immediately and without calling End, unlike CloseOverlayScene.
        /// </summary>
        public void HideOverlayScene()
        {
            if(overlayScenes.Count > 0)
                overlayScenes.RemoveAt(overlayScenes.Count-1);
        }

        public void Update(float deltaSeconds)
        {
            MenuMusicManager.GetInstance().Update(deltaSeconds);

            if (transitionState == 1)
            {
                transitionAnimation.MoveClosingDoors(deltaSeconds);
            }
            else if (transitionState == 0)
            {
                // While any overlay is open, the main scene is not updated, so it stays paused
                // under the overlay.
                if (overlayScenes.Count > 0)
                {
                    overlayScenes[overlayScenes.Count - 1].Update(deltaSeconds);

                    // The close request is honoured only here, after the top overlay's update, and
                    // it removes whichever overlay is then on top.
                    if (closeOverlayScene)
                    {
                        closeOverlayScene = false;
                        if (overlayScenes.Count > 0)
                        {
                            overlayScenes[overlayScenes.Count - 1].End();
                            overlayScenes.RemoveAt(overlayScenes.Count - 1);
                        }
                    }
                }
                else
                {
                    currentScene.Update(deltaSeconds);
                }

                // Runs on every idle frame; once the doors are fully open, it only checks the
                // bound and moves nothing.
                transitionAnimation.MoveOpeningDoors(deltaSeconds);
            }

            // Timers advance in every state, which is what carries state 2 on to ChangeScene2 and
            // FinishTransition.
            TimerActionManager.Update(deltaSeconds);
        }

        public void Draw(float deltaSeconds)
        {
            if (transitionState == 0)
            {
                if (overlayScenes.Count > 0)
                {
                    currentScene.Draw(0);

                    // Scenes beneath the top one are drawn with a delta of 0, so they appear
                    // frozen; only the top one gets the real delta.
                    for (int i = 0; i < overlayScenes.Count - 1; i++)
                        overlayScenes[i].Draw(0);

                    overlayScenes[overlayScenes.Count - 1].Draw(deltaSeconds);
                }
                else
                {
                    currentScene.Draw(deltaSeconds);
                }
            }
            else
            {
                // currentScene is null between ChangeScene and ChangeScene2, which is why it is
                // checked here.
                if (currentScene != null)
                {
                    currentScene.Draw(0);
                }

                if (overlayScenes.Count > 0)
                {
                    for (int i = 0; i < overlayScenes.Count - 1; i++)
                        overlayScenes[i].Draw(0);

                    overlayScenes[overlayScenes.Count - 1].Draw(deltaSeconds);
                }
            }

            // The doors are drawn last so they cover every scene.
            transitionAnimation.Draw();
        }

        private void FakeChangeScene()
        {
            // Setting state 2 before function runs stops MoveClosingDoors from calling back again
            // on later frames.
            transitionState = 2;
            fakeTransitionFunction.Invoke();

            TimerActionManager.NewAction(new TimerAction(0.25f, FinishTransition));
        }

        private void ChangeScene()
        {
            if (currentScene != null)
            {
                currentScene.End();
                currentScene = null;
            }
            closeOverlayScene = false;
            // Every overlay is ended and dropped, and any pending close request is discarded, so
            // the new scene starts with an empty stack.
            foreach (var scene in overlayScenes)
                scene.End();
            overlayScenes.Clear();
            transitionState = 2;
            // Sounds and the content manager are released while the doors hide the screen, and a
            // full collection runs before the next scene loads its own assets 0.2 s later.
            SoundManager.UnloadAll();

            ResourceManager.ResourceManager.Instance.UnloadContentManager();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            TimerActionManager.NewAction(new TimerAction(0.2f, ChangeScene2));
        }

        private void ChangeScene2()
        {
            nextScene.Begin(this);
            currentScene = nextScene;

            // The doors stay shut for another 0.4 s before they start to open.
            TimerActionManager.NewAction(new TimerAction(0.4f, FinishTransition));
        }

        private void FinishTransition()
        {
            transitionState = 0;
        }

        /// <summary>
        /// The back button goes to the top overlay if there is one, otherwise to the main scene.
        /// </summary>
        public void BackPressed()
        {
            if (overlayScenes.Count == 0)
            {
                if(currentScene != null)
                    currentScene.BackPressed();
            }
            else
            {
                overlayScenes[overlayScenes.Count - 1].BackPressed();
            }
        }

        public void Activated()
        {
            CheckExternalMusic();
        }

        public static void CheckExternalMusic()
        {
            // MediaPlayer.GameHasControl is false while the user's own music is playing, and in
            // that case game music is flagged as blocked.
            if (Microsoft.Xna.Framework.Media.MediaPlayer.GameHasControl)
                GameScene.MusicManager.externalBlockMusic = false;
            else
                GameScene.MusicManager.externalBlockMusic = true;
        }

        public void Deactivated()
        {
            // The game pauses on losing focus only during a battle, with no overlay open and no
            // transition under way.
            if (currentScene != null && currentScene is GameScene.Battle && overlayScenes.Count == 0 && transitionState == 0)
            {
                GameScene.Battle battle = (GameScene.Battle)currentScene;
                battle.flagPause = true;
            }
        }

        public bool ShouldAskExit()
        {
            // True only on the start or splash screen with no overlay open.
            if (currentScene != null && (currentScene is StartScreen || currentScene is SplashScene))
            {
                if (overlayScenes.Count == 0)
                    return true;
            }

            return false;
        }

        public void SetTransitionScale()
        {
            transitionAnimation.ResetScale();   
        }
    }
}
