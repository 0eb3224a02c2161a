/*
 * Checks how GameStateManager dispatches calls, using states that log each call, with no real game
 * or content. The assembly attribute makes the test classes in this assembly run one after another
 * instead of concurrently.
 */
using System.Collections.Generic;
using Dominate.States;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dominate.Tests
{
    public class GameStateManagerTests
    {
        class RecordingState : BaseState<Game>
        {
            public List<string> calls = new List<string>();

            public override void LoadContent(ContentManager contentManager) { calls.Add("LoadContent"); }
            public override void Update(GameTime gameTime) { calls.Add("Update"); }
            public override void Draw(GameTime gameTime) { calls.Add("Draw"); }
            public override void Activate() { calls.Add("Activate"); }
        }

        /// <summary>
        /// No game is passed to the manager, and every state these tests activate is registered
        /// below.
        /// </summary>
        GameStateManager<Game> manager = new GameStateManager<Game>(null, null, null);
        Dictionary<GameStates, RecordingState> states = new Dictionary<GameStates, RecordingState>();

        public GameStateManagerTests()
        {
            foreach (GameStates state in new[] { GameStates.menuState, GameStates.aboutState, GameStates.playingState, GameStates.gameOverState })
            {
                states[state] = new RecordingState();
                manager.RegisterState(state, states[state]);
            }
        }

        [Fact]
        public void ActivatedStateIsTheOneUpdatedAndDrawn()
        {
            manager.ActivateState(GameStates.playingState);
            manager.Update(new GameTime());
            manager.Draw(new GameTime());

            // Activate comes before Update and Draw. The menu log stays empty, so neither
            // registering nor being inactive calls any state method, not even LoadContent.
            Assert.Equal(new[] { "Activate", "Update", "Draw" }, states[GameStates.playingState].calls);
            Assert.Empty(states[GameStates.menuState].calls);
            Assert.Equal(GameStates.playingState, manager.GetCurrentState());
        }

        [Fact]
        public void BackGoesToTheMenuFromEveryOtherScreen()
        {
            // Even on the first pass, with no screen shown before aboutState, going back lands on
            // the menu.
            foreach (GameStates state in new[] { GameStates.aboutState, GameStates.playingState, GameStates.gameOverState })
            {
                manager.ActivateState(state);
                manager.ActivatePreviousState();
                Assert.Equal(GameStates.menuState, manager.GetCurrentState());
            }
        }
    }
}
