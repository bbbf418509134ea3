/*
 * Exercises basic building blocks directly rather than through menus: SpriteAnimated playback,
 * Text width fitting and glyph filtering, and the TimerActionManager queue. Each test first
 * touches GameHost.Game or opens a scene, then runs its body inside GameHost.Run. Assertions
 * follow the frames, scale, string or run list after explicit time steps, so every expected value
 * can be traced by hand.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Menus;
using Xunit;

namespace PhoenixForce.Tests
{
    public class RulesTests
    {
        /// <summary>
        /// Reads the sprite's private current frame index.
        /// </summary>
        static int Frame(SpriteAnimated sprite)
        {
            return GameHost.Field<int>(sprite, "currentFrame");
        }

        [Fact]
        public void AnimationsPlayLoopEndStopAndSpin()
        {
            GameHost.Game.ToString();
            GameHost.Run(() =>
            {
                SpriteAnimated sprite = new SpriteAnimated("WinScreen/star", Vector2.Zero, 1, 1);
                int ended = 0, wrapped = 0;
                // Animation 1 covers frames 2 to 5 at 10 per second without looping. Animation 2
                // loops frames 0 to 3. Animation 3 holds frame 6; its last argument of 10 is
                // turned into rotation per second, as the 0.5 s step below yields 5.
                sprite.RegisterAnimation(1, 2, 5, 10, false);
                sprite.RegisterAnimation(2, 0, 3, 10, true);
                sprite.RegisterAnimation(3, 6, 6, 30, true, 10);

                // Play jumps to the first frame, 2, at once. Six 0.1 s steps at 10 fps move
                // through 3, 4 and 5, then stay on 5, and the end callback fires only once.
                sprite.Play(1, false, () => ended++);
                Assert.Equal(2, Frame(sprite));
                for (int i = 0; i < 6; i++)
                    sprite.UpdateAnimation(0.1f);
                Assert.Equal(5, Frame(sprite));
                Assert.Equal(1, ended);

                // Five 0.1 s steps run 0, 1, 2, 3, wrap to 0, then reach 1. The callback fires
                // once, at the wrap.
                sprite.Play(2, false, () => wrapped++);
                for (int i = 0; i < 5; i++)
                    sprite.UpdateAnimation(0.1f);
                Assert.Equal(1, Frame(sprite));
                Assert.Equal(1, wrapped);
                // Playing the running animation again keeps the frame, while passing true restarts
                // it at frame 0.
                sprite.Play(2);
                Assert.Equal(1, Frame(sprite));
                sprite.Play(2, true);
                Assert.Equal(0, Frame(sprite));

                // GotoAndStop freezes the sprite, so a full second of updates leaves it on frame
                // 7.
                sprite.GotoAndStop(7);
                sprite.UpdateAnimation(1f);
                Assert.Equal(7, Frame(sprite));

                sprite.Play(3);
                sprite.rotation = 0;
                sprite.UpdateAnimation(0.5f);
                Assert.Equal(5f, sprite.rotation, 3);

                // Playing an id that was never registered throws from the animation dictionary
                // lookup.
                Assert.Throws<KeyNotFoundException>(() => sprite.Play(9));
            });
        }

        [Fact]
        public void TextShrinksToItsWidthAndSkipsCharactersTheFontLacks()
        {
            GameHost.Game.ToString();
            GameHost.Run(() =>
            {
                // The last argument caps the width at 50. The long string shrinks to a scale
                // between 0.05 and 0.5, while a single letter fits at full scale.
                Text text = new Text("A text far wider than fifty", Vector2.Zero, Text.Fonts.font24, Color.White, TextOrientation.center, 50);
                Assert.InRange(text.GetScale(), 0.05f, 0.5f);
                text.SetText("a");
                Assert.Equal(1f, text.GetScale());

                // Two characters the font lacks are appended. After a Draw inside a sprite batch,
                // RemoveUnavailableChars leaves only "ab".
                text.SetText("ab\u20ac\u4e2d");
                ResourceManager.ResourceManager.Instance.SpriteBatch.Begin();
                text.Draw();
                ResourceManager.ResourceManager.Instance.SpriteBatch.End();
                text.RemoveUnavailableChars();
                Assert.Equal("ab", GameHost.Field<string>(text, "text"));
            });
        }

        [Fact]
        public void TimedActionsRunOnceWhenDueAndMayAddOrClearActions()
        {
            GameHost.Open(new StartScreen());
            GameHost.Run(() =>
            {
                List<string> ran = new List<string>();
                // The first action is due at 0.5 s and queues a second one while it runs.
                TimerActionManager.NewAction(new TimerAction(0.5f, () =>
                {
                    ran.Add("first");
                    TimerActionManager.NewAction(new TimerAction(0.1f, () => ran.Add("added")));
                }));
                TimerActionManager.Update(0.3f);
                Assert.Empty(ran);
                // At 0.6 s the first action runs. The action it added is due 0.1 s later, on the
                // next update.
                TimerActionManager.Update(0.3f);
                Assert.Equal(new[] { "first" }, ran);
                TimerActionManager.Update(0.1f);
                Assert.Equal(new[] { "first", "added" }, ran);
                // A long update reruns nothing, so each action runs only once.
                TimerActionManager.Update(1f);
                Assert.Equal(2, ran.Count);

                // Both actions fall due in the same update. Clear inside the first drops the
                // second, which never runs even on a later update.
                TimerActionManager.NewAction(new TimerAction(0.1f, () => { ran.Add("clears"); TimerActionManager.Clear(); }));
                TimerActionManager.NewAction(new TimerAction(0.1f, () => ran.Add("cleared")));
                TimerActionManager.Update(0.2f);
                TimerActionManager.Update(0.2f);
                Assert.Equal(new[] { "first", "added", "clears" }, ran);
            });
        }
    }
}
