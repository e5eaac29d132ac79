/*
 * Shows the best-time table for one difficulty in a fixed-size panel: a title, a header row, one
 * line per rank slot with a truncated name and a right-aligned time, and a button on the last row.
 * Show(int, bool) must run first to set the difficulty, size the panel and clear the items, so the
 * inherited Update and Draw handle only the background and animation. FromEndGame decides which
 * button is drawn and which input leaves the table: A withdraws the board and closes the menu,
 * while B returns to the main menu.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Globalization;

namespace VeldeTia
{
    public class CMenuBestTimes : CMenu
    {
        public bool FromEndGame;
        /// <summary>
        /// Indexes Globals.BestTimes. Only 0 to 2 get a title; any other value leaves the title
        /// empty.
        /// </summary>
        public int DifficultyToShow;

        public void Show(int difficultyToShow, bool fromEndGame)
        {
            base.Show();

            FromEndGame = fromEndGame;
            DifficultyToShow = difficultyToShow;
            // The table has no selectable items, so base navigation does nothing and base Draw
            // paints only the panel.
            this.MenuItems.Clear();

            // PanelContentGridHeight reads this back as 14 rows, so the button lands on row 13.
            // The extra 4 px stay in the panel height and give the button, which is shifted down 2
            // px, room below it.
            PanelContentHeight = GridSize * 14 + 4;
            PanelContentWidth = GridSize * 12;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            // Width of "0" serves as the fixed cell for every character of the monospaced rank and
            // time strings, so their digits line up in columns.
            int digitsWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
            int secondsWidth = (int)Textures.MenuSpriteFont.MeasureString(Texts.Seconds).X;

            // Rank labels are right-aligned at RankBaseX, which is three digit cells past rankX.
            // With 20 px digits, "1." starts at RankBaseX - 40 and "10." at RankBaseX - 60, so the
            // dots line up.
            int rankX = PanelRectangle.X + PanelPaddingHorizontal - digitsWidth;
            // Names start two digit cells plus the horizontal padding after rankX, leaving room
            // for ranks up to "10.".
            int nameX = rankX + digitsWidth * 2 + PanelPaddingHorizontal;
            // The seconds header is right-aligned to the panel's inner right edge, the same edge
            // the times use.
            int secondsX = PanelRectangle.Right - PanelPaddingHorizontal - secondsWidth;
            
            string title = "";
            switch (DifficultyToShow)
            {
                case 0: title = (Texts.MenuBestTimes_Part1 + Texts.Difficulty0 + Texts.MenuBestTimes_Part2).ToUpper(CultureInfo.InvariantCulture); break;
                case 1: title = (Texts.MenuBestTimes_Part1 + Texts.Difficulty1 + Texts.MenuBestTimes_Part2).ToUpper(CultureInfo.InvariantCulture); break;
                case 2: title = (Texts.MenuBestTimes_Part1 + Texts.Difficulty2 + Texts.MenuBestTimes_Part2).ToUpper(CultureInfo.InvariantCulture); break;
            }
            DrawStringWithShadowBoldCentered(mySpriteBatch, title, Grid2PixelY(0), TextColor);

            DrawStringWithShadow(mySpriteBatch, Texts.Name, new Vector2(nameX, Grid2PixelY(1)), TextColor);
            DrawStringWithShadow(mySpriteBatch, Texts.Seconds, new Vector2(secondsX, Grid2PixelY(1)), TextColor);

            List<CBestTime> CurrentBestTimes = Globals.BestTimes[DifficultyToShow];

            // Every rank slot is numbered even when empty; a name and time are drawn only where an
            // entry exists.
            for (int i = 0; i < Constants.MaxBestTimesCount; i++)
            {
                int LineY = Grid2PixelY(2 + i);

                int RankBaseX = rankX + digitsWidth * 3;

                string rankString = (i + 1).ToString() + ".";
                DrawStringWithShadowMonospaced(mySpriteBatch, rankString, new Vector2(RankBaseX - digitsWidth * rankString.Length, LineY), TextColor, digitsWidth);

                if (i < CurrentBestTimes.Count)
                {
                    string Name = CurrentBestTimes[i].Name;
                    // Names are cut to 15 characters to stay clear of the seconds column.
                    if (Name.Length > 15)
                    {
                        Name = Name.Substring(0, 15);
                    }
                    string Seconds = CurrentBestTimes[i].Seconds.ToString();

                    DrawStringWithShadow(mySpriteBatch, Name, new Vector2(nameX, LineY), TextColor2);
                    // Right-aligns the time by its character count times the digit cell: with 20
                    // px digits, "125" starts 60 px left of the inner right edge.
                    DrawStringWithShadowMonospaced(mySpriteBatch, Seconds, new Vector2(PanelRectangle.Right - PanelPaddingHorizontal - Seconds.Length * digitsWidth, LineY), TextColor2, digitsWidth);
                }
            }

            int ItemsY = Grid2PixelY(PanelContentGridHeight - 1) + 2;
            if (FromEndGame)
            {
                DrawButtonWithString(mySpriteBatch, Textures.ButtonA, Texts.Continue, false, new Vector2((PanelRectangle.Left + (PanelRectangle.Width - GetButtonWithStringWidth(Texts.Continue)) / 2), ItemsY));
            }
            else
            {
                DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2((PanelRectangle.Left + (PanelRectangle.Width - GetButtonWithStringWidth(Texts.Back)) / 2), ItemsY));
            }
        }

        public override void Update()
        {
            base.Update();

            // From the end of a game only A leaves, withdrawing the board; otherwise only B returns
            // to the main menu.
            if (FromEndGame && Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                // The gameplay state is set before the menu is cleared, so control passes straight
                // to the board withdrawal.
                Gameplay.GameplayState = EGameplayState.DesDealingSquares;
                DisableMenu();
                Sounds.MenuSelect.Play();
            }
            else if (!FromEndGame && (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack))
            {
                // Passing false keeps the main menu's previous selection instead of resetting it.
                Globals.MenuMain.Show(false);
                Sounds.MenuSelect.Play();
            }
        }
    }
}
