/*
 * Runs the real game one frame at a time. It uses reflection to reach the private state manager
 * and MonoGame's exit flag, then checks screen flow and how it ties to the engine. The tests reuse
 * EngineTests' layouts and helpers on the game's public engine.
 */
using System;
using System.Reflection;
using Dominate.States;
using Microsoft.Xna.Framework;
using Xunit;

namespace Dominate.Tests
{
    // The real game with its content; needs a display (the test command runs under xvfb-run).
    public class ScreenTests : IDisposable
    {
        Dominate game = new Dominate();

        public ScreenTests()
        {
            // The first frame initializes the game and loads its content, and the menu becomes the
            // current state.
            game.RunOneFrame();
        }

        public void Dispose()
        {
            game.Dispose();
        }

        internal static GameStateManager<Dominate> Manager(Dominate game)
        {
            // This reads the field by name, so renaming it breaks these tests only at run time.
            return (GameStateManager<Dominate>)typeof(Dominate).GetField("gameStateManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        // Game.Exit only asks the loop to stop; MonoGame 3.8.3 keeps the request in this field.
        static bool ExitRequested(Dominate game)
        {
            return (bool)typeof(Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        [Fact]
        public void BackOnTheMenuExitsTheGame()
        {
            Manager(game).ActivatePreviousState();

            Assert.True(ExitRequested(game));
        }

        [Fact]
        public void AnUnregisteredStateExitsTheGame()
        {
            // A manager with nothing registered asks the game it was given to exit.
            new GameStateManager<Dominate>(game, null, null).ActivateState(GameStates.menuState);

            Assert.True(ExitRequested(game));
        }

        [Fact]
        public void StartsOnTheMenuAndEveryScreenDraws()
        {
            Assert.Equal(GameStates.menuState, Manager(game).GetCurrentState());

            foreach (GameStates state in new[] { GameStates.aboutState, GameStates.playingState, GameStates.gameOverState, GameStates.menuState })
            {
                Manager(game).ActivateState(state);
                // A real frame runs the new screen's Update and Draw, so any exception they throw
                // fails the test.
                game.RunOneFrame();
                Assert.Equal(state, Manager(game).GetCurrentState());
            }
        }

        [Fact]
        public void PlayingStartsAFreshBoard()
        {
            game.gameEngine.playMove(0, 0, 1, 1);

            Manager(game).ActivateState(GameStates.playingState);

            Assert.Equal(EngineTests.StartLayout, EngineTests.Layout(game.gameEngine));
        }

        [Fact]
        public void AGamePlayedToItsEndShowsGameOver()
        {
            Manager(game).ActivateState(GameStates.playingState);
            // The board is loaded after activation, because activating playingState resets it, as
            // the previous test shows.
            EngineTests.Load(game.gameEngine, EngineTests.LastMoveLayout);

            game.gameEngine.playMove(0, 0, 1, 0);

            // The switch happens inside playMove, before any frame runs. The extra frame checks
            // that the game-over screen draws.
            Assert.Equal(GameStates.gameOverState, Manager(game).GetCurrentState());
            game.RunOneFrame();
        }
    }
}
