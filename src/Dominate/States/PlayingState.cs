/*
 * Game screen: draws the engine's 7x7 board from a sprite sheet, turns taps into select-then-move
 * input for the human player and shows both scores below the grid. After a computer move, it shows
 * the board as it was before that move for 33 Draw calls, blinking the source cell and then the
 * target cell. Only then does it show the live board. The computer-move event starts that replay,
 * and the game-over event switches to the game-over state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Dominate.States
{
    public class PlayingState : BackgroundscrollingState
    {
        /// <summary>
        /// Square frames side by side, each pieces.Height pixels wide, so frame n starts at x = n *
        /// pieces.Height.
        /// </summary>
        Texture2D pieces;
        SpriteFont font;

        /// <summary>
        /// Top-left corner that centres 7 cells in the viewport.
        /// </summary>
        int offsetX;
        int offsetY;

        bool showComputerMove = false;
        int computerFromX;
        int computerFromY;
        int computerToX;
        int computerToY;
        /// <summary>
        /// Draw calls since the last computer move; it drives the blink timing and ends the replay
        /// above 32.
        /// </summary>
        int showComputerMoveHelper = 0;

        /// <summary>
        /// Selected P1 stone in grid coordinates, or -1 when nothing is selected.
        /// </summary>
        int currentSelectedX = -1;
        int currentSelectedY = -1;

        /// <summary>
        /// Board copy taken when the computer-move event fires, indexed [x, y].
        /// </summary>
        Engine.Piece[,] showComputerMoveHelperBoard = new Engine.Piece[7, 7];

        public override void LoadContent(ContentManager contentManager)
        {
            pieces = contentManager.Load<Texture2D>("Pieces");
            font = contentManager.Load<SpriteFont>("Scores");

            offsetX = (stateManager.currentGame.GraphicsDevice.Viewport.Width - 7 * pieces.Height) / 2;
            offsetY = (stateManager.currentGame.GraphicsDevice.Viewport.Height - 7 * pieces.Height) / 2;

            // The engine invokes these events without null checks, so they must be attached before
            // playMove runs.
            stateManager.currentGame.gameEngine.PlayerMoveEvent += new Engine.PlayerMove(gameEngine_PlayerMoveEvent);
            stateManager.currentGame.gameEngine.ComputerMoveEvent += new Engine.ComputerMove(gameEngine_ComputerMoveEvent);
            stateManager.currentGame.gameEngine.GameOverEvent += new Engine.GameOver(gameEngine_GameOverEvent);

            base.LoadContent(contentManager);
        }

        public override void Activate()
        {
            // Every entry into this state starts a new game with the default block layout.
            stateManager.currentGame.gameEngine.Reset();
            showComputerMove = false;
            base.Activate();
        }

        void gameEngine_GameOverEvent()
        {
            stateManager.ActivateState(GameStates.gameOverState);
        }

        /// <summary>
        /// Raised before the engine applies the computer's move, so the copy shows the player's
        /// move but not the computer's. When the computer moves several times in one playMove, each
        /// event retakes the copy, and only the last move is replayed.
        /// </summary>
        void gameEngine_ComputerMoveEvent(int fromX, int fromY, int toX, int toY)
        {
            for (int y = 0; y < 7; y++)
                for (int x = 0; x < 7; x++)
                    showComputerMoveHelperBoard[x, y] = stateManager.currentGame.gameEngine.Board(x, y);
            showComputerMove = true;
            computerFromX = fromX;
            computerFromY = fromY;
            computerToX = toX;
            computerToY = toY;
            showComputerMoveHelper = 0;
        }

        void gameEngine_PlayerMoveEvent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                stateManager.ActivatePreviousState();
            }

            if (TouchPanel.IsGestureAvailable)
            {
                GestureSample gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Tap)
                {
                    // The cast truncates toward zero, so a tap less than one cell left of or above
                    // the grid still maps to column or row 0. Cells outside -1 to 6 read as EMPTY
                    // from Board.
                    int curX = (int)(gesture.Position.X - offsetX) / pieces.Height;
                    int curY = (int)(gesture.Position.Y - offsetY) / pieces.Height;

                    // Tapping any of your stones selects it; tapping elsewhere with a stone
                    // selected tries the move.
                    if (stateManager.currentGame.gameEngine.Board(curX, curY) == Engine.Piece.P1)
                    {
                        // On Of Your Pieces
                        currentSelectedX = curX;
                        currentSelectedY = curY;
                    }
                    else
                    {
                        // On None Of Your Pieces
                        if (currentSelectedX > -1)
                        {
                            int selX = currentSelectedX;
                            int selY = currentSelectedY;
                            // Cleared before playMove, so the selection is gone whether or not the
                            // engine accepts the move.
                            currentSelectedX = -1;
                            currentSelectedY = -1;

                            // The computer's reply also runs inside this call, and the game-over
                            // handler may switch state during it.
                            stateManager.currentGame.gameEngine.playMove(selX, selY, curX, curY);
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            stateManager.currentGame.GraphicsDevice.Clear(new Color(0, 0, 0));

            // The replay covers counter values 0 to 32, which is 33 Draw calls.
            if (showComputerMoveHelper > 32) showComputerMove = false;

            Rectangle sourceRectangle = new Rectangle(0, 0, pieces.Height, pieces.Height);
            Rectangle destinationRectangle = new Rectangle(offsetX, offsetY, pieces.Height, pieces.Height);

            stateManager.spriteBatch.Begin(SpriteSortMode.Deferred,
                                           null);

            base.Draw(gameTime);

            for (int y = 0; y < 7; y++)
            {
                for (int x = 0; x < 7; x++)
                {
                    Engine.Piece drawPiece;
                    if (showComputerMove) drawPiece = showComputerMoveHelperBoard[x, y];
                    else drawPiece = stateManager.currentGame.gameEngine.Board(x, y);
                    int image = 0;
                    // Frames: 0 empty, 1 P1, 2 P2, 5 block. Adding 2 frames gives the highlighted
                    // look, so a selected P1 stone uses frame 3.
                    switch (drawPiece)
                    {
                        case Engine.Piece.EMPTY: image = 0; break;
                        case Engine.Piece.P1: image = pieces.Height; break;
                        case Engine.Piece.P2: image = 2*pieces.Height; break;
                        case Engine.Piece.BORDER: image = 5*pieces.Height; break;
                    }
                    if ((currentSelectedX == x) && (currentSelectedY == y))
                        image += 2 * pieces.Height;
                    if (showComputerMove)
                    {
                        int tx = computerFromX;
                        int ty = computerFromY;
                        // Counter 0 to 16 highlights the source cell and 17 to 32 the target cell.
                        if (showComputerMoveHelper > 16)
                        {
                            tx = computerToX;
                            ty = computerToY;
                        }
                        if ((tx == x) && (ty == y))
                        {
                            // Highlighted when counter / 4 is even, giving phases of 4 Draw calls;
                            // for example 8 to 11 is on and 12 to 15 is off. In the copy the
                            // target is still empty, so its highlighted frame is 2, the same frame
                            // as a P2 stone.
                            switch (showComputerMoveHelper / 4)
                            {
                                case 0:
                                case 2:
                                case 4:
                                case 6:
                                case 8:
                                case 10:
                                    image += 2 * pieces.Height;
                                    break;
                            }
                        }
                    }
                    sourceRectangle.X = image;
                    stateManager.spriteBatch.Draw(pieces, destinationRectangle, sourceRectangle, Color.White);
                    // Each row end moves back to offsetX and down one cell, leaving
                    // destinationRectangle.Y just below the grid, where the scores go.
                    destinationRectangle.X+=pieces.Height;
                }
                destinationRectangle.X = offsetX;
                destinationRectangle.Y+=pieces.Height;
            }

            // Show Scores
            int scoreP1;
            int scoreP2;
            stateManager.currentGame.gameEngine.determineScore(out scoreP1, out scoreP2);
            string strScoreP1 = string.Format("You: {0}", scoreP1);
            string strScoreP2 = string.Format("Me: {0}", scoreP2);

            stateManager.spriteBatch.DrawString(font, strScoreP1, new Vector2(offsetX, destinationRectangle.Y + 3), drawColor);
            // Right-aligned with the same margin as the grid's left edge.
            stateManager.spriteBatch.DrawString(font, strScoreP2, new Vector2(stateManager.currentGame.GraphicsDevice.Viewport.Width - offsetX - font.MeasureString(strScoreP2).X, destinationRectangle.Y + 3), drawColor);

            stateManager.spriteBatch.End();

            // Counted per Draw call, so the replay length follows the frame rate, not game time.
            showComputerMoveHelper++;
        }
    }
}
