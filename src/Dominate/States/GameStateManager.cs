/*
 * Keeps a registry of screen states keyed by GameStates and forwards Update and Draw to whichever
 * state is active. Registering a state also gives it a back reference to this manager. LoadContent
 * then loads every registered state. ActivateState switches screens or exits the game, and
 * ActivatePreviousState maps the current screen to where going back should lead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;



namespace Dominate.States
{
    public enum GameStates
    {
        aboutState,
        playingState,
        gameOverState,
        menuState,
        /// <summary>
        /// Activating quit exits the game instead of selecting a state.
        /// </summary>
        quit
    }


    public partial class GameStateManager<T> where T : Game
    {

        internal GraphicsDeviceManager graphics;
        internal SpriteBatch spriteBatch;

        Dictionary<GameStates,BaseState<T> > allStates = new Dictionary<GameStates,BaseState<T>>();
        BaseState<T> currentState = null;

        internal T currentGame = null;

        // Constructor
        public GameStateManager(T theGame, GraphicsDeviceManager deviceManager, SpriteBatch spriteBatch) {
            currentGame = theGame;
            this.spriteBatch = spriteBatch;
            graphics = deviceManager;
        }

        /// <summary>
        /// Only states registered before this call get their content loaded.
        /// </summary>
        public void LoadContent(ContentManager contentManager)
        {
            foreach (BaseState<T> state in allStates.Values)
            {
                state.LoadContent(contentManager);
            }
        }

        public void Update(GameTime gameTime)
        {

            // If we have a state, we update that state.
            if (currentState != null)
            {
                currentState.Update(gameTime);
            }
        }

        public void Draw(GameTime gameTime) {

            // We draw whatever is the current state.
            if (currentState != null)
            {
                currentState.Draw(gameTime);
            }
        }

        public void RegisterState(GameStates state, BaseState<T> gameState)
        {
            gameState.stateManager = this;
            // Dictionary.Add throws ArgumentException if the same key is registered twice.
            allStates.Add(state, gameState);
        }

        public void ActivateState(GameStates state)
        {
            // On quit the game exits and currentState is left as it was.
            if (state.Equals(GameStates.quit)) {
                currentGame.Exit();
            } 
            else if (allStates.ContainsKey(state)) {

                currentState = allStates[state];
                currentState.Activate();
            }
            else 
            {
                // Asking for an unregistered state clears the current state. The check below then
                // turns this into quit, so the game exits.
                currentState = null;
            }

            if (currentState == null && !state.Equals(GameStates.quit))
                ActivateState(GameStates.quit);

        }

        public void ActivatePreviousState()
        {
            // Reverse lookup of the active state's key. First throws InvalidOperationException
            // when no registered state matches, for example when currentState is null.
            GameStates state = allStates.Where(keyPair => keyPair.Value.Equals(currentState)).Select(keyPair => keyPair.Key).First();

            switch (state) {
                case GameStates.aboutState:
                case GameStates.gameOverState:
                    ActivateState(GameStates.menuState);
                break;
                case GameStates.menuState:
                    ActivateState(GameStates.quit);
                break;
                case GameStates.playingState:
                    ActivateState(GameStates.menuState);
                break;
            default:
                break;
            }

        }


    }

}
