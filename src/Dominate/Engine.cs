/*
 * Runs the rules and the computer opponent for a two-player game on a 7x7 grid. A stone either
 * copies to an adjacent empty cell or jumps two cells, and then it converts the adjacent enemy
 * stones. The board is a flat 11x11 array with a two-cell BORDER ring, so every move offset stays
 * inside the array. Level 0 of _brd is the live game, and minmax copies it into higher levels to
 * try moves. playMove applies a P1 move and lets P2 reply through computerMove. It reports to the
 * UI through three events that must have handlers attached.
 */
using System;
using System.Globalization;

namespace Dominate
{
    public class Engine
    {

        /// <summary>
        /// EMPTY is 0, which the two-position isLegalMove relies on when it compares a cell with 0.
        /// </summary>
        public enum Piece { EMPTY = 0, P1 = 1, P2 = 2, BORDER = 10 };
        /// <summary>
        /// Search result: the source and target cell indexes in the 11x11 layout, or -1 when no
        /// move was recorded (as in cut-off results), plus the score vresult.
        /// </summary>
        private class Move
        {
            public int from;
            public int to;
            public int vresult;

            public Move(int vresult)
            {
                this.vresult = vresult;
                this.from = -1;
                this.to = -1;
            }
        }

        /// <summary>
        /// minmax recurses while its level is below ply - 1. So ply 1 and ply 2 both look at the
        /// computer's move only, and each higher ply adds one reply level.
        /// </summary>
        private int ply = 1;
        /// <summary>
        /// Number of board levels: live level 0 plus search levels 1 to 5. ply must not exceed this
        /// value, or the deepest search level falls outside _brd.
        /// </summary>
        private byte MAXDEPTH = 6;
        /// <summary>
        /// The first 8 offsets reach the adjacent ring and the last 16 reach the ring two cells
        /// away; for example -23 is one column left and two rows up. Every offset's negative is
        /// also listed, so a check works the same as from+offset or to+offset.
        /// </summary>
        private int[] moves = new int[24] {-12, -11, -10, -1, 1, 10, 11, 12, -24, -23, -22, -21, -20, -13, -9, -2, 2, 9, 13, 20, 21, 22, 23, 24};
        /// <summary>
        /// Indexed [level, row*11 + column]; the playable cells are rows and columns 2 to 8.
        /// </summary>
        private Piece[,] _brd;

        /// <summary>
        /// Set when checkBoard finds that neither side can move on the live board; Init clears it.
        /// </summary>
        bool gameOver = false;

        public delegate void ComputerMove(int fromX, int fromY, int toX, int toY);
        /// <summary>
        /// Raised by computerMove with grid coordinates, before the move is applied to level 0.
        /// </summary>
        public event ComputerMove ComputerMoveEvent;

        public delegate void PlayerMove();
        public event PlayerMove PlayerMoveEvent;

        public delegate void GameOver();
        public event GameOver GameOverEvent;

        /// <summary>
        /// Fills every cell with BORDER, then lets Init open the grid and place the blocks. A
        /// string containing '0' falls back to the default layout, because digit 0 maps to the four
        /// corners where the starting stones go. Reset later restores the default layout, not this
        /// one.
        /// </summary>
        public Engine(int aPly, string borderblocks) 
        {
            ply=aPly;
            _brd = new Piece[MAXDEPTH,121];
            for (int i = 0; i < 121; i++) _brd[0,i] = Piece.BORDER;

            bool leegAantal=false;
            for (int i = 0; i < borderblocks.Length; i++) {
                if (borderblocks[i] == '0') leegAantal = true;
            }
            if (leegAantal) borderblocks ="9A";
            
            Init(borderblocks);



        }

        /// <summary>
        /// Starts with the default block layout through Reset.
        /// </summary>
        public Engine(int aPly)
        {
            ply = aPly;
            Reset();
        }

        /// <summary>
        /// Allocates a fresh array, which clears all search levels, and starts a new game with the
        /// default blocks.
        /// </summary>
        public void Reset()
        {
            _brd = new Piece[MAXDEPTH, 121];
            for (int i = 0; i < 121; i++) _brd[0, i] = Piece.BORDER;

            Init("9A");
        }

        /// <summary>
        /// Expects the outer ring to already be BORDER, as the constructors and Reset leave it.
        /// Each hex digit adds up to four mirrored blocks. A non-hex character makes int.Parse
        /// throw FormatException, and an empty string adds no blocks.
        /// </summary>
        public void Init(String borderBlocks)
        {
            gameOver = false;
            // Rows and columns 2 to 8 of the layout are grid cells 0 to 6.
            for (int y = 2; y <9; y++) {
                for (int x= 2; x < 9; x++) {
                    _brd[0,y*11+x] = Piece.EMPTY; 
                }
            }

            // Each player starts on two opposite corners.
            _brd[0, XY2BOARD(0, 0)] = Piece.P1;
            _brd[0, XY2BOARD(6, 0)] = Piece.P2;
            _brd[0, XY2BOARD(0, 6)] = Piece.P2;
            _brd[0, XY2BOARD(6, 6)] = Piece.P1;

            for (int i = 0; i < borderBlocks.Length; i++)
            {
                String c = borderBlocks.Substring(i, 1);
                int range = 0;
                int position = 0;

                position = int.Parse(c, NumberStyles.AllowHexSpecifier);

                // The digit splits into a row (value / 4) and a column (value % 4) in the top-left
                // quarter. For example, 6 gives row 1, column 2, and blocks (2,1), (2,5), (4,1)
                // and (4,5). Row or column 3 lies on a centre line, so some mirrored cells
                // coincide.
                range = position / 4;
                position = position % 4;

                _brd[0, XY2BOARD(position, range)] = Piece.BORDER;
                _brd[0, XY2BOARD(position, 6 - range)] = Piece.BORDER;
                _brd[0, XY2BOARD(6 - position, range)] = Piece.BORDER;
                _brd[0, XY2BOARD(6 - position, 6 - range)] = Piece.BORDER;
            }
        }

        /// <summary>
        /// An illegal move leaves everything unchanged. A legal one is followed synchronously by
        /// the computer's reply, so all three events can fire within this call.
        /// </summary>
        public void playMove(int selX, int selY, int curX, int curY)
        {
            if (isLegalMove(Piece.P1, 0, XY2BOARD(selX, selY), XY2BOARD(curX, curY)))
            {
                makeMove(XY2BOARD(selX, selY), XY2BOARD(curX, curY), Piece.P1, Piece.P2, 0);

                // May raise GameOverEvent if the player's move left neither side a move.
                checkBoard(0);

                // Events are invoked without a null check, so handlers must be attached before the
                // first move.
                PlayerMoveEvent();

                computerMove();
                
                // While P1 cannot move, the computer keeps moving, raising ComputerMoveEvent each
                // time. The loop stops when P1 can move again or checkBoard reports the game over.
                while (!hasLegalMove(Piece.P1, 0))
                {
                    computerMove();

                    if (!checkBoard(0))
                        return;
                }
            }
        }

        /// <summary>
        /// Blocks and empty cells count for neither side.
        /// </summary>
        public void determineScore(out int p1, out int p2) {
            p1 = 0;
            p2 = 0;
            for (int y = 0; y < 7; y++)
            {
                for (int x = 0; x < 7; x++)
                {
                    if (_brd[0, XY2BOARD(x, y)] == Piece.P1) p1++;
                    if (_brd[0, XY2BOARD(x, y)] == Piece.P2) p2++;
                }
            }
	    }

        /// <summary>
        /// True while either side can move on the given level. On level 0, a position where neither
        /// side can move raises GameOverEvent once; after that, gameOver makes every call return
        /// false.
        /// </summary>
        private bool checkBoard(int level)
        {
            if (gameOver)
                return false;

            if (hasLegalMove(Piece.P1, level) || hasLegalMove(Piece.P2, level))
                return true;

            if (level == 0)
            {
                GameOverEvent();
                gameOver = true;
            }
            return false;
        }

        /// <summary>
        /// Adds the two-cell margin; for example (3,4) gives 6*11 + 5 = 71. BOARD2X and BOARD2Y
        /// reverse it: 71 % 11 - 2 = 3 and 71 / 11 - 2 = 4.
        /// </summary>
        private int XY2BOARD(int x, int y)
        {
            return (y + 2) * 11 + x + 2;
        }

        private int BOARD2Y(int w)
        {
            return (w / 11)-2;
        }
        private int BOARD2X(int w)
        {
            return (w % 11)-2;
        }

        /// <summary>
        /// Only the first 8 offsets are used, so only the adjacent ring converts; BORDER and empty
        /// cells stay as they are.
        /// </summary>
        private void turnOpponentStones(Piece player, Piece opponent, int moveto, int level)
        {
            for (int i = 0; i < 8; i++)
            {
                int move = moveto + moves[i];
                if (_brd[level, move] == opponent) _brd[level, move] = player;
            }
        }

        /// <summary>
        /// fromPos must be within two cells of movePos and hold speler's stone, and movePos must be
        /// empty. The position comparison comes first, so the board is only read when movePos lies
        /// within two cells of fromPos.
        /// </summary>
        private bool isLegalMove(Piece speler, int level, int fromPos, int movePos)
        {
            bool isLegal = false;
            for (int i = 0; i < 24; i++)
            {
                int verPos = movePos;
                verPos += moves[i];
                if ((verPos == fromPos) && (_brd[level, movePos] == 0) && (_brd[level, fromPos] == speler))
                {
                    isLegal = true;
                    break;
                }
            }
            return isLegal;
        }

        /// <summary>
        /// True if any speler stone within two cells could reach the empty cell move, by copy or by
        /// jump.
        /// </summary>
        private bool isLegalMove(Piece speler, int  level, int move)
        {
            bool isLegal = false;
            for (int i = 0; i < 24; i++)
            {
                int verPos = move;
                verPos += moves[i];
                if ((_brd[level, verPos] == speler) && (_brd[level, move] == Piece.EMPTY))
                {
                    isLegal = true;
                    break;
                }
            }
            return isLegal;
        }

        /// <summary>
        /// Used both to pass P1's turn in playMove and for the end-of-game test in checkBoard.
        /// </summary>
        private bool hasLegalMove(Piece speler, int level)
        {
            bool isLegalMove = false;

            for (int y = 0; y < 7; y++)
            {
                for (int x = 0; x < 7; x++)
                {
                    if ((_brd[level, XY2BOARD(x, y)] == Piece.EMPTY) && this.isLegalMove(speler, level, XY2BOARD(x, y))) 
                    { 
                        isLegalMove = true;
                        break;
                    }
                }
            }
            return isLegalMove;
        }

        /// <summary>
        /// Does nothing when P2 cannot move, which is how the computer passes. The starting bounds
        /// 121 and -121 exceed any board score (at most 49 in size). So the top level never cuts
        /// off and records a move.
        /// </summary>
        private void computerMove()
        {
            if (hasLegalMove(Piece.P2, 0))
            {
                Move m = minmax(1, 121, -121, Piece.P2, Piece.P1);
                // Fired before makeMove, so handlers still see the board without the computer's
                // move.
                ComputerMoveEvent(BOARD2X(m.from), BOARD2Y(m.from), BOARD2X(m.to), BOARD2Y(m.to));
                makeMove(m.from, m.to, Piece.P2, Piece.P1, 0);
            }
        }

        /// <summary>
        /// Returns false and changes nothing when to is not one of the 24 offsets from from. An
        /// offset index below 8 adds a stone and keeps the source; a jump moves the stone and
        /// empties the source.
        /// </summary>
        private bool makeMove(int from, int to, Piece player, Piece opponent, int level)
        {
            bool madeMove = false;
            int i;
            for (i = 0; i < 24; i++)
            {
                if ((moves[i] + from) == to) break;
            }
            if (i < 24)
            {
                // Pas geldige velden manipuleren
                if (_brd[level,to] == Piece.EMPTY)
                {
                    if (i < 8) _brd[level,to] = player;
                    else
                    {
                        _brd[level,to] = player;
                        _brd[level,from] = Piece.EMPTY;
                    }
                }
                // Kleurtjes omdraaien
                turnOpponentStones(player, opponent, to, level);
                madeMove = true;
            }
            return (madeMove);
        }

        /// <summary>
        /// Alpha-beta style search. Odd levels pick P2's highest score and even levels pick P1's
        /// lowest reply. vmax carries the lower bound and vmin the upper bound. A level that passes
        /// its parent's bound returns early with no cells recorded. Equal scores replace the kept
        /// move with a 50% chance, so the computer varies among equally good moves.
        /// </summary>
        private Move minmax(int niveau, int vmin, int vmax, Piece player, Piece opponent)
        {
            // Each call first copies its parent level, so a level left changed by an early return
            // is overwritten on the next call.
            int result_from = -1, result_to = -1;
            Move returnValue = new Move(0);
            int v;
            // Starts outside any reachable score, so the first candidate always becomes the kept
            // move.
            if ((niveau % 2) == 1) v = -121; else v = 121;

            // Spellijst
            for (int i = 0; i < 121; i++) _brd[niveau, i] = _brd[niveau - 1, i];

            // Tries every player stone with every offset to an empty cell. BORDER cells are never
            // EMPTY, so targets off the grid are skipped.
            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y < 7; y++)
                {
                    if (_brd[niveau, XY2BOARD(x, y)] == player)
                    {
                        for (int j = 0; j < 24; j++)
                        {
                            int move = XY2BOARD(x, y);
                            move += moves[j];

                            if (_brd[niveau, move] == Piece.EMPTY)
                            {
                                makeMove(XY2BOARD(x, y), move, player, opponent, niveau);

                                int w;
                                // With ply 1, as the game class uses, level 1 scores each computer
                                // move directly with calcBoard.
                                if (niveau < (ply - 1))
                                {
                                    Move m = minmax(niveau + 1, vmin, vmax, opponent, player);
                                    w=m.vresult;
                                }
                                else w = calcBoard(niveau);

                                if ((niveau % 2) == 1)
                                {
                                    if (w == v)
                                    {
                                        Random r = new Random();
                                        int res = r.Next(0, 2);
                                        if (res == 1)
                                        {
                                            result_from = XY2BOARD(x, y);
                                            result_to = move;
                                        }
                                    }
                                    if (w > v)
                                    {
                                        v = w;
                                        if (w > vmax) vmax = v;
                                        result_from = XY2BOARD(x, y);
                                        result_to = move;
                                    }
                                    // The minimising parent already has a lower value, so it will
                                    // not pick this branch.
                                    if (v > vmin) return new Move(vmin);
                                }
                                else
                                {
                                    if (w == v)
                                    {
                                        Random r = new Random();
                                        int res = r.Next(0, 2);
                                        if (res == 1)
                                        {
                                            result_from = XY2BOARD(x, y);
                                            result_to = move;
                                        }
                                    }
                                    if (w < v)
                                    {
                                        v = w;
                                        if (w < vmin) vmin = v;
                                        result_from = XY2BOARD(x, y);
                                        result_to = move;
                                    }
                                    // The maximising parent already has a higher value, so it will
                                    // not pick this branch.
                                    if (v < vmax) return new Move(v);
                                }

                                //zet bord terug
                                for (int i = 0; i < 121; i++) _brd[niveau, i] = _brd[niveau - 1, i];
                            }
                        }
                    }
                }
            }
            returnValue.from = result_from;
            returnValue.to = result_to;
            returnValue.vresult = v;
            return (returnValue);
        }

        /// <summary>
        /// Scores from P2's side: +1 per P2 stone, and -1 per P1 stone and per block inside the
        /// grid. Blocks never change within a game, so they shift all scores equally and never
        /// change which move wins.
        /// </summary>
        private int calcBoard(int niveau)
        {
            int score = 0;

            for (int y = 0; y < 7; y++)
            {
                for (int x = 0; x < 7; x++)
                {
                    Piece cel = _brd[niveau, XY2BOARD(x, y)];
                    if (cel == Piece.P2) score++;
                    else if (cel != Piece.EMPTY) score--;
                }
            }
            return score;
        }

        /// <summary>
        /// Coordinates -1 to 6 read the live array, so -1 returns the BORDER ring; any other value
        /// returns EMPTY.
        /// </summary>
        public Piece Board(int X, int Y)
        {
            if ((X >= -1) && (X < 7) && (Y >= -1) && (Y < 7))
                return _brd[0, XY2BOARD(X, Y)];
            else
                return Piece.EMPTY;
        }

        /// <summary>
        /// No range check: X and Y from -2 to 8 address cells of the 11x11 layout, and other values
        /// land on other cells or outside the array.
        /// </summary>
        public void setPiece(int X, int Y, Piece myPiece)
        {
            _brd[0,XY2BOARD(X,Y)] = myPiece;
        }
    }
}
