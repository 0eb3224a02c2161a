/*
 * Instructions screen: draws the scrolling background and title from the base class, then an
 * instructions image below the title. It returns to the previous state on Back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Dominate;

namespace Dominate.States
{
    public class HowToPlayState : BackgroundscrollingState
    {
        /// <summary>
        /// Separate from the base class's private background; both textures are loaded.
        /// </summary>
        private Texture2D background;

        public override void LoadContent(ContentManager contentManager)
        {
            background = contentManager.Load<Texture2D>("HowToPlay");
            base.LoadContent(contentManager);
        }

        public override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                stateManager.ActivatePreviousState();
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            stateManager.spriteBatch.Begin(SpriteSortMode.Deferred,
                                           null);

            // Queued first, so in deferred mode the instructions image drawn later appears on top.
            base.Draw(gameTime);

            stateManager.spriteBatch.Draw(background, new Rectangle(0, 140, 480, 626), Color.White);

            stateManager.spriteBatch.End();
        }
    }
}
