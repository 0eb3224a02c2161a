/*
 * Shows the finished board and both scores over the scrolling background drawn by the base state.
 * LoadContent loads the fonts and the piece sprite strip and centers a 7 by 7 board in the
 * viewport, so it must run before Draw. Update returns to the menu when Back is pressed. Draw
 * paints the background, then the board cell by cell, then the outcome above the board and the
 * scores below it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using static Dominate.Engine;

namespace Dominate.States
{
    class GameOverState : BackgroundscrollingState 
    {

        SpriteFont font, actionFont;
        Texture2D pieces;
        int offsetX, offsetY;

        public override void LoadContent (ContentManager contentManager) 
        {
            font = contentManager.Load<SpriteFont>("Scores");
            actionFont = contentManager.Load<SpriteFont>("Actions");
            pieces = contentManager.Load<Texture2D>("Pieces");
            // Cells are squares with side pieces.Height. For example, a 480 pixel wide viewport
            // with 48 pixel frames gives (480 - 336) / 2 = 72 pixels of margin on each side.
            offsetX = (stateManager.currentGame.GraphicsDevice.Viewport.Width - (7 * pieces.Height)) / 2;
            offsetY = (stateManager.currentGame.GraphicsDevice.Viewport.Height - (7 * pieces.Height)) / 2;

            base.LoadContent(contentManager);
        }


        public override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                stateManager.ActivateState(GameStates.menuState);
            }

            base.Update(gameTime);
        }


        public override void Draw(GameTime gameTime)
        {
            stateManager.currentGame.GraphicsDevice.Clear(new Color(0,0,0));

            // Both rectangles are reused for every cell: fromRect.X picks the frame in the strip,
            // and toRect walks across the board.
            Rectangle fromRect = new Rectangle(0, 0, pieces.Height, pieces.Height);
            Rectangle toRect = new Rectangle(offsetX, offsetY, pieces.Height, pieces.Height);

            stateManager.spriteBatch.Begin();

            base.Draw(gameTime);
            // Draw board
            for (int y = 0; y < 7; y++)
            {
                for (int x = 0; x < 7; x++)
                {
                    Piece piece = stateManager.currentGame.gameEngine.Board(x, y);
                    int image = 0;

                    // The strip offset is the frame index times pieces.Height: empty is frame 0,
                    // P1 is frame 1, P2 is frame 2 and border is frame 5. Any other piece keeps
                    // frame 0.
                    switch (piece)
                    {
                        case Piece.EMPTY:
                            image = 0;
                            break;

                        case Piece.P1:
                            image = pieces.Height;
                            break;

                        case Piece.P2:
                            image = 2 * pieces.Height;
                            break;

                        case Piece.BORDER:
                            image = 5 * pieces.Height;
                            break;
                    }

                    fromRect.X = image;

                    stateManager.spriteBatch.Draw(pieces, toRect, fromRect, Color.White);

                    toRect.X += pieces.Height;

                }

                // Go back to the left edge and down one row. After the loops, toRect.Y sits just
                // below the board, and the score lines are drawn there.
                toRect.X = offsetX;
                toRect.Y += pieces.Height;

            }

            int p1_score = 0, p2_score = 0;

            stateManager.currentGame.gameEngine.determineScore(out p1_score, out p2_score);

            string p1String, p2String, resultString;

            p2String = string.Format("Me: {0}", p2_score);

            p1String = string.Format("You: {0}", p1_score);

            // P1 is labelled "You" and P2 "Me". Equal scores give a draw.
            if (p1_score > p2_score)
            {
                resultString = "You won!";
            }
            else if (p2_score > p1_score)
            {
                resultString = "You lost!";
            }
            else {
                resultString = "Draw";
            }
            

            // The result is centered across a 480 pixel width and raised by its own height, so its
            // bottom meets the top of the board.
            stateManager.spriteBatch.DrawString(actionFont, resultString,
                new Vector2((480f - actionFont.MeasureString(resultString).X)/2, offsetY - actionFont.MeasureString(resultString).Y), drawColor);

            stateManager.spriteBatch.DrawString(font, p1String,
                new Vector2(offsetX, toRect.Y + 3), drawColor);

            // Right-aligned so the text ends at the board's right edge. Because the board is
            // centered, Width - offsetX is where it ends.
            stateManager.spriteBatch.DrawString(font, p2String,
                new Vector2(stateManager.currentGame.GraphicsDevice.Viewport.Width - offsetX - font.MeasureString(p2String).X, toRect.Y + 3), drawColor);


            stateManager.spriteBatch.End();
        }

    }
}
