/*
 * Returns the key registered for the active state object; First() throws InvalidOperationException
 * when no registered state matches.
 */
using System.Linq;
using Dominate;

namespace Dominate.States
{
    public partial class GameStateManager<T> where T : Microsoft.Xna.Framework.Game
    {
        public GameStates GetCurrentState()
        {
            return allStates.Where(keyPair => keyPair.Value.Equals(currentState)).Select(keyPair => keyPair.Key).First();
        }
    }
}
