/*
 * Starts one background thread that runs queued actions. Run queues work, blocks until it is done
 * and rethrows any failure. The static constructor redirects data and link-opener output into a
 * per-process temp folder and puts an xdg-open script first on PATH. Game creates Game1 lazily on
 * that thread. Step calls Update and Draw by reflection with a fixed frame time, and StepUntil,
 * Open and Click build on Run and Step. Field, SetField and Call reach private members by
 * reflection.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Basics.Sprites;
using PhoenixForce.Source.Menus;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhoenixForce.Tests
{
    // Runs the real Game1 (under Xvfb) on one thread that owns its GL context,
    // and steps it a frame at a time through its own Update and Draw.
    public static class GameHost
    {
        /// <summary>
        /// The process id in the name keeps separate test runs from sharing a folder.
        /// </summary>
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "phoenixforce-tests-" + Environment.ProcessId);
        public static readonly string LinkRecord = Path.Combine(SaveFolder, "links.txt");
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Game1 game;

        static GameHost()
        {
            // Data written under XDG_DATA_HOME lands in the temp folder rather than the user's
            // home.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            // LinkRecorded reads this same path.
            Environment.SetEnvironmentVariable("XDG_OPEN_RECORD", LinkRecord);
            string stubs = AppContext.BaseDirectory;
            // Climbs from the output folder until a folder holds stubs/xdg-open. BaseDirectory
            // ends in '/', so the trim makes GetDirectoryName go up a level. At the root it yields
            // null and Path.Combine throws.
            while (!File.Exists(Path.Combine(stubs, "stubs", "xdg-open")))
                stubs = Path.GetDirectoryName(stubs.TrimEnd('/'));
            // ':' is the Unix PATH separator, and the script's folder comes before every system
            // one.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            // Relative paths such as "Content/Levels.xml" resolve against the test output folder.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            // The only consumer of work. Every game call runs on it, and being a background thread
            // it does not keep the process alive.
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.Start();
        }

        public static Game1 Game
        {
            get
            {
                if (game == null)
                {
                    // The game is built and run one frame on the game thread, then the host waits
                    // for the start screen with no transition.
                    Run(() => { game = new Game1(); game.RunOneFrame(); });
                    StepUntil(() => Scenes.currentScene is StartScreen && Idle);
                }
                return game;
            }
        }

        public static SceneManager Scenes
        {
            get { return SceneManager.GetInstance(); }
        }

        /// <summary>
        /// The captured error and the always-set event keep the caller from hanging, and the
        /// original exception becomes the inner one. Calling Run from inside a queued action
        /// deadlocks, since the single thread would wait on itself; this also holds for Call and
        /// StepUntil.
        /// </summary>
        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null)
                throw new Exception("in the game thread", error);
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Run(() => { result = func(); });
            return result;
        }

        /// <summary>
        /// Update and Draw are protected overrides, hence NonPublic.
        /// </summary>
        static readonly MethodInfo update = typeof(Game1).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo draw = typeof(Game1).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic);

        // Steps the game for the given seconds, frame by frame.
        public static void Step(float seconds, float frame = 1 / 30f)
        {
            Game1 g = Game;
            Run(() =>
            {
                // Float steps give roughly seconds / frame frames, and Step(1/30f) runs exactly
                // one. Each GameTime has zero total time and elapsed time equal to frame.
                for (float t = 0; t < seconds; t += frame)
                {
                    GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(frame));
                    try
                    {
                        update.Invoke(g, new object[] { time });
                        draw.Invoke(g, new object[] { time });
                    }
                    catch
                    {
                        // leave the sprite batch closed for the next test
                        try { Field<Microsoft.Xna.Framework.Graphics.SpriteBatch>(g, "_spriteBatch").End(); } catch (InvalidOperationException) { }
                        // End throws InvalidOperationException when no batch is open, which is
                        // ignored; the original failure is then rethrown.
                        throw;
                    }
                }
            });
        }

        // Steps until the condition holds (checked each frame), failing after the given seconds.
        public static void StepUntil(Func<bool> condition, float seconds = 20)
        {
            // The condition runs on the game thread before each frame, so a condition already true
            // runs no frame. t counts 1/30 s per frame toward the limit.
            for (float t = 0; !Run(condition); t += 1 / 30f)
            {
                Assert.True(t < seconds, "the game did not get there in " + seconds + " s");
                Step(1 / 30f);
            }
        }

        // Loads a scene through the doors, as the game does, and waits until it is shown.
        public static T Open<T>(T scene) where T : Scene
        {
            // Only forces the lazy game creation.
            Game.ToString();
            Run(() => Scenes.LoadScene(scene));
            StepUntil(() => Scenes.currentScene == scene && Idle);
            return scene;
        }

        // Clicks a button as a player does: the pointer rests on it, pressed there before (the button's own "over"),
        // and the next frame's scene Update reads the release from the mouse and hands it to the button.
        public static void Click(object button)
        {
            Run(() =>
            {
                // Needs a public sprite property. Its logical position is turned into rounded
                // window pixels.
                SpriteAbstract sprite = (SpriteAbstract)button.GetType().GetProperty("sprite").GetValue(button);
                Vector2 at = sprite.position / Auxiliar.inverseScalePosition;
                Mouse.SetPosition((int)Math.Round(at.X), (int)Math.Round(at.Y));
                Type type = button.GetType();
                // Finds over on the button's type or a base type. If no type declares it, type
                // becomes null and the loop throws.
                while (type.GetField("over", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                    type = type.BaseType;
                type.GetField("over", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(button, true);
            });
            Step(1 / 30f);
        }

        // Waits for the link opener to record a link.
        public static bool LinkRecorded(string link)
        {
            // Polls about 5 s in 50 ms sleeps, because the link opener writes the file from its
            // own process.
            for (int i = 0; i < 100; i++, Thread.Sleep(50))
                if (File.Exists(LinkRecord) && File.ReadAllText(LinkRecord).Contains(link))
                    return true;
            return false;
        }

        // No door transition in progress.
        public static bool Idle
        {
            get { return Field<int>(Scenes, "transitionState") == 0; }
        }

        public static Scene Overlay
        {
            // The last overlay is the topmost one.
            get { return Scenes.overlayScenes.Count > 0 ? Scenes.overlayScenes[Scenes.overlayScenes.Count - 1] : null; }
        }

        /// <summary>
        /// GetField misses private fields declared on base types, so the lookup climbs the chain,
        /// and an unknown name ends in a NullReferenceException. It reads on the calling thread,
        /// not through Run.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static) == null)
                type = type.BaseType;
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(owner);
        }

        public static void SetField(Type type, string name, object value)
        {
            // Static fields only, looked up on the given type alone.
            type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);
        }

        public static object Call(object owner, string method, params object[] args)
        {
            Type type = owner.GetType();
            while (type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                type = type.BaseType;
            // The method is looked up on the test thread and invoked on the game thread. Overloads
            // with the same name make GetMethod throw AmbiguousMatchException.
            return Run(() => type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args));
        }
    }
}
