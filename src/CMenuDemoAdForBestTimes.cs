/*
 * Trial-only menu that shows the best-times notice with an unlock button and a back button, and
 * returns to the main menu as soon as the game is no longer a trial.
 */
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
	public class CMenuDemoAdForBestTimes : CMenu
	{
        public override void Show()
        {
            base.Show();

            MenuItems.Clear();
            PanelContentGridHeight = 3;
            PanelContentWidth = GetLongestStringWidth(new string[] { Texts.BestTimesTrialNotice1, ""});
        }

		public override void Draw(SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);
			DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.UnlockFullGame, Texts.Back, new string[] {Texts.BestTimesTrialNotice1 });
		}

		public override void Update()
		{
			base.Update();

			if (!Globals.IsTrial)
			{
				Globals.MenuMain.Show(true);
				return;
			}

			// Acts only on the frame A goes down, so a held button does not reopen the purchase
			// each frame.
			if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
			{
				Sounds.MenuSelect.Play();
				ShowBuy();
				return;
			}
			if (Input.PressedState.MenuB && !Input.PreviousPressedState.MenuB)
			{
				Sounds.MenuSelect.Play();
				Globals.MenuMain.Show(false);
				return;
			}
		}

		public override bool ShowGameTitle { get { return Gameplay.GameplayState == EGameplayState.NoGame; } }
	}
}
