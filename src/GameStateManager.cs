using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Dominate;

namespace Dominate.States
{
    public class GameStateManager<T> where T : Microsoft.Xna.Framework.Game
    {
        public SpriteBatch spriteBatch;
        public T currentGame;

        private Dictionary<GameStates, BaseState<T>> gameStates = new Dictionary<GameStates, BaseState<T>>();
        private GraphicsDeviceManager graphics;
        private BaseState<T> currentState;
        private GameStates state;
        private GameStates lastState;

        public GameStateManager(T game, GraphicsDeviceManager graphics, SpriteBatch spriteBatch)
        {
            this.currentGame = game;
            this.spriteBatch = spriteBatch;
            this.graphics = graphics;
        }

        public void RegisterState(GameStates stateEnum, BaseState<T> state)
        {
            gameStates.Add(stateEnum, state);
            state.stateManager = this;
        }

        public void ActivateState(GameStates stateCommand)
        {
            gameStates.TryGetValue(stateCommand, out currentState);

            lastState = state;

            state = stateCommand;

            currentState.Activate();
        }

        public void ActivatePreviousState()
        {
            ActivateState(lastState);
        }

        public GameStates GetCurrentState()
        {
            return this.state;
        }

        public void Update(GameTime gameTime)
        {
            this.currentState.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            this.currentState.Draw(gameTime);
        }

        public void LoadContent(ContentManager contentManager)
        {
            foreach (var state in gameStates)
            {
                state.Value.LoadContent(contentManager);
            }
        }
    }
}
