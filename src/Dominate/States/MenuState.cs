/*
 * Main menu: lays out two centred text buttons under the title and turns taps inside them into
 * switches to the playing or instructions state. Back returns to the previous state. Every
 * activation discards queued gestures, so an earlier tap cannot select an entry.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dominate.States
{
    class MenuState : BackgroundscrollingState
    {
        const string startGameText = "Start Game";
        const string howToPlayText = "How to play";

        Rectangle howToPlayPosition;
        Rectangle startGamePosition;

        SpriteFont font;

        public override void LoadContent(ContentManager contentManager)
        {
            font = contentManager.Load<SpriteFont>("Actions");

            Vector2 titleStartSize = font.MeasureString(startGameText);
            // Centred horizontally at y = 600 and sized from the measured text, so the hit area
            // matches the drawn string.
            startGamePosition = new Rectangle((stateManager.currentGame.GraphicsDevice.Viewport.Width - (int)titleStartSize.X) / 2, 600, (int)titleStartSize.X, (int)titleStartSize.Y);

            Vector2 titleHowSize = font.MeasureString(howToPlayText);
            // Placed 10 pixels below the Start Game text, with its own measured width.
            howToPlayPosition = new Rectangle((stateManager.currentGame.GraphicsDevice.Viewport.Width - (int)titleHowSize.X) / 2, startGamePosition.Y + (int)titleStartSize.Y + 10, (int)titleHowSize.X, (int)titleHowSize.Y);
            
            base.LoadContent(contentManager);
        }

        public override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                stateManager.ActivatePreviousState();
            }

            // Reads at most one gesture per update; any others wait for later updates.
            if (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Tap)
                {
                    // A tap in neither rectangle is consumed and ignored.
                    if (startGamePosition.Contains((int)gesture.Position.X, (int)gesture.Position.Y))
                    {
                        stateManager.ActivateState(GameStates.playingState);
                    }
                    else if (howToPlayPosition.Contains((int)gesture.Position.X, (int)gesture.Position.Y))
                    {
                        stateManager.ActivateState(GameStates.aboutState);
                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Activate()
        {
            base.Activate();

            //Clear any old gestures
            while (TouchPanel.IsGestureAvailable)
                TouchPanel.ReadGesture();
        }

        public override void Draw(GameTime gameTime)
        {
            // Cleared to black before the base class draws the background and title under the menu
            // text.
            stateManager.currentGame.GraphicsDevice.Clear(new Color(0, 0, 0));

            stateManager.spriteBatch.Begin(SpriteSortMode.Deferred,
                                           null);

            base.Draw(gameTime);

            stateManager.spriteBatch.DrawString(font, howToPlayText, new Vector2(howToPlayPosition.X, howToPlayPosition.Y), drawColor);
            stateManager.spriteBatch.DrawString(font, startGameText, new Vector2(startGamePosition.X, startGamePosition.Y), drawColor);

            stateManager.spriteBatch.End();
        }
    }
}
