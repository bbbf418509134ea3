/*
 * Shows the game-over screen, built one screen height above view and slid down into place. Players
 * can pick one of five phoenix buttons to replay or press the exit button to return to the world
 * map. Picking a phoenix records the choice, locks the other buttons, and after 0.3 seconds runs
 * the level-reset action given at construction through a scene transition. Reset moves everything
 * back above the screen so the same instance can be shown again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.GameScene;
using PhoenixForce.Source.Menus;

namespace PhoenixForce.Source.Menus
{
    
    public class LoseScreen : Scene
    {
        Sprite frame;
        Sprite heart;
        Button exitButton;

        /// <summary>
        /// -1 means the slide-in is still running, and 0 means the frame has arrived.
        /// </summary>
        int buildingStep;
        float buildingTimer;
        /// <summary>
        /// This is the distance still to slide, starting at one screen height.
        /// </summary>
        float toMoveFrame;

        Action ResetLevel;

        System.Collections.Generic.List<PhoenixButton> phoenixes;
        bool phoenixSelected;
        public LoseScreen(Action resetLevel)
        {
            buildingStep = -1;
            Game1.instance.IsMouseVisible = true;
            buildingTimer = 0;
            ResetLevel = resetLevel;
            // The Y value is negative, which places the centre above the visible screen ready for
            // the slide.
            Vector2 center = new Vector2(Auxiliar.SCREEN_WIDTH / 2.0f, -Auxiliar.SCREEN_HEIGHT / 2.0f);
            frame = new Sprite("WinScreen/frame", center);
            heart = new Sprite("LoseScreen/lifeIcon", center + new Vector2(0, -145));

            toMoveFrame = Auxiliar.SCREEN_HEIGHT;

            
            phoenixes = new System.Collections.Generic.List<PhoenixButton>();

            for (int i = 1; i <= 3; i++)
            {
                // The top row holds phoenixes 1–3 at x offsets -130, 0 and 130. The bottom row
                // holds 4 and 5 at -65 and 65, which sits them between the top buttons.
                phoenixes.Add(new PhoenixButton(i, center + new Vector2((130) * (i - 2),60),
                    SelectPhoenix));
            }
            for (int i = 4; i <= 5; i++)
            {
                phoenixes.Add(new PhoenixButton(i, center + new Vector2((130) * (i - 5)+65, 195),
                    SelectPhoenix));
            }
            exitButton = new Button("menu", center + new Vector2(0, 320), Exit);

            SoundManager.Load("Buttons/whoosh");
        }
        int SelectPhoenix(int id)
        {
            Auxiliar.selectedPhoenix = id;
            TimerActionManager.NewAction(new TimerAction(0.3f, Replay));
            phoenixSelected = true;
            // The return value only satisfies the Func<int,int> callback type.
            return 1;

        }
        public override void Begin(SceneManager sceneManager)
        {
            // This re-enables the phoenix buttons each time the screen is shown.
            phoenixSelected = false;
            this.sceneManager = sceneManager;

            SoundManager.Play("Buttons/whoosh", 1, 0);

        }
        public void Reset()
        {
            // This acts only once the slide has reached step 0. Moving every element up by one
            // screen height returns the frame to its start above the screen, so the next Update
            // slides it in again.
            if (buildingStep != -1)
            {
                toMoveFrame = Auxiliar.SCREEN_HEIGHT;
                buildingStep = -1;
                buildingTimer = 0;

                float deltaPos = -Auxiliar.SCREEN_HEIGHT;

                foreach (PhoenixButton item in phoenixes)
                {
                    item.MoveY(deltaPos);
                }
                frame.position.Y += deltaPos;
                heart.position.Y += deltaPos;
                exitButton.MoveY(deltaPos);
                exitButton.Reset();
                foreach (PhoenixButton item in phoenixes)
                {
                    item.Reset();
                }

            }
        }
        public override void Update(float deltaSeconds)
        {
            MouseState mouseState = Mouse.GetState();
            exitButton.Update(mouseState);

            // After a pick, the phoenix buttons stop reacting, but the exit button stays live.
            if (!phoenixSelected)
            {
                foreach (PhoenixButton item in phoenixes)
                {
                    item.Update(mouseState);
                }
            }
            
            buildingTimer += deltaSeconds;
            float deltaPos;
            switch (buildingStep)
            {
                case -1:
                    // Each step covers a fraction of the remaining gap, dt·15, so the slide eases
                    // out. With a gap of 720 at dt = 1/60, the first step is 180 pixels.
                    deltaPos = (Auxiliar.SCREEN_HEIGHT / 2.0f - frame.position.Y) * deltaSeconds * 15;
                    // The step is capped at the remaining distance so the frame never passes the
                    // centre. Reaching that cap ends the slide.
                    if (deltaPos >= toMoveFrame)
                    {
                        deltaPos = toMoveFrame;
                        buildingStep = 0;
                        buildingTimer = 0;
                    }
                    toMoveFrame -= deltaPos;
                    frame.position.Y += deltaPos;
                    heart.position.Y += deltaPos;
                    exitButton.MoveY(deltaPos);
                    foreach (PhoenixButton item in phoenixes)
                    {
                        item.MoveY(deltaPos);
                    }
                    break;
                default:
                    break;
            }

            

        }
        public override void Draw(float deltaSeconds)
        {
            frame.Draw();
            heart.Draw();
            exitButton.Draw(deltaSeconds);

            foreach (PhoenixButton item in phoenixes)
            {
                item.Draw(deltaSeconds);
            }
        }
        public override void End()
        {
            // The check lets End run a second time without touching elements that were already
            // cleared.
            if (frame != null)
            {
                frame = frame.Clear();
                heart = heart.Clear();
                exitButton.Clear();
                foreach (PhoenixButton item in phoenixes)
                {
                    item.Clear();
                }
                phoenixes.Clear();
            }
        }
        public override void BackPressed()
        {
            Exit();
        }
        private void Exit()
        {
            sceneManager.LoadScene(new WorldMap());
        }
        private void Replay()
        {
            // The transition runs the reset action supplied by the level.
            sceneManager.FakeTransition(ResetLevel);
        }
    }
}
