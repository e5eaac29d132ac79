/*
 * Asks the player to confirm starting a new game. Draw shows the QuitGameQuestion text with Yes
 * and No buttons, and Update moves on to the difficulty menu on MenuA or back to the main menu on
 * Back.
 */
using Microsoft.Xna.Framework.Graphics;
using System;

namespace VeldeTia
{
    public class CMenuNewGameConfirmation : CMenu
    {
        public override void Show()
        {
            base.Show();

            MenuItems.Clear();
            PanelContentGridHeight = 3;
            // The panel is as wide, in pixels, as the question measured in the menu font, with
            // Convert.ToInt32 rounding the float width.
            PanelContentWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Yes, Texts.No, Texts.QuitGameQuestion);
        }

        public override void Update()
        {
            base.Update();

            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                // Confirming only opens the difficulty menu; no game state is changed here.
                Globals.MenuNewGameDifficulty.Show();
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }            
        }
    }
}
