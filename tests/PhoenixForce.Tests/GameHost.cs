using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Menus;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhoenixForce.Tests
{
    // Runs the real Game1 (under Xvfb) on one thread that owns its GL context,
    // and steps it a frame at a time through its own Update and Draw.
    public static class GameHost
    {
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "phoenixforce-tests-" + Environment.ProcessId);
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Game1 game;

        static GameHost()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
            thread.IsBackground = true;
            thread.Start();
        }

        public static Game1 Game
        {
            get
            {
                if (game == null)
                    Run(() => { game = new Game1(); game.RunOneFrame(); });
                return game;
            }
        }

        public static SceneManager Scenes
        {
            get { return SceneManager.GetInstance(); }
        }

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

        static readonly MethodInfo update = typeof(Game1).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly MethodInfo draw = typeof(Game1).GetMethod("Draw", BindingFlags.Instance | BindingFlags.NonPublic);

        // Steps the game for the given seconds, frame by frame.
        public static void Step(float seconds, float frame = 1 / 30f)
        {
            Game1 g = Game;
            Run(() =>
            {
                for (float t = 0; t < seconds; t += frame)
                {
                    GameTime time = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(frame));
                    update.Invoke(g, new object[] { time });
                    draw.Invoke(g, new object[] { time });
                }
            });
        }

        // Steps until the condition holds (checked each frame), failing after the given seconds.
        public static void StepUntil(Func<bool> condition, float seconds = 20)
        {
            for (float t = 0; !Run(condition); t += 1 / 30f)
            {
                Assert.True(t < seconds, "the game did not get there in " + seconds + " s");
                Step(1 / 30f);
            }
        }

        // Loads a scene through the doors, as the game does, and waits until it is shown.
        public static T Open<T>(T scene) where T : Scene
        {
            Game.ToString();
            Run(() => Scenes.LoadScene(scene));
            StepUntil(() => Scenes.currentScene == scene && Field<int>(Scenes, "transitionState") == 0);
            return scene;
        }

        public static void Started()
        {
            Game.ToString();
            StepUntil(() => Scenes.currentScene is StartScreen && Field<int>(Scenes, "transitionState") == 0);
        }

        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static) == null)
                type = type.BaseType;
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            Type type = owner.GetType();
            while (type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) == null)
                type = type.BaseType;
            Run(() => type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args));
        }
    }
}
