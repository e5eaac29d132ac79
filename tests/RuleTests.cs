/*
 * Checks the rules the jobs rest on, calling Globals, Gameplay and the options menu directly
 * instead of going through the menus. The rules cover best-time order and capping, minefield
 * layout, trial limits, a chord over wrong flags, custom-board limits, held buttons and recovery
 * from unreadable saves. Each test restarts the shared fixture first, and Press, Set and Frame are
 * used only where button timing is itself the rule under test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using static VeldeTia.Tests.GameFixture;

namespace VeldeTia.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    [Collection("Game")]
    public class RuleTests
    {
        /// <summary>
        /// Shared with every class in the "Game" collection.
        /// </summary>
        private readonly GameFixture Fixture;

        public RuleTests(GameFixture fixture)
        {
            Fixture = fixture;
        }

        [Fact]
        public void BestTimesKeepTheTenFastestWithTiesAfter()
        {
            Fixture.Restart();
            List<CBestTime> times = Globals.BestTimes[0];
            // The first argument true inserts the time; false only reports whether it would
            // qualify.
            Assert.True(Globals.CheckBestTime(true, 0, 50, "slow"));
            Assert.True(Globals.CheckBestTime(true, 0, 40, "fast"));
            Assert.True(Globals.CheckBestTime(true, 0, 40, "tie"));
            // A time equal to an existing one goes after it, so "tie" follows "fast".
            Assert.Equal(new[] { "fast", "tie", "slow" }, times.Select(time => time.Name));
            for (int i = 0; i < 7; i++)
                Globals.CheckBestTime(true, 0, 60, "last");
            Assert.Equal(10, times.Count);

            // With the list full and 60 as its slowest time, another 60 would go last and so does
            // not qualify.
            Assert.False(Globals.CheckBestTime(true, 0, 60, "too slow"));
            // 59 would qualify, but false leaves the list unchanged at 10 entries.
            Assert.True(Globals.CheckBestTime(false, 0, 59, "only checked"));
            Assert.Equal(10, times.Count);
            Assert.True(Globals.CheckBestTime(true, 0, 10, "best"));
            Assert.Equal(10, times.Count);
            Assert.Equal("best", times[0].Name);
            // Inserting "best" pushes the tenth entry out, leaving 6 of the 7 "last" entries.
            Assert.Equal(6, times.Count(time => time.Name == "last"));
        }

        [Fact]
        public void TheMinefieldHasItsMinesOutsideTheFirstPickAndTrueNumbers()
        {
            Fixture.Restart();
            Gameplay.StartNewGame(30, 16, 99);
            // A corner pick on the 30×16 board, so its 3×3 neighbourhood is partly off the board.
            Point pick = new Point(0, 15);
            Gameplay.CreateMinefield(pick);
            Assert.Equal(99, Squares(square => square.HasMine).Count());
            // No mine lies within one square of the pick in either direction.
            Assert.DoesNotContain(Squares(square => square.HasMine), mine => System.Math.Abs(mine.X - pick.X) <= 1 && System.Math.Abs(mine.Y - pick.Y) <= 1);
            Assert.All(Squares(square => true), point =>
                Assert.Equal(Gameplay.GetAdjacentPoints(point.X, point.Y).Count(p => At(p).HasMine), At(point).Number));
        }

        [Fact]
        public void TheTrialLimitDependsOnTheDifficultyAndTheSafeSquaresLeft()
        {
            Fixture.Restart();
            // Each row is width, height, mines, expected difficulty (-1 for none, as on the custom
            // 10×9 board) and the trial's movement limit.
            foreach (int[] board in new[] { new[] { 9, 9, 10, 0, 15 }, new[] { 16, 16, 40, 1, 20 }, new[] { 30, 16, 99, 2, 25 }, new[] { 10, 9, 10, -1, 20 } })
            {
                Gameplay.StartNewGame(board[0], board[1], board[2]);
                Gameplay.CreateMinefield(new Point(4, 4));
                Assert.Equal(board[3] < 0 ? (int?)null : board[3], Gameplay.GetDifficulty());
                // The limit is reached exactly at its count and not one movement before.
                Gameplay.TrialMovements = board[4] - 1;
                Assert.False(Gameplay.TrialLimitReached());
                Gameplay.TrialMovements = board[4];
                Assert.True(Gameplay.TrialLimitReached());
            }

            // Movements are cleared, so the checks below test only the safe-squares rule, on the
            // last board dealt (10×9).
            Gameplay.TrialMovements = 0;
            List<Point> safe = Squares(square => !square.HasMine).ToList();
            // Uncovers every safe square except the first three.
            foreach (Point point in safe.Skip(3))
                At(point).HasCover = false;
            Assert.False(Gameplay.TrialLimitReached());
            At(safe[2]).HasCover = false;
            // With two covered safe squares left the trial limit is reached; with three it was
            // not.
            Assert.True(Gameplay.TrialLimitReached());
        }

        [Fact]
        public void YWithAWrongFlagLoses()
        {
            Fixture.Restart();
            Fixture.StartBeginnerAndPick();
            // A number with as many covered safe squares beside it as its value, flagged instead
            // of its mines.
            Point number = Squares(square => !square.HasCover && square.Number > 0)
                .First(point => Gameplay.GetAdjacentPoints(point.X, point.Y).Count(p => At(p).HasCover && !At(p).HasMine) >= At(point).Number);
            // Flags as many covered safe neighbours as the number's value, so the chord sees a
            // full count of flags that are all wrong.
            foreach (Point wrong in Gameplay.GetAdjacentPoints(number.X, number.Y).Where(p => At(p).HasCover && !At(p).HasMine).Take(At(number).Number))
                At(wrong).Mark = ESquareMark.Flag;
            Fixture.PressOn(number, Y);
            Assert.Equal(EGameplayState.GameOver, Gameplay.GameplayState);
        }

        [Fact]
        public void CustomBoardOptionsStayWithinTheirLimits()
        {
            Fixture.Restart();
            Globals.MenuOptions.Show(true);
            // Selects an options row directly and presses one button there; rows 3, 4 and 5 hold
            // custom width, height and mines.
            void PressOnRow(int row, int button)
            {
                Globals.MenuOptions.SelectedIndex = row;
                Fixture.Press(button);
            }
            COptions options = Globals.Options;
            options.CustomWidth = 9;
            options.CustomHeight = 24;
            options.CustomMines = 10;
            // At width 9, height 24 and 10 mines, further steps past those bounds change nothing.
            PressOnRow(3, Left);
            PressOnRow(4, Right);
            PressOnRow(5, Left);
            Assert.Equal(new[] { 9, 24, 10 }, new[] { options.CustomWidth, options.CustomHeight, options.CustomMines });

            options.CustomWidth = 48;
            options.CustomHeight = 9;
            // 47 × 8 is the most mines the test allows on a 48×9 board, which matches (width − 1)
            // × (height − 1).
            options.CustomMines = 47 * 8;
            PressOnRow(3, Right);
            PressOnRow(4, Left);
            PressOnRow(5, Right);
            Assert.Equal(new[] { 48, 9, 47 * 8 }, new[] { options.CustomWidth, options.CustomHeight, options.CustomMines });

            // A narrower board lowers the mines to its own maximum.
            PressOnRow(3, Left);
            // Width 47 brings the mines down to 46 × 8 = 368.
            Assert.Equal(46 * 8, options.CustomMines);

            // Held, the mines go on in steps of ten after a pause of 25 frames, then every 5.
            options.CustomMines = 10;
            Globals.MenuOptions.SelectedIndex = 5;
            Fixture.Set(Right, true);
            // The first held frame adds one (11); the next 24 frames add nothing.
            Fixture.Frame();
            Fixture.Frames(24);
            Assert.Equal(11, options.CustomMines);
            Fixture.Frame();
            // The 26th held frame adds ten, giving 21.
            Assert.Equal(21, options.CustomMines);
            Fixture.Frames(5);
            Fixture.Set(Right, false);
            Fixture.Frame();
            // Within the next five held frames ten more are added, and the frame after release
            // adds nothing, giving 31.
            Assert.Equal(31, options.CustomMines);
        }

        [Fact]
        public void OppositeDirectionsCancelAndHeldDirectionsRepeatFaster()
        {
            Fixture.Restart();
            Fixture.StartGame(0);
            Fixture.Set(Left, true);
            Fixture.Set(Right, true);
            Fixture.Frame();
            // Left and Right held together count as neither, and the cursor stays at (4, 4).
            Assert.False(Input.PressedState.Left || Input.PressedState.Right);
            Assert.Equal(new Point(4, 4), Gameplay.CursorSquarePoint);
            Fixture.Set(Left, false);

            // Right alone from here: the cursor moves at once, then after 15, 13, 11, 9, 7, 5, 5
            // frames, wrapping past the right edge.
            List<int> movedAt = new List<int>();
            List<int> columns = new List<int>();
            // Records the frame and column of every cursor move while Right alone stays held, over
            // 66 frames.
            for (int frame = 0; frame <= 65; frame++)
            {
                int column = Gameplay.CursorSquarePoint.X;
                Fixture.Frame(false);
                if (Gameplay.CursorSquarePoint.X != column)
                {
                    movedAt.Add(frame);
                    columns.Add(Gameplay.CursorSquarePoint.X);
                }
            }
            Fixture.Set(Right, false);
            // The gaps between moves are 15, 13, 11, 9, 7, 5 and 5 frames.
            Assert.Equal(new[] { 0, 15, 28, 39, 48, 55, 60, 65 }, movedAt);
            // Column 8 is followed by 0, so the cursor wraps on this 9-column board.
            Assert.Equal(new[] { 5, 6, 7, 8, 0, 1, 2, 3 }, columns);
        }

        [Fact]
        public void UnreadableSavesFallBackToDefaults()
        {
            Fixture.Restart();
            Directory.CreateDirectory(Fixture.SaveFolder);
            // Both files hold text the loaders cannot read.
            File.WriteAllText(Path.Combine(Fixture.SaveFolder, "Options.dat"), "not options");
            File.WriteAllText(Path.Combine(Fixture.SaveFolder, "BestTimes.dat"), "<ArrayOfArrayOfCBestTime");
            Globals.LoadOptions();
            Globals.LoadBestTimes();
            // Loading fails over to the defaults instead of throwing: Background4, 30 sound bars
            // and three empty best-time lists.
            Assert.Equal("Background4", Globals.Options.BackgroundFileName);
            Assert.Equal(30, Globals.Options.SoundVolumeBars);
            Assert.Equal(new[] { 0, 0, 0 }, Globals.BestTimes.Select(list => list.Count));
        }
    }
}
