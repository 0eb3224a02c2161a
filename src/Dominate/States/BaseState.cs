/*
 * Contract for every screen: load content, update and draw each frame, plus an optional Activate
 * hook; stateManager links the state to its manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Dominate.States
{
    public abstract class BaseState<T> where T : Game
    {
        internal GameStateManager<T> stateManager;

        public abstract void LoadContent(ContentManager contentManager);
        public abstract void Update(GameTime gameTime);
        public abstract void Draw(GameTime gameTime);

        public virtual void Activate()
        {
        }
    }
}
