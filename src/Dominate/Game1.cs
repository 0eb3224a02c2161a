/*
 * Hosts the game: sets up a full-screen 480x800 portrait display at a fixed update rate, registers
 * the four screen states and forwards every Update and Draw to the GameStateManager. The public
 * Engine, created with ply 1, is the game model that the playing screen reaches through the state
 * manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Dominate.States;

namespace Dominate
{
    public class Dominate : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        GameStateManager<Dominate> gameStateManager;

        /// <summary>
        /// Depth 1 makes the computer pick the move with the best immediate board score.
        /// </summary>
        public Engine gameEngine = new Engine(1);

        public Dominate()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
            graphics.IsFullScreen = true;
            graphics.PreferredBackBufferHeight = 800;
            graphics.PreferredBackBufferWidth = 480;
            Content.RootDirectory = "Content";

            // 333333 ticks of 100 ns is about 33.3 ms, roughly 30 updates per second.
            this.TargetElapsedTime = System.TimeSpan.FromTicks(333333);
        }

        public Viewport ViewPort
        {
            get { return GraphicsDevice.Viewport; }
        }

        protected override void Initialize()
        {
            // Only taps are reported; they are the only gesture the states read.
            TouchPanel.EnabledGestures = GestureType.Tap;

            spriteBatch = new SpriteBatch(GraphicsDevice);

            gameStateManager = new GameStateManager<Dominate>(this, graphics, spriteBatch);

            gameStateManager.RegisterState(GameStates.playingState, new PlayingState());
            gameStateManager.RegisterState(GameStates.aboutState, new HowToPlayState());
            gameStateManager.RegisterState(GameStates.menuState, new MenuState());
            gameStateManager.RegisterState(GameStates.gameOverState, new GameOverState());
            
            // Runs before base.Initialize, which in XNA calls LoadContent, so the menu's Activate
            // runs before any content is loaded.
            gameStateManager.ActivateState(GameStates.menuState);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            gameStateManager.LoadContent(Content);
        }

        protected override void UnloadContent()
        {
        }
        
        protected override void Update(GameTime gameTime)
        {
            gameStateManager.Update(gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            gameStateManager.Draw(gameTime);

            base.Draw(gameTime);
        }
    }
}
