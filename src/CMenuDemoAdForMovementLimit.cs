/*
 * Shows a two-button notice built from two trial notice texts, with the panel sized to the wider
 * of the two strings. Input is read as single presses by comparing current and previous states.
 * Confirm plays the select sound and opens the buy flow. Cancel sets the gameplay state to
 * DesDealingSquares and closes the menu.
 */
using Microsoft.Xna.Framework.Graphics;
namespace VeldeTia
{
    public class CMenuDemoAdForMovementLimit : CMenu
    {
        public override void Show()
        {
            base.Show();
            this.MenuItems.Clear();
            this.PanelContentGridHeight = 4;
            this.PanelContentWidth = base.GetLongestStringWidth(new string[]
            {
                Texts.TrialNotice1,
                Texts.TrialNotice2
            });
        }
        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            base.DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.UnlockFullGame, Texts.ReturnToMainMenu, new string[]
            {
                Texts.TrialNotice1,
                Texts.TrialNotice2
            });
        }
        public override void Update()
        {
            base.Update();
            // Once the game is no longer a trial, the menu closes itself on the next update,
            // before any input is read.
            if (!Globals.IsTrial)
            {
                this.DisableMenu();
                return;
            }
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                this.ShowBuy();
                return;
            }
            if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
            {
                Gameplay.GameplayState = EGameplayState.DesDealingSquares;
                this.DisableMenu();
                Sounds.MenuSelect.Play();
            }
        }
    }
}
