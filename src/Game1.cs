/*
 * Hosts the game loop and fits the picture to the monitor. Once the device exists,
 * CreateCustomResolution switches to the display's own size in full screen. It derives a scale
 * that maps a fixed logical height of 768 or 800 onto the real screen, and publishes the logical
 * size and inverse scale through Auxiliar. Each frame, Update reads the keyboard, sends a fresh
 * Escape press to the SceneManager and advances it. Draw then renders the scenes inside a single
 * SpriteBatch pass transformed by scaleMatrix. Focus changes are forwarded to the SceneManager
 * once LoadContent has created it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ResourceManager;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;

namespace PhoenixForce
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        public GraphicsDeviceManager _graphics;
        SpriteBatch _spriteBatch;
        private SceneManager sceneManager;
        private float scale;
        /// <summary>
        /// Set in the constructor so other code can reach the running game statically.
        /// </summary>
        public static Game1 instance;
        /// <summary>
        /// The previous frame's state is kept beside the current one so that a key counts only on
        /// the frame it goes down.
        /// </summary>
        public KeyboardState oldKeyboardState, currentKeyboardState;
        private ContentManager ContentEternal { get; set; }
        /// <summary>
        /// Maps logical coordinates to screen pixels for every sprite drawn in Draw; it stays at
        /// identity until CreateCustomResolution runs.
        /// </summary>
        Matrix scaleMatrix;

        public Game1()
        {
            _graphics = new GraphicsDeviceManager(this);
            _graphics.IsFullScreen = true;
            _graphics.PreferredBackBufferWidth = 1360;
            _graphics.PreferredBackBufferHeight = 768;
            IsMouseVisible = false;
            IsMouseVisible = true;
            Content.RootDirectory = "Content";
            // A second content manager with the same root, handed to the resource manager next to
            // the normal one.
            ContentEternal = new ContentManager(Content.ServiceProvider);
            ContentEternal.RootDirectory = "Content";
            
            scaleMatrix = Matrix.CreateScale(1f);
            scale = 1f;

            instance = this;
        }

        /// <summary>
        /// Adopts the monitor's current mode as the back buffer and scales the logical screen to
        /// it. For example, at 1920x1080 the height is at least 800, so scale = 1080/800 = 1.35,
        /// the logical size is round(1920/1.35) = 1422 by 800, and mouse input is multiplied by
        /// 1/1.35. At 1366x768 the target is 768, so the scale is 1 and the logical size equals the
        /// screen.
        /// </summary>
        public void CreateCustomResolution(bool reloadScreen = false)
        {
            _graphics.IsFullScreen = true;
            
            int width = _graphics.GraphicsDevice.Adapter.CurrentDisplayMode.Width;
            int height = _graphics.GraphicsDevice.Adapter.CurrentDisplayMode.Height;
            _graphics.PreferredBackBufferWidth = width;
            _graphics.PreferredBackBufferHeight = height;
            // Must run before the scale is derived, so the back buffer already matches the display
            // mode that width and height were read from.
            _graphics.ApplyChanges();
            
            float targetH = 768;
            if(height >= 800)
            {
                targetH = 800;
            }

            scale = height / targetH;

            Auxiliar.scale = 1f;
            Auxiliar.inverseScaleGraphic = 1f;
            // Graphics are scaled by the matrix, so only mouse positions need converting back into
            // logical units.
            Auxiliar.inverseScalePosition = 1f / scale;

            // The logical width keeps the monitor's aspect ratio, while the logical height always
            // comes out as targetH.
            int ttWidth = (int)Math.Round(width / (height / targetH));
            int ttHeight = (int)Math.Round(height / (height / targetH));

            scaleMatrix = Matrix.CreateScale(scale, scale, 1f);

            Auxiliar.SCREEN_WIDTH = ttWidth;
            Auxiliar.SCREEN_HEIGHT = ttHeight;

            // Null on the call from Initialize if LoadContent has not yet created the manager;
            // later calls also rescale its transitions.
            if(sceneManager != null)
            {
                sceneManager.SetTransitionScale();
            }
        }
        
        protected override void Initialize()
        {
            // Creates the graphics device, which CreateCustomResolution reads, and in XNA also
            // runs LoadContent.
            base.Initialize();
            CreateCustomResolution();
        }

        protected override void LoadContent()
        {
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            
            // The resource manager must be registered before SceneManager is built, because scenes
            // load assets through it.
            ResourceManager.ResourceManager.Instance.Register(_spriteBatch, Content, ContentEternal, GraphicsDevice);
            sceneManager = new SceneManager();
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            currentKeyboardState = Keyboard.GetState();
            // Acts only on the frame Escape goes down: a held key is ignored because
            // oldKeyboardState also shows it pressed.
            if (currentKeyboardState.IsKeyDown(Keys.Escape) && !oldKeyboardState.IsKeyDown(Keys.Escape))
            {
                // The scene manager decides whether Escape leaves the game or goes back one step.
                if (sceneManager.ShouldAskExit()){
                    // Quit
                    this.Exit();
                }else{
                    sceneManager.BackPressed();
                }
            }
            // Converts the milliseconds part of the frame time to seconds; a 16 ms frame gives
            // 0.016.
            float secondsElapsed = (gameTime.ElapsedGameTime.Milliseconds)/1000f;
            sceneManager.Update(secondsElapsed);
            base.Update(gameTime);
            // Saved last so the next frame compares against this one.
            oldKeyboardState = currentKeyboardState;
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // Immediate mode draws each sprite as it is submitted; the matrix scales all logical
            // coordinates to the real screen.
            _spriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null, scaleMatrix);
            float secondsElapsed = (gameTime.ElapsedGameTime.Milliseconds)/1000f;
            sceneManager.Draw(secondsElapsed);
            _spriteBatch.End();
        }

        protected override void OnDeactivated(Object sender, EventArgs args)
        {
            // Focus events can arrive before LoadContent has created the scene manager.
            if (sceneManager != null)
            {
                sceneManager.Deactivated();
            }
            base.OnDeactivated(sender, args);
        }

        protected override void OnActivated(Object sender, EventArgs args)
        {
            if (sceneManager != null)
            {
                sceneManager.Activated();
            }
            base.OnActivated(sender, args);
        }
    }
}
