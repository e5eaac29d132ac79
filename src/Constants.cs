/*
 * Central tuning values and all user-facing strings. Constants holds compile-time numbers for
 * screen size, volume scaling, best-time list size, board presets and custom-board limits. Texts
 * holds static, non-const string fields, and some of them are built from others: the version label
 * comes from the version numbers, and the rule lines use a shared indent prefix. MyGame.Initialize
 * calls LoadEnglish on Texts; its empty body leaves every field at the value it was initialised
 * with.
 */
using System;
using Microsoft.Xna.Framework;

namespace VeldeTia
{
	internal class Constants
	{
		public const int GameVersionMajor = 1;
		public const int GameVersionMinor = 0;
		
		/// <summary>
		/// Back-buffer size requested by MyGame. MenuManager also centres the title image against
		/// ScreenWidth.
		/// </summary>
		public const int ScreenWidth = 1280;
		public const int ScreenHeight = 720;
		public const int HorizontalSafeArea = 100;
		public const int VerticalSafeArea = 58;

		/// <summary>
		/// Volume settings are counts of bars out of this total. COptions divides by it to get the
		/// fraction of the base volume, so changing it rescales every saved setting.
		/// </summary>
		public const int TotalVolumeBars = 30;

		/// <summary>
		/// The levels applied at full bars: sound effects reach 0.5 and music reaches 0.2.
		/// LoadOptions writes the scaled values into the library master volumes.
		/// </summary>
		public const float SoundEffectBaseVolume = 0.5f;
		public const float MediaPlayerBaseVolume = 0.2f;

		/// <summary>
		/// Globals.CheckBestTime trims each difficulty's best-time list to this many entries,
		/// dropping the slowest.
		/// </summary>
		public const int MaxBestTimesCount = 10;

		public const int ScoreBoardHeight = 64;

		public const int MaxBoardPixelsWidth = 1080;
		public const int MaxBoardPixelsHeight = 540;

		public const int DealingPartOneFrames = 180;
		public const int DealingPartTwoFrames = 45;
		public const int UncoverWaitFrames = 3;

		/// <summary>
		/// The angle step of π/20 radians means a full turn takes 2π / (π/20) = 40 steps.
		/// </summary>
		public const double MenuAnimationAngleVelocity = Math.PI/20.0;
		public const double MenuAnimationRadius = 2;

		public const int WaitToRepeatKeyShortPause = 15;
		
		public const int MenuWaitToRepeatKeyLongPause = 25;
		public const int MenuWaitToRepeatKeyShortPause = 5;

		public const int TrialLimit_SquaresToUncover = 2;
		public const int TrialLimit_MovementsForDifficulty0 = 15;
		public const int TrialLimit_MovementsForDifficulty1AndCustom = 20;
		public const int TrialLimit_MovementsForDifficulty2 = 25;

		/// <summary>
		/// The standard presets are 9×9 with 10 mines, 16×16 with 40, and 30×16 with 99. The
		/// new-game menu both shows these values and starts games with them, so a change here
		/// changes both.
		/// </summary>
		public const int Difficulty0_Width = 9;
		public const int Difficulty0_Height = 9;
		public const int Difficulty0_Mines = 10;

		public const int Difficulty1_Width = 16;
		public const int Difficulty1_Height = 16;
		public const int Difficulty1_Mines = 40;

		public const int Difficulty2_Width = 30;
		public const int Difficulty2_Height = 16;
		public const int Difficulty2_Mines = 99;

		/// <summary>
		/// Bounds for custom boards. A fresh COptions starts from the maximum size, 48×24, with the
		/// 150-mine default, rather than from the minimums.
		/// </summary>
		public const int CustomMinimumWidth = 9;
		public const int CustomMinimumHeight = 9;
		public const int CustomMinimumMines = 10;
		public const int CustomMaximumWidth = 48;
		public const int CustomMaximumHeight = 24;
		public const int CustomDefaultMines = 150;
	}

	public static class Texts
	{
		public static string Copyright = "©2010  Robin Example";
		public static string GameName = "Classic Minesweeper";
		/// <summary>
		/// Built once, when the type is initialised, from the version constants, giving "Version
		/// 1.0". Changing the constants changes this string.
		/// </summary>
		public static string Version = "Version " + Constants.GameVersionMajor + "." + Constants.GameVersionMinor;

		public static string Difficulty0 = "Beginner";
		public static string Difficulty1 = "Intermediate";
		public static string Difficulty2 = "Advanced";
		public static string DifficultyCustom = "Custom";

		public static string MenuMain_ContinueGame = "Continue Game";
		public static string MenuMain_NewGame = "New Game";
		public static string MenuMain_UnlockFullGame = "Unlock Full Game";
		public static string MenuMain_BestTimes = "Best Times";
		public static string MenuMain_Help = "Help";
		public static string MenuMain_Options = "Options";
		public static string MenuMain_Credits = "Credits";
		public static string MainMenu_Exit = "Exit";

		/// <summary>
		/// The trailing spaces are part of the labels. Their measured widths decide where each
		/// number is drawn in the new-game menu.
		/// </summary>
		public static string MenuNewGameDifficulty_Width = "Width: ";
		public static string MenuNewGameDifficulty_Height = "Height: ";
		public static string MenuNewGameDifficulty_Mines = "Mines: ";

		public static string MenuBestTimes_Part1 = "Best Times (";
		public static string MenuBestTimes_Part2 = ")";

		/// <summary>
		/// Labels for the options menu entries. The enabled and disabled strings are the two
		/// possible values shown for the vibration setting.
		/// </summary>
		public static string MenuOptions_SelectBackground = "Select Background";
		public static string MenuOptions_SoundVolume = "Sound Volume:";
		public static string MenuOptions_MusicVolume = "Music Volume:";
		public static string MenuOptions_Vibration = "Vibration:";
		public static string MenuOptions_CustomWidth = "Custom Width:";
		public static string MenuOptions_CustomHeight = "Custom Height:";
		public static string MenuOptions_CustomMines = "Custom Mines:";
		public static string MenuOptions_Back = "Back";
		public static string MenuOptions_Enabled = "Enabled";
		public static string MenuOptions_Disabled = "Disabled";

		/// <summary>
		/// Prompts shown when leaving a game and when a new best time is recorded.
		/// ShowBestTimeKeyboardInput passes NewBestTimeNotice and EnterName as the keyboard title
		/// and description.
		/// </summary>
		public static string QuitGameQuestion = "Are you sure you want to quit the current game?";
		public static string NewBestTimeNotice = "You have a new best time!";
		public static string EnterName = "Enter your name:";

		public static string Yes = "Yes";
		public static string No = "No";
		public static string Continue = "Continue";
		public static string Play = "Play";
		public static string Select = "Select";
		public static string Back = "Back";
		public static string MainMenu = "Main Menu";
		public static string ReturnToMainMenu = "Return to Main Menu";
		public static string NextPage = "Next Page";
		public static string PreviousPage = "Previous Page";
		public static string Name = "Name";
		public static string Seconds = "Seconds";

		public static string TrialNotice1 = "The trial version is limited in the number of squares you can uncover.";
		public static string TrialNotice2 = "Unlock the full game to remove this limitation.";
		
		public static string UnlockFullGame = "Unlock Full Game";

		public static string BestTimesTrialNotice1 = "Feature not available on the trial version.";

		public static string DeviceMessageBox_Title = "Device selection";
		public static string DeviceMessageBox_Text = "Select a device for options and best times to continue.";
		public static string DeviceRemovedMessageBox_Title = "Device removed";
		public static string DeviceRemovedMessageBox_Text = "Please, insert the device again. " +
			"If only one device is connected and you continue, that device will be used and " +
			"its options and best times will be overwritten with the current ones.";
		public static string CantBuyMessageBox_Title = "Marketplace";
		public static string CantBuyMessageBox_Text = "Please, use a controller signed in with an " +
			"account that can buy games in order to unlock the full game.";
		public static string OKMessageBox_Button = "OK";

		public static string Credits_CreditAZS = "Robin Example";

		public static string Credits_TitleGeneral = "Game Programming and Design:";
		public static string Credits_CreditGeneral1 = Credits_CreditAZS;

		public static string Credits_TitleGraphics = "Graphics:";
		public static string Credits_CreditGraphics1 = Credits_CreditAZS + ", Alex Sample, Casey Demo, ";
		public static string Credits_CreditGraphics2 = "Drew Placeholder, Jamie Test, Morgan Fictive, Taylor ";
		public static string Credits_CreditGraphics3 = "Mock, Jordan Dummy, Riley Stand, Quinn ";
		public static string Credits_CreditGraphics4 = "Sample, Avery Fake, Parker Imaginary";

		public static string Credits_TitleMusic = "Music:";
		public static string Credits_CreditMusic1 = "Lee Composer";

		public static string HelpController_Title = "GAME CONTROLS";
		public static string HelpController_StickAndDPAD = "Move cursor";
		public static string HelpController_Start = "Show menu";
		public static string HelpController_A = "Uncover the selected square";
		public static string HelpController_B = "Mark the selected square with a flag or a question mark";

		/// <summary>
		/// These two strings form one sentence across two lines, and the first one ends with a
		/// space.
		/// </summary>
		public static string HelpController_Y = "Uncover all the surrounding unflagged squares of a number ";
		public static string HelpController_Y2 = "having as many adjacent flags as the value of the number";
		
		public static string HelpRules_Title = "GAME RULES";
		/// <summary>
		/// Three-space prefix that marks the first line of each rule. CMenuHelpRules draws it as an
		/// indent and also tests for it with StartsWith to decide where a bullet goes.
		/// </summary>
		public static string HelpRulesNewLine = "   ";
		/// <summary>
		/// Each rule is either one prefixed string, or a prefixed string followed by an unprefixed
		/// continuation line. Array order is display order, one element per drawn line. Adding a
		/// line grows the rules panel, because its height is the line count plus four.
		/// </summary>
		public static string[] HelpRulesLines = new string[]
		{
			Texts.HelpRulesNewLine + "The goal of the game is to uncover all the squares that do not ",
			"contain mines without detonating any mines.",

			Texts.HelpRulesNewLine + "If an uncovered square contains a mine, it is detonated and the ",
			"game is over.",

			Texts.HelpRulesNewLine + "The numbers indicate how many adjacent squares contain mines.",

			Texts.HelpRulesNewLine + "Mark a square with a flag if you suspect the presence of a mine.",

			Texts.HelpRulesNewLine + "Squares marked with a flag cannot be uncovered.",

			Texts.HelpRulesNewLine + "Mark a square with a question mark if you are not sure it ",
			"contains a mine.",
		};

		/// <summary>
		/// MyGame.Initialize calls this at startup. Because the body is empty, the initial values
		/// above are the texts shown.
		/// </summary>
		public static void LoadEnglish()
		{
		}
	}
}
