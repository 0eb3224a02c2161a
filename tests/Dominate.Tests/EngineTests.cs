/*
 * Tests the Engine by loading text layouts, playing moves and checking the board, events and
 * score. Watch records the board after your move, each computer move with the board at that
 * moment, and the count of game-overs. Layout and Load use the same ".XO#" order, so one undoes
 * the other. A test that replaces the engine must call Watch again, because the handlers stay on
 * the old instance.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Dominate.Tests
{
    public class EngineTests
    {
        // X your piece, O the computer's, # blocked, . empty; rows top to bottom.
        internal const string StartLayout = "X.....O/......./.##.##./......./.##.##./......./O.....X";
        // Your one move fills your corner; the computer can still fill its own.
        internal const string LastMoveLayout = "X.#####/#######/#######/#######/#######/#####../#####.O";
        /// <summary>
        /// The order must match the ".XO#" strings in Layout and Load: index 0 is '.', 1 'X', 2
        /// 'O', 3 '#'.
        /// </summary>
        static Engine.Piece[] pieces = { Engine.Piece.EMPTY, Engine.Piece.P1, Engine.Piece.P2, Engine.Piece.BORDER };

        /// <summary>
        /// xUnit builds a new class instance per test, so this engine and the recorded lists start
        /// fresh each time.
        /// </summary>
        Engine engine = new Engine(1);
        List<int[]> computerMoves = new List<int[]>();
        List<string> boardsBeforeComputerMove = new List<string>();
        /// <summary>
        /// This stays null until PlayerMoveEvent fires, which lets a test prove that a rejected
        /// move raised nothing.
        /// </summary>
        string boardAfterPlayerMove;
        int gameOvers;

        public EngineTests()
        {
            Watch(engine);
        }

        void Watch(Engine engine)
        {
            // As PlayingState does: the engine calls each event without a null check.
            engine.PlayerMoveEvent += () => boardAfterPlayerMove = Layout(engine);
            engine.ComputerMoveEvent += (fromX, fromY, toX, toY) =>
            {
                computerMoves.Add(new[] { fromX, fromY, toX, toY });
                boardsBeforeComputerMove.Add(Layout(engine));
            };
            engine.GameOverEvent += () => gameOvers++;
        }

        internal static string Layout(Engine engine)
        {
            string layout = "";
            for (int y = 0; y < 7; y++)
            {
                if (y > 0) layout += "/";
                for (int x = 0; x < 7; x++)
                    layout += ".XO#"[Array.IndexOf(pieces, engine.Board(x, y))];
            }
            return layout;
        }

        internal static void Load(Engine engine, string layout)
        {
            string[] rows = layout.Split('/');
            for (int y = 0; y < 7; y++)
                for (int x = 0; x < 7; x++)
                    engine.setPiece(x, y, pieces[".XO#".IndexOf(rows[y][x])]);
        }

        [Fact]
        public void NewGameAndResetGiveTheStartLayout()
        {
            Assert.Equal(StartLayout, Layout(engine));

            engine.playMove(0, 0, 1, 1);
            Assert.NotEqual(StartLayout, Layout(engine));

            engine.Reset();
            Assert.Equal(StartLayout, Layout(engine));
        }

        [Fact]
        public void OneStepAddsAPieceTwoStepsJumpAndNeighboursTurn()
        {
            // With O at (2,1), the one-step move from (0,0) to (1,1) leaves X on (0,0) and turns
            // (2,1). The snapshot excludes the computer's reply.
            engine.setPiece(2, 1, Engine.Piece.P2);
            engine.playMove(0, 0, 1, 1);
            Assert.Equal("X.....O/.XX..../.##.##./......./.##.##./......./O.....X", boardAfterPlayerMove);

            engine.Reset();
            engine.setPiece(3, 5, Engine.Piece.P2);
            // Moving two cells from (6,6) to (4,6) empties (6,6) and turns the O at (3,5), which
            // is diagonal to (4,6).
            engine.playMove(6, 6, 4, 6);
            Assert.Equal("X.....O/......./.##.##./......./.##.##./...X.../O...X..", boardAfterPlayerMove);
        }

        [Fact]
        public void TargetsTooFarTakenOrBlockedAndSourcesNotYoursChangeNothing()
        {
            engine.setPiece(1, 0, Engine.Piece.P2);
            string before = Layout(engine);

            // The moves are too far (distance 3), onto an O, onto the '#' at (1,2), from an empty
            // cell, and from the computer's own piece.
            engine.playMove(0, 0, 3, 0);
            engine.playMove(0, 0, 1, 0);
            engine.playMove(0, 0, 1, 2);
            engine.playMove(1, 1, 2, 1);
            engine.playMove(6, 0, 4, 0);

            Assert.Equal(before, Layout(engine));
            Assert.Null(boardAfterPlayerMove);
            Assert.Empty(computerMoves);
        }

        [Fact]
        public void ComputerAnswersOnceWithALegalMove()
        {
            engine.playMove(0, 0, 1, 1);

            int[] move = Assert.Single(computerMoves);
            string[] before = boardsBeforeComputerMove[0].Split('/');
            // Distance is the larger of the column and row gaps, so a diagonal step counts as 1.
            int distance = Math.Max(Math.Abs(move[0] - move[2]), Math.Abs(move[1] - move[3]));
            Assert.Equal('O', before[move[1]][move[0]]);
            Assert.Equal('.', before[move[3]][move[2]]);
            Assert.InRange(distance, 1, 2);
            Assert.Equal(Engine.Piece.P2, engine.Board(move[2], move[3]));
            Assert.Equal(distance == 1 ? Engine.Piece.P2 : Engine.Piece.EMPTY, engine.Board(move[0], move[1]));
        }

        [Fact]
        public void ADeeperSearchTakesTheOneBestAnswer()
        {
            // computerMoves is shared by the three engines, so index i holds the i-th engine's
            // answer. This checks that the answer does not vary between runs.
            for (int i = 0; i < 3; i++)
            {
                engine = new Engine(3);
                Watch(engine);
                // Stepping from (1,0) to (2,1) keeps the O at (1,0) and turns the X pieces at
                // (2,2) and (3,2).
                Load(engine, ".O...../......./..XX.../..XX.../......./......./......X");

                engine.playMove(6, 6, 6, 5);

                Assert.Equal(new[] { 1, 0, 2, 1 }, computerMoves[i]);
            }
        }

        [Fact]
        public void ComputerKeepsMovingWhileYouCannotThenTheGameIsOver()
        {
            // Your move fills (1,0), and then X has nowhere to go. The computer fills (5,5), (6,5)
            // and (5,6) in three moves, which ends the game with 2 X against 4 O.
            Load(engine, LastMoveLayout);

            engine.playMove(0, 0, 1, 0);

            Assert.Equal(3, computerMoves.Count);
            Assert.Equal(1, gameOvers);
            Assert.Equal("XX#####/#######/#######/#######/#######/#####OO/#####OO", Layout(engine));
            int p1, p2;
            engine.determineScore(out p1, out p2);
            Assert.Equal((2, 4), (p1, p2));
        }

        [Fact]
        public void BlockCodesAreMirroredIntoTheFourQuartersAndZeroFallsBack()
        {
            // Code "5" blocks one mirrored cell per quarter: (1,1), (5,1), (1,5) and (5,5). "50"
            // contains a zero and gives the default layout.
            engine = new Engine(1, "5");
            Assert.Equal("X.....O/.#...#./......./......./......./.#...#./O.....X", Layout(engine));

            engine = new Engine(1, "50");
            Assert.Equal(StartLayout, Layout(engine));
        }
    }
}
