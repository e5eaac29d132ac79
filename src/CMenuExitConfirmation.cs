/*
 * Asks whether to quit, with Yes and No buttons and no selectable items. The panel is sized to
 * three rows and the question's width: the question sits on row 0 and the buttons on row 2. A
 * keeps the select sound's instance in MenuManager and sets its exit flag. B returns to the main
 * menu with its selection kept.
 */
using System;

namespace VeldeTia
{
    public class CMenuExitConfirmation : CMenu
    {
        public override void Show()
        {
            base.Show();
            MenuItems.Clear();

            this.PanelContentGridHeight = 3;
            // The panel is exactly as wide as the question. The buttons are centered across the
            // full panel width, which includes the padding.
            PanelContentWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Texts.QuitGameQuestion).X);
        }

        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Yes, Texts.No, Texts.QuitGameQuestion);
        }

        public override void Update()
        {
            base.Update();
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                // CreateInstance returns an instance that MenuManager can keep and check, unlike
                // the fire-and-forget Play used for B.
                MenuManager.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
                MenuManager.LastPlayingSound.Play();
                MenuManager.WaitingSoundToExit = true;
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }
        }
    }
}
