/*
 * Shows a fixed credits screen: section titles in TextColor2, each followed by its credit lines in
 * TextColor, and a single Back button. Show sizes the panel to 13 grid rows and to the widest of
 * the nine strings it draws. Draw places each string on a grid row counted from the top, leaving
 * an empty row between sections. Pressing Back in Update returns to the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
    public class CMenuCredits : CMenu
    {
        public override void Show()
        {
            base.Show();

            MenuItems.Clear();
            // Text uses rows 0 to 10, row 11 is empty, and the Back button sits on row 12.
            PanelContentGridHeight = 13;
            // The width must include every string Draw renders, or a longer one would run past the
            // panel edge.
            PanelContentWidth = GetLongestStringWidth(Texts.Credits_TitleGeneral, Texts.Credits_TitleGraphics, Texts.Credits_TitleMusic, Texts.Credits_CreditGeneral1, Texts.Credits_CreditGraphics1, Texts.Credits_CreditGraphics2, Texts.Credits_CreditGraphics3, Texts.Credits_CreditGraphics4, Texts.Credits_CreditMusic1);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            int RowCount = 0;

            DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleGeneral, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor2);
            RowCount += 1;

            DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGeneral1, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor);
            // Adding 2 instead of 1 leaves an empty row before the next section title.
            RowCount += 2;

            DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleGraphics, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor2);
            RowCount += 1;
            DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGraphics1, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor);
            RowCount += 1;
            DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGraphics2, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor);
            RowCount += 1;
            DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGraphics3, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor);
            RowCount += 1;
            DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditGraphics4, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor);
            RowCount += 2;

            DrawStringWithShadow(mySpriteBatch, Texts.Credits_TitleMusic, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor2);
            RowCount += 1;
            // After the general section and the four graphics credits, this music credit lands on
            // row 10, the last text row.
            DrawStringWithShadow(mySpriteBatch, Texts.Credits_CreditMusic1, new Vector2(PanelRectangle.Left + Grid2PixelSize, Grid2PixelY(RowCount)), TextColor);

            //Center our options on the screen
            int ButtonBWidth = GetButtonWithStringWidth(Texts.Back);
            // For a 600-pixel panel and a 200-pixel button, the padding is 200, so the button
            // starts 200 pixels from the panel's left edge.
            int PaddingBetweenContent = (PanelRectangle.Width - ButtonBWidth) / 2;
            int RequiredPositionX = PanelRectangle.X + PaddingBetweenContent;
            // The button goes on the last grid row, PanelContentGridHeight - 1, which is 12.
            DrawButtonWithString(mySpriteBatch, Textures.ButtonB, Texts.Back, false, new Vector2(RequiredPositionX, Grid2PixelY(PanelContentGridHeight - 1)));
        }

        public override void Update()
        {
            base.Update();

            // Only the press edge counts, so a held Back button fires once.
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                //Change to relevant menu
                Globals.MenuMain.Show(false);
            }
        }
    }
}
