/*
 * Abstract base for scenes: each subclass implements startup, per-frame update and draw, shutdown
 * and back-button handling.
 */
using ResourceManager;
using PhoenixForce.Source.Basics;

namespace PhoenixForce.Source.Menus
{
    public abstract class Scene
    {
        /// <summary>
        /// The base class never assigns this; Begin receives the manager.
        /// </summary>
        protected SceneManager sceneManager;

        public abstract void Begin(SceneManager sceneManager);
        public abstract void Update(float secondsElapsed);
        public abstract void Draw(float secondsElapsed);
        public abstract void End();
        public abstract void BackPressed();
    }
}
