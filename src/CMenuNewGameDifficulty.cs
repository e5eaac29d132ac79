/*
 * Offers the four board sizes as menu items and shows, beside each one, the width, height and mine
 * count it would start a game with. Show rebuilds the items and measures the label and digit
 * widths once, so Draw can lay out three label/value pairs per row without measuring again.
 * Choosing an item runs its handler, which starts a game with the matching sizes and closes the
 * menu. B or Back returns to the main menu. The custom row reads the saved options on every draw,
 * so it always shows the current settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
	public class CMenuNewGameDifficulty : CMenu
	{
		/// <summary>
		/// Horizontal gap in pixels between the end of one label/value pair and the next label.
		/// </summary>
		private const int LabelSeparation = 60;
		/// <summary>
		/// These pixel widths are cached by Show. Draw places columns with them, so Show must run
		/// before Draw; until it does, every width is zero and all columns start at the same point.
		/// </summary>
		private int LongestOptionWithValueStringWidth = 0;
		private int NumberWidth = 0;
		private int WidthTextWidth = 0;
		private int HeightTextWidth = 0;
		private int MinesTextWidth = 0;

		public override void Show()
		{
			base.Show();

			// Cleared first so that showing the menu again does not append a second set of four
			// items.
			this.MenuItems.Clear();
			this.MenuItems.Add(SMenuItem.CreateNew(Texts.Difficulty0, BeginnerEventHandler, false));
			this.MenuItems.Add(SMenuItem.CreateNew(Texts.Difficulty1, IntermediateEventHandler, false));
			this.MenuItems.Add(SMenuItem.CreateNew(Texts.Difficulty2, AdvancedEventHandler, false));
			this.MenuItems.Add(SMenuItem.CreateNew(Texts.DifficultyCustom, CustomEventHandler, false));

			// One grid row per item, with items starting at row zero.
			this.PanelContentGridHeight = this.MenuItems.Count;
			this.MenuItemsGridY = 0;

			this.LongestOptionWithValueStringWidth = this.GetLongestMenuItemStringWidth();

			// The width of the digit zero, passed as the per-character width when the numeric
			// values are drawn.
			this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;

			this.WidthTextWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.MenuNewGameDifficulty_Width).X;
			this.HeightTextWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.MenuNewGameDifficulty_Height).X;
			this.MinesTextWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.MenuNewGameDifficulty_Mines).X;

			// The panel width adds up the longest item text, a 40-pixel margin, the three label
			// widths, two label gaps and a final 40-pixel margin.
			this.PanelContentWidth = this.LongestOptionWithValueStringWidth + 40 +
									this.WidthTextWidth + this.HeightTextWidth + this.MinesTextWidth + 2 * LabelSeparation + 40;						
		}

		public override bool MenuItemsCentered
		{
			get
			{
				return false;
			}
		}

		public override void Draw(SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);

			// Left edge of the label columns: panel X plus 80 pixels plus the widest item text.
			// Every row uses the same edge, so the columns line up whichever item text is longest.
			int deltaPosTextAndValues = PanelRectangle.X + 80 + this.LongestOptionWithValueStringWidth;
			int width = 0, height = 0, mines = 0;
			for (int idx = 0; idx < this.MenuItems.Count; ++idx)
			{				
				// idx also selects the sizes. Items 0 to 2 use the fixed presets and item 3 uses
				// the custom options, so this switch must keep the same order as the items added
				// in Show.
				int y = Grid2PixelY(this.MenuItemsGridY + idx);

				switch (idx)
				{
					case 0:
						width = Constants.Difficulty0_Width;
						height = Constants.Difficulty0_Height;
						mines = Constants.Difficulty0_Mines;
						break;
					case 1:
						width = Constants.Difficulty1_Width;
						height = Constants.Difficulty1_Height;
						mines = Constants.Difficulty1_Mines;
						break;
					case 2:
						width = Constants.Difficulty2_Width;
						height = Constants.Difficulty2_Height;
						mines = Constants.Difficulty2_Mines;
						break;
					case 3:
						width = Globals.Options.CustomWidth;
						height = Globals.Options.CustomHeight;
						mines = Globals.Options.CustomMines;
						break;
				}

				this.DrawStringWithShadow(mySpriteBatch, Texts.MenuNewGameDifficulty_Width, new Vector2(deltaPosTextAndValues, y), this.TextColor);
				this.DrawStringWithShadow(mySpriteBatch, Texts.MenuNewGameDifficulty_Height, new Vector2(deltaPosTextAndValues + this.WidthTextWidth + LabelSeparation, y), this.TextColor);
				this.DrawStringWithShadow(mySpriteBatch, Texts.MenuNewGameDifficulty_Mines, new Vector2(deltaPosTextAndValues + this.WidthTextWidth + this.HeightTextWidth + 2 * LabelSeparation, y), this.TextColor);

				// Each value starts right after its own label. For example, the height value sits
				// at the column start, plus the width label, plus one gap, plus the height label.
				this.DrawStringWithShadowMonospaced(mySpriteBatch, width.ToString(), new Vector2(deltaPosTextAndValues + this.WidthTextWidth, y), this.TextColor, this.NumberWidth);
				this.DrawStringWithShadowMonospaced(mySpriteBatch, height.ToString(), new Vector2(deltaPosTextAndValues + this.WidthTextWidth + LabelSeparation + this.HeightTextWidth, y), this.TextColor, this.NumberWidth);
				this.DrawStringWithShadowMonospaced(mySpriteBatch, mines.ToString(), new Vector2(deltaPosTextAndValues + this.WidthTextWidth + this.HeightTextWidth + 2 * LabelSeparation + this.MinesTextWidth, y), this.TextColor, this.NumberWidth);
			}		
		}

		public override void Update()
		{
			base.Update();

			if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
			{
				// Execute plays the select sound itself, so unlike the Back branch there is no
				// sound call here.
				this.MenuItems[this.SelectedIndex].Execute();
				return;
			}

			if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
			{
				Sounds.MenuSelect.Play();
				Globals.MenuMain.Show(false);
			}
		}

		public override bool ShowGameTitle
		{
			get
			{
				// The title logo appears only while the gameplay state is NoGame.
				return Gameplay.GameplayState == EGameplayState.NoGame;
			}
		}

		/// <summary>
		/// Each handler starts the game first and then clears the current menu, so no menu stays
		/// over the new board.
		/// </summary>
		private void BeginnerEventHandler()
		{
			Gameplay.StartNewGame(Constants.Difficulty0_Width, Constants.Difficulty0_Height, Constants.Difficulty0_Mines);
			MenuManager.DisableMenu();
		}

		private void IntermediateEventHandler()
		{
			Gameplay.StartNewGame(Constants.Difficulty1_Width, Constants.Difficulty1_Height, Constants.Difficulty1_Mines);
			MenuManager.DisableMenu();
		}

		private void AdvancedEventHandler()
		{
			Gameplay.StartNewGame(Constants.Difficulty2_Width, Constants.Difficulty2_Height, Constants.Difficulty2_Mines);
			MenuManager.DisableMenu();
		}

		private void CustomEventHandler()
		{
			Gameplay.StartNewGame(Globals.Options.CustomWidth, Globals.Options.CustomHeight, Globals.Options.CustomMines);
			MenuManager.DisableMenu();
		}
	}
}
