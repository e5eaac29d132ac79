using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

// The game's window and GL context belong to one thread, so every test runs on that one.
[assembly: CollectionBehavior(MaxParallelThreads = 1)]

namespace VeldeTia.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// One real MyGame for all tests, started as Program.Main starts it, with its save folder in a
    /// temporary folder and standard input fed by the tests. Buttons are pressed on the controller
    /// stand-in's SDL pad, and each frame is the game's own update and draw.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public const int A = 0, B = 1, Y = 3, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;

        public readonly MyGame Game;
        public readonly string Home;
        public readonly string SaveFolder;
        public readonly BlockingCollection<string> StandardInput = new BlockingCollection<string>();

        /// <summary>
        /// What the first frames left, before any test ran.
        /// </summary>
        public readonly CMenu StartMenu;
        public readonly bool StartShowsTitle;
        public readonly string[] StartMenuItems;
        public readonly COptions StartOptions;
        public readonly List<List<CBestTime>> StartBestTimes;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport("libSDL2-2.0.so.0")]
        private static extern void SDL_JoystickUpdate();

        private readonly IntPtr Pad;

        private class LineReader : TextReader
        {
            private readonly BlockingCollection<string> Lines;
            public LineReader(BlockingCollection<string> lines) { Lines = lines; }
            public override string ReadLine() { return Lines.Take(); }
        }

        public GameFixture()
        {
            Home = Path.Combine(Path.GetTempPath(), "VeldeTiaTests" + Environment.ProcessId);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
            SaveFolder = Path.Combine(Home, "SavedGames", Texts.GameName);
            Console.SetIn(new LineReader(StandardInput));
            Game = new MyGame();
            Pad = SDL_JoystickOpen(0);
            Frames(2);
            StartMenu = MenuManager.CurrentMenu;
            StartShowsTitle = StartMenu.ShowGameTitle;
            StartMenuItems = StartMenu.MenuItems.Select(item => item.Text).ToArray();
            StartOptions = Globals.Options;
            StartBestTimes = Globals.BestTimes;
        }

        public void Dispose()
        {
            if (Directory.Exists(Home))
                Directory.Delete(Home, true);
        }

        /// <summary>
        /// One frame of the game with the controller as it is. Drawing is slow on this software
        /// renderer, so runs of frames skip it.
        /// </summary>
        public void Frame(bool draw = true)
        {
            SDL_JoystickUpdate();
            if (!draw)
                Game.SuppressDraw();
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame(false);
        }

        public void Set(int button, bool pressed)
        {
            SDL_JoystickSetVirtualButton(Pad, button, (byte)(pressed ? 1 : 0));
        }

        /// <summary>
        /// Presses and releases each button in turn, a frame each.
        /// </summary>
        public void Press(params int[] buttons)
        {
            foreach (int button in buttons)
            {
                Set(button, true);
                Frame(false);
                Set(button, false);
                Frame();
            }
        }

        /// <summary>
        /// Back to a new start: no save files, trial, no game, the main menu.
        /// </summary>
        public void Restart()
        {
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
            Guide.SimulateTrialMode = true;
            MenuManager.WaitingSoundToExit = false;
            Globals.LoadOptions();
            Globals.LoadBestTimes();
            Gameplay.Initialize();
            Globals.MenuMain.Show();
            Globals.MenuNewGameDifficulty.SelectedIndex = 0;
            Globals.MenuBestTimesDifficulty.SelectedIndex = 0;
            Frame();
        }

        /// <summary>
        /// Runs frames until the squares being uncovered in waves are all open.
        /// </summary>
        public void Settle()
        {
            for (int i = 0; i < 100 && Gameplay.SquarePointsToUncoverQueue.Count > 0; i++)
                Frame(false);
        }

        /// <summary>
        /// Moves the cursor to the square and presses the button on it, then lets the waves end.
        /// </summary>
        public void PressOn(Point square, int button)
        {
            Gameplay.CursorSquarePoint = square;
            Press(button);
            Settle();
        }

        internal static IEnumerable<Point> Squares(Func<CSquare, bool> which)
        {
            for (int y = 0; y < Gameplay.BoardHeight; y++)
                for (int x = 0; x < Gameplay.BoardWidth; x++)
                    if (which(Gameplay.BoardSquares[x, y]))
                        yield return new Point(x, y);
        }

        internal static CSquare At(Point square)
        {
            return Gameplay.BoardSquares[square.X, square.Y];
        }

        /// <summary>
        /// What the game writes to standard output (the Guide and the controller stand-ins) while
        /// the action runs.
        /// </summary>
        public static string Output(Action action)
        {
            TextWriter standardOutput = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(standardOutput);
            }
            return output.ToString();
        }

        /// <summary>
        /// Starts a game from the main menu's difficulty list and skips the dealing.
        /// </summary>
        public void StartGame(int difficultyIndex)
        {
            Press(A);
            for (int i = 0; i < difficultyIndex; i++)
                Press(Down);
            Press(A, A);
        }

        /// <summary>
        /// Starts a Beginner game and makes the first pick in the middle.
        /// </summary>
        public void StartBeginnerAndPick()
        {
            StartGame(0);
            Press(A);
            Settle();
        }
    }
}
