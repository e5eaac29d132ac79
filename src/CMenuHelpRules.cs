/*
 * Shows the rules page. Show sizes the panel to the rule lines, and Draw prints a title, then each
 * line with a bullet on lines that start a rule. Update returns to the main menu on A, or goes
 * back to the controls page on B or Back.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
	public class CMenuHelpRules : CMenu
	{
		public override void Show()
		{
			base.Show();
			// The height is the rule line count plus four rows, so the nine lines shown give 13.
			this.PanelContentGridHeight = Texts.HelpRulesLines.Count() + 4;
			this.PanelContentWidth = this.GetLongestStringWidth(Texts.HelpRulesLines);
		}

		public override void Draw(SpriteBatch mySpriteBatch)
		{
			base.Draw(mySpriteBatch);

			this.DrawStringWithShadowBoldCentered(mySpriteBatch, Texts.HelpRules_Title, this.Grid2PixelY(0), this.TextColor2);

			int itemSeparation = 40;
			int optionStartY = Grid2PixelY(2);
			int optionStartX = this.PanelRectangle.X + 40;
			int bulletX = 2;
			for (int i = 0; i < Texts.HelpRulesLines.Count(); ++i)
			{
				this.DrawStringWithShadow(mySpriteBatch, Texts.HelpRulesLines[i], new Vector2(optionStartX, optionStartY + i * itemSeparation), this.TextColor);
				// Only lines that open with the indent prefix start a new rule, so the bullet sits
				// inside that indent, two pixels in. Continuation lines get no bullet.
				if (Texts.HelpRulesLines[i].StartsWith(Texts.HelpRulesNewLine, StringComparison.InvariantCultureIgnoreCase))
					DrawBulletWithShadow(mySpriteBatch, new Vector2(optionStartX + bulletX, optionStartY + i * itemSeparation), TextColor);
			}		
			
			DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.MainMenu, Texts.PreviousPage);
		}

		public override void Update()
		{
			base.Update();

			// This acts only on the frame the button goes from up to down, so holding it does not
			// fire on every frame.
			if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
			{
				Sounds.MenuSelect.Play();
				Globals.MenuMain.Show(false);
				return;
			}

			if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
			{
				Sounds.MenuSelect.Play();
				new CMenuHelpControls().Show();
			}						
		}
	}
}
