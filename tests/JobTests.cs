/*
 * Drives the game through the fixture shared by the "Game" collection, one job per test. Each test
 * presses controller buttons frame by frame, then checks menus, gameplay state, saved files, sound
 * and vibration output. Squares and At come from GameFixture through the static import and read
 * the board by point, while Press, PressOn, Set, Frame and Frames feed input and advance frames.
 * Globals, Gameplay, MenuManager and Guide are reached through their type names and carry over
 * from one test to the next. So every test except the first and the song test begins with
 * Fixture.Restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Xunit;
using static VeldeTia.Tests.GameFixture;

namespace VeldeTia.Tests
{
    /// <summary>
    /// One test a job of the game, driven with the controller.
    /// </summary>
    [Collection("Game")]
    public class JobTests
    {
        /// <summary>
        /// Shared with every class in the "Game" collection, so the game state it holds is not
        /// reset between tests unless Restart is called.
        /// </summary>
        private readonly GameFixture Fixture;

        public JobTests(GameFixture fixture)
        {
            Fixture = fixture;
        }

        [Fact]
        public void StartShowsTheMainMenuWithDefaultsLoaded()
        {
            // The back buffer is expected at 1280×720 once the game has started.
            Assert.Equal(new Point(1280, 720), new Point(Fixture.Game.GraphicsDevice.PresentationParameters.BackBufferWidth, Fixture.Game.GraphicsDevice.PresentationParameters.BackBufferHeight));
            Assert.NotNull(MyStorageDevice.Device);
            Assert.Same(Globals.MenuMain, Fixture.StartMenu);
            Assert.True(Fixture.StartShowsTitle);
            // In trial mode "Unlock Full Game" sits at index 1, so Best Times is two Downs away,
            // Options three, Help four, Credits five, and Exit is reached by one Up that wraps
            // from New Game.
            Assert.Equal(new[] { "New Game", "Unlock Full Game", "Best Times", "Options", "Help", "Credits", "Exit" }, Fixture.StartMenuItems);
            Assert.Equal("Background4", Fixture.StartOptions.BackgroundFileName);
            Assert.NotNull(Fixture.StartOptions.BackgroundTexture);
            // Defaults in order: sound bars, music bars, custom width, custom height and custom
            // mines.
            Assert.Equal(new[] { 30, 30, 48, 24, 150 }, new[] { Fixture.StartOptions.SoundVolumeBars, Fixture.StartOptions.MusicVolumeBars, Fixture.StartOptions.CustomWidth, Fixture.StartOptions.CustomHeight, Fixture.StartOptions.CustomMines });
            Assert.True(Fixture.StartOptions.VibrationEnabled);
            // All three best-time lists start empty.
            Assert.Equal(new[] { 0, 0, 0 }, Fixture.StartBestTimes.Select(list => list.Count));
            Assert.Equal(6, Songs.Playlist.Count);
            Assert.NotNull(MediaPlayer.Queue.ActiveSong);
        }

        [Fact]
        public void NewGameDealsTheChosenBoardThenPlays()
        {
            Fixture.Restart();
            // A on New Game opens the difficulty menu; Down then A picks its second entry, which
            // deals a 16×16 board with 40 mines.
            Fixture.Press(A);
            Assert.Same(Globals.MenuNewGameDifficulty, MenuManager.CurrentMenu);
            Fixture.Press(Down, A);
            Assert.Null(MenuManager.CurrentMenu);
            Assert.Equal(EGameplayState.DealingSquares, Gameplay.GameplayState);
            Assert.Equal(new[] { 16, 16, 40 }, new[] { Gameplay.BoardWidth, Gameplay.BoardHeight, Gameplay.BoardMines });
            // Counts frames until dealing ends, stopping at 300 so a stuck state fails the
            // assertion instead of looping forever.
            int frames = 0;
            while (Gameplay.GameplayState == EGameplayState.DealingSquares && frames < 300)
            {
                // Passes true on frames 0, 50, 100 and so on, and false on all others.
                Fixture.Frame(frames % 50 == 0);
                frames++;
            }
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
            // Dealing must finish within two frames of 225.
            Assert.InRange(frames, 180 + 45, 180 + 45 + 2);
            // Mines are only placed by the first pick, so their count is checked after A.
            Fixture.Press(A);
            Assert.Equal(40, Squares(square => square.HasMine).Count());
        }

        [Fact]
        public void PlayUncoversInWavesMarksAndEndsOnAMine()
        {
            Fixture.Restart();
            Fixture.StartGame(0);
            // The cursor starts at (4, 4).
            Assert.Equal(new Point(4, 4), Gameplay.CursorSquarePoint);
            Fixture.Press(A);
            // The first uncover starts the timer, which is null until then.
            Assert.NotNull(Gameplay.TimeFrames);
            // Right after the press only the picked square is open; its neighbour (3, 3) opens two
            // frames later, so uncovering spreads outward over frames.
            Assert.False(At(new Point(4, 4)).HasCover);
            Assert.True(At(new Point(3, 3)).HasCover);
            Fixture.Frames(2);
            Assert.False(At(new Point(3, 3)).HasCover);
            Fixture.Settle();

            Point covered = Squares(square => square.HasCover).First();
            // B cycles a covered square's mark in the order Flag, Question, None, ending back
            // where it began.
            foreach (ESquareMark mark in new[] { ESquareMark.Flag, ESquareMark.Question, ESquareMark.None })
            {
                Fixture.PressOn(covered, B);
                Assert.Equal(mark, At(covered).Mark);
            }

            // A number with a covered safe square beside it: flagging its mines and pressing Y
            // uncovers the rest.
            Point number = Squares(square => !square.HasCover && square.Number > 0)
                .First(point => Gameplay.GetAdjacentPoints(point.X, point.Y).Any(p => At(p).HasCover && !At(p).HasMine));
            // Flags every mine around the chosen number directly, so that Y has the flags it
            // needs.
            foreach (Point mine in Gameplay.GetAdjacentPoints(number.X, number.Y).Where(p => At(p).HasMine))
                At(mine).Mark = ESquareMark.Flag;
            Fixture.PressOn(number, Y);
            // After Y every neighbour is either a mine or uncovered.
            Assert.All(Gameplay.GetAdjacentPoints(number.X, number.Y), p => Assert.True(At(p).HasMine || !At(p).HasCover));

            // A on an unflagged mine ends the game at once.
            Fixture.PressOn(Squares(square => square.HasMine && square.Mark != ESquareMark.Flag).First(), A);
            Assert.Equal(EGameplayState.GameOver, Gameplay.GameplayState);
        }

        [Fact]
        public void AWinWithATopTenTimeAsksANameAndShowsTheTable()
        {
            Fixture.Restart();
            // Leaves trial mode so that no trial limit stops the game and a best time can be
            // recorded.
            Guide.SimulateTrialMode = false;
            Fixture.StartBeginnerAndPick();
            // Snapshot with ToList, because each press changes covers while the sequence would
            // still be read.
            foreach (Point safe in Squares(square => square.HasCover && !square.HasMine).ToList())
            {
                // Skips squares that an earlier wave has already opened.
                if (At(safe).HasCover)
                    Fixture.PressOn(safe, A);
            }
            Fixture.Frame();
            Assert.Equal(EGameplayState.Completed, Gameplay.GameplayState);
            // On a win every mine is shown flagged, including the ones the player never marked.
            Assert.All(Squares(square => square.HasMine), mine => Assert.Equal(ESquareMark.Flag, At(mine).Mark));

            Fixture.Press(A);
            Assert.True(Guide.IsVisible);
            // The typed text is fed to the Guide keyboard; the name then saved is only "Zo".
            Fixture.StandardInput.Add("Zo\u00eb");
            // Polls for up to about five seconds (500 × 10 ms) for the keyboard to close.
            for (int i = 0; i < 500 && Guide.IsVisible; i++)
                Thread.Sleep(10);
            CBestTime best = Assert.Single(Globals.BestTimes[0]);
            Assert.Equal("Zo", best.Name);
            // The stored seconds match the finished game's time.
            Assert.Equal(Gameplay.GetSeconds(), best.Seconds);
            Assert.True(File.Exists(Path.Combine(Fixture.SaveFolder, "BestTimes.dat")));
            CMenuBestTimes table = Assert.IsType<CMenuBestTimes>(MenuManager.CurrentMenu);
            // FromEndGame marks that the table was opened by the win and not from the menu.
            Assert.True(table.FromEndGame);

            Fixture.Frame();
            // Leaving the table un-deals the board, which takes under 50 frames before the game
            // returns to NoGame and the main menu.
            Fixture.Press(A);
            Assert.Equal(EGameplayState.DesDealingSquares, Gameplay.GameplayState);
            Fixture.Frames(50);
            Assert.Equal(EGameplayState.NoGame, Gameplay.GameplayState);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
        }

        [Fact]
        public void StartPausesWithContinueNewGameAndExitConfirmations()
        {
            Fixture.Restart();
            Fixture.StartGame(0);
            // Start during play opens the main menu with "Continue Game" selected.
            Fixture.Press(Start);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            Assert.Equal("Continue Game", Globals.MenuMain.MenuItems[Globals.MenuMain.SelectedIndex].Text);
            Fixture.Press(A);
            Assert.Null(MenuManager.CurrentMenu);
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);

            // Choosing New Game during play asks for confirmation first; B backs out to the pause
            // menu.
            Fixture.Press(Start, Down, A);
            Assert.IsType<CMenuNewGameConfirmation>(MenuManager.CurrentMenu);
            Fixture.Press(B);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            // Exit also asks for confirmation; backing out of both confirmations leaves the game
            // in Playing.
            Fixture.Press(Up, Up, A);
            Assert.IsType<CMenuExitConfirmation>(MenuManager.CurrentMenu);
            Fixture.Press(B);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
            Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
        }

        [Fact]
        public void BestTimesAreANoticeInTrialAndTablesInTheFullVersion()
        {
            Fixture.Restart();
            Fixture.Press(Down, Down, A);
            // In trial mode Best Times shows a notice instead of the tables.
            Assert.IsType<CMenuDemoAdForBestTimes>(MenuManager.CurrentMenu);
            Fixture.Press(B);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);

            Guide.SimulateTrialMode = false;
            Globals.BestTimes[1].Add(new CBestTime(77, "Ann"));
            // Shown again so that the menu is rebuilt for the full version, where Best Times moves
            // to index 1.
            Globals.MenuMain.Show();
            Fixture.Press(Down, A);
            Assert.Same(Globals.MenuBestTimesDifficulty, MenuManager.CurrentMenu);
            // The second difficulty is index 1, which holds the entry added above.
            Fixture.Press(Down, A);
            CMenuBestTimes table = Assert.IsType<CMenuBestTimes>(MenuManager.CurrentMenu);
            Assert.Equal(1, table.DifficultyToShow);
            Assert.False(table.FromEndGame);
            Fixture.Press(B);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
        }

        [Fact]
        public void OptionsChangedInTheMenuAreSavedOnBack()
        {
            Fixture.Restart();
            Fixture.Press(Down, Down, Down, A);
            Assert.Same(Globals.MenuOptions, MenuManager.CurrentMenu);
            // One Left on the sound row lowers the bars from 30 to 29, so the master volume
            // becomes 0.5 × 29 / 30 ≈ 0.48333, checked to 5 decimal places.
            Fixture.Press(Left);
            Assert.Equal(0.5f * 29 / 30, SoundEffect.MasterVolume, 5);
            // Two rows down is the vibration toggle, which Left turns off.
            Fixture.Press(Down, Down, Left);
            Assert.False(Globals.Options.VibrationEnabled);
            Fixture.Press(Down, Down, Down, Down, A);
            Assert.IsType<CMenuBackground>(MenuManager.CurrentMenu);
            // Right moves from Background4 to the next background, which is stored at index 4 of
            // Textures.Backgrounds as "Background5".
            Fixture.Press(Right, A);
            Assert.Same(Globals.MenuOptions, MenuManager.CurrentMenu);
            Assert.Same(Textures.Backgrounds[4, 0].Texture, Globals.Options.BackgroundTexture);
            // B leaves the options menu, and that is when they are saved; the reload below proves
            // the values reached the file.
            Fixture.Press(B);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);

            Globals.LoadOptions();
            Assert.Equal(29, Globals.Options.SoundVolumeBars);
            Assert.False(Globals.Options.VibrationEnabled);
            Assert.Equal("Background5", Globals.Options.BackgroundFileName);
            Assert.Same(Textures.Backgrounds[4, 0].Texture, Globals.Options.BackgroundTexture);
        }

        [Fact]
        public void HelpGoesFromControlsToRulesAndBack()
        {
            Fixture.Restart();
            Fixture.Press(Down, Down, Down, Down, A);
            Assert.IsType<CMenuHelpControls>(MenuManager.CurrentMenu);
            Fixture.Press(A);
            Assert.IsType<CMenuHelpRules>(MenuManager.CurrentMenu);
            Fixture.Press(B);
            Assert.IsType<CMenuHelpControls>(MenuManager.CurrentMenu);
            // A on the rules page returns straight to the main menu.
            Fixture.Press(A, A);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
        }

        [Fact]
        public void CreditsOpenAndBReturns()
        {
            Fixture.Restart();
            Fixture.Press(Down, Down, Down, Down, Down, A);
            Assert.IsType<CMenuCredits>(MenuManager.CurrentMenu);
            Fixture.Press(B);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
        }

        [Fact]
        public void ExitWithNoGameLeavesOnceTheSelectSoundHasStopped()
        {
            Fixture.Restart();
            SoundState? soundAtExit = null;
            // Records the select sound's state at the moment the game tries to exit, and cancels
            // the exit so the shared game keeps running for later tests.
            EventHandler<ExitingEventArgs> exiting = (sender, e) =>
            {
                soundAtExit = MenuManager.LastPlayingSound.State;
                e.Cancel = true;
            };
            Fixture.Game.Exiting += exiting;
            try
            {
                Fixture.Press(Up);
                Assert.Equal("Exit", Globals.MenuMain.MenuItems[Globals.MenuMain.SelectedIndex].Text);
                // A is held for exactly one frame, so the menu sees one press.
                Fixture.Set(A, true);
                Fixture.Frame(false);
                Fixture.Set(A, false);
                // Exit is deferred while the select sound is still playing.
                Assert.True(MenuManager.WaitingSoundToExit);
                Assert.Equal(SoundState.Playing, MenuManager.LastPlayingSound.State);
                // Keeps running frames, up to 500 of them about 2 ms apart, until the Exiting
                // handler fires.
                for (int i = 0; i < 500 && soundAtExit == null; i++)
                {
                    Thread.Sleep(2);
                    Fixture.Frame();
                }
                // The exit is only raised once the sound has stopped.
                Assert.Equal(SoundState.Stopped, soundAtExit);
            }
            finally
            {
                // Unhooks the handler and clears the wait flag even on failure, so later tests in
                // the collection do not exit or stay waiting.
                Fixture.Game.Exiting -= exiting;
                MenuManager.WaitingSoundToExit = false;
            }
        }

        [Fact]
        public void TheTrialStopsPlayAtItsLimitAndCannotBuy()
        {
            Fixture.Restart();
            Fixture.StartBeginnerAndPick();
            // Opens one safe square per press until the movement-limit notice appears, trying at
            // most 80 times.
            for (int i = 0; i < 80 && !(MenuManager.CurrentMenu is CMenuDemoAdForMovementLimit); i++)
                Fixture.PressOn(Squares(square => square.HasCover && !square.HasMine).First(), A);
            Assert.IsType<CMenuDemoAdForMovementLimit>(MenuManager.CurrentMenu);
            // The limit is hit either after 15 movements or when the safe squares left reach the
            // trial's own limit.
            Assert.True(Gameplay.TrialMovements == 15 || Gameplay.SquaresToUncoverTrialLimitReached());
            int? time = Gameplay.TimeFrames;
            Fixture.Frames(5);
            // The timer stays frozen while the notice is open.
            Assert.Equal(time, Gameplay.TimeFrames);

            // A on the notice only writes a marketplace line and leaves the notice open, since
            // buying is not possible here.
            Assert.Contains("[Marketplace]", Output(() => Fixture.Press(A)));
            Assert.IsType<CMenuDemoAdForMovementLimit>(MenuManager.CurrentMenu);
            Fixture.Press(B);
            // B ends the game: the board is un-dealt and the main menu returns within 50 frames.
            Assert.Equal(EGameplayState.DesDealingSquares, Gameplay.GameplayState);
            Fixture.Frames(50);
            Assert.Same(Globals.MenuMain, MenuManager.CurrentMenu);
        }

        [Fact]
        public void AnInvalidActionVibratesFifteenFramesOnlyWhenEnabled()
        {
            Fixture.Restart();
            Fixture.StartBeginnerAndPick();
            // B on the already uncovered pick is refused and starts a vibration: one line at the
            // press, nothing in the next 14 frames.
            Assert.Equal("Vibration: 1 0\n", Output(() =>
            {
                Fixture.Set(B, true);
                Fixture.Frame();
                Fixture.Set(B, false);
                Fixture.Frames(14);
            }));
            // The 16th frame after the press ends the vibration, so it lasts 15 frames.
            Assert.Equal("Vibration: 0 0\n", Output(() => Fixture.Frame()));

            Globals.Options.VibrationEnabled = false;
            // With vibration off the same action writes nothing over 21 frames.
            Assert.Equal("", Output(() =>
            {
                Fixture.Press(B);
                Fixture.Frames(20);
            }));
        }

        [Fact]
        public void WhenASongStopsTheNextPlaysWrappingAfterTheSixth()
        {
            // This test does not restart the game; it drives MediaPlayer directly.
            Songs.CurrentSongIndex = 2;
            MediaPlayer.Play(Songs.Playlist[2]);
            // Stopping a song moves to the next one: index 2 goes to 3 and that song is queued.
            MediaPlayer.Stop();
            Assert.Equal(3, Songs.CurrentSongIndex);
            Assert.Same(Songs.Playlist[3], MediaPlayer.Queue.ActiveSong);

            Songs.CurrentSongIndex = 5;
            MediaPlayer.Play(Songs.Playlist[5]);
            // After the sixth song, index 5, playback wraps to index 0 and keeps playing.
            MediaPlayer.Stop();
            Assert.Equal(0, Songs.CurrentSongIndex);
            Assert.Same(Songs.Playlist[0], MediaPlayer.Queue.ActiveSong);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void ADroppedStorageDeviceIsAskedForAgainAndSavingGoesOn()
        {
            Fixture.Restart();
            StorageDevice dropped = MyStorageDevice.Device;
            // Drops the storage device; one frame is enough for a new one to be obtained.
            MyStorageDevice.Device = null;
            Fixture.Frame();
            Assert.NotNull(MyStorageDevice.Device);
            Assert.NotSame(dropped, MyStorageDevice.Device);
            // The menu still takes input after the device is replaced.
            Fixture.Press(Down);
            Assert.Equal(1, Globals.MenuMain.SelectedIndex);
            Globals.SaveOptions();
            // Saving still writes Options.dat to the save folder.
            Assert.True(File.Exists(Path.Combine(Fixture.SaveFolder, "Options.dat")));
        }
    }
}
