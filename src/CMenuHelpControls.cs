/*
 * Shows a help page that pairs controller images with a text for each control, then offers a next
 * page and a way back. Show sets a fixed panel of 12 grid rows and 963 pixels. Draw places one row
 * every 60 pixels below grid row 2, with icons on the left and text starting 118 pixels in. Update
 * opens a new CMenuHelpRules page on MenuA or returns to the main menu on Back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
    public class CMenuHelpControls : CMenu
    {
        public override void Show()
        {
            base.Show();

            PanelContentGridHeight = 12;
            // Both sizes are fixed numbers rather than measured from the strings Draw uses.
            PanelContentWidth = 963;
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            //Draw title
            DrawStringWithShadowBoldCentered(mySpriteBatch, Texts.HelpController_Title, Grid2PixelY(0), TextColor2);

            //Draw options
            int ContentY = Grid2PixelY(2);
            // Row n is drawn at ContentY + 60 * n, so row 3 is 180 pixels below grid row 2.
            int RowCount = 0;
            int LeftPosition = PanelRectangle.X + Grid2PixelSize;
            // Text for every row starts at this same x, which leaves room for the widest icon
            // group on the left.
            int TextLeftPosition = LeftPosition + 118;
            mySpriteBatch.Draw(Textures.Controller_LeftThumbstick, new Vector2(LeftPosition, ContentY + 60 * RowCount), Color.White);
            // The D-pad sits 57 pixels to the right of the thumbstick, and both share the first
            // row's text.
            mySpriteBatch.Draw(Textures.Controller_DPad, new Vector2(LeftPosition + 57, ContentY + 60 * RowCount), Color.White);
            DrawStringWithShadow(mySpriteBatch, Texts.HelpController_StickAndDPAD, new Vector2(TextLeftPosition, ContentY + 60 * RowCount), TextColor);
            RowCount += 1;

            //First row
            mySpriteBatch.Draw(Textures.Controller_Start, new Vector2(LeftPosition + 32, ContentY + 60 * RowCount), Color.White);
            DrawStringWithShadow(mySpriteBatch, Texts.HelpController_Start, new Vector2(TextLeftPosition, ContentY + 60 * RowCount), TextColor);
            RowCount += 1;

            //Second row
            LeftPosition += 28;

            // From here LeftPosition is 28 pixels further right, so the single button icons are
            // indented, while TextLeftPosition, computed earlier, stays where it was.
            DrawStringWithShadow(mySpriteBatch, Texts.HelpController_A, new Vector2(TextLeftPosition, ContentY + 60 * RowCount), TextColor);
            mySpriteBatch.Draw(Textures.ButtonA, new Vector2(LeftPosition, ContentY + 60 * RowCount), Color.White);
            RowCount += 1;

            DrawStringWithShadow(mySpriteBatch, Texts.HelpController_B, new Vector2(TextLeftPosition, ContentY + 60 * RowCount), TextColor);
            mySpriteBatch.Draw(Textures.ButtonB, new Vector2(LeftPosition, ContentY + 60 * RowCount), Color.White);
            RowCount += 1;

            DrawStringWithShadow(mySpriteBatch, Texts.HelpController_Y, new Vector2(TextLeftPosition, ContentY + 60 * RowCount), TextColor);
            mySpriteBatch.Draw(Textures.ButtonY, new Vector2(LeftPosition, ContentY + 60 * RowCount), Color.White);
            RowCount += 1;

            // This second Y line has no icon and is raised 25 pixels, so it sits closer to the Y
            // row above it.
            DrawStringWithShadow(mySpriteBatch, Texts.HelpController_Y2, new Vector2(TextLeftPosition, ContentY + 60 * RowCount - 25), TextColor);            
            RowCount += 1;

            // Update handles these two choices: MenuA opens the rules page and Back returns to the
            // main menu.
            DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.NextPage, Texts.Back);
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                // A new CMenuHelpRules is created on every press rather than reusing a shared
                // instance.
                Sounds.MenuSelect.Play();
                //Change to relevant menu
                new CMenuHelpRules().Show();
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
            
        }
    }
}
