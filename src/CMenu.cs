/*
 * Runs a panel menu. It holds a list of items and a selected index that is clamped into range each
 * frame, moved by up and down input with wraparound, and able to step over a disabled item. The
 * panel's pixel geometry comes from content size, padding and a 40-pixel grid. Show makes the
 * instance MenuManager.CurrentMenu, so subclasses call it and then fill MenuItems and set the
 * content size before Draw turns those into a rectangle. Update advances an angle that Draw uses
 * to sway the selected item sideways. Text helpers draw each string twice: a dark offset shadow
 * first, then the colored text over it. ShowBuy opens the marketplace for trial players, or
 * reports failure in a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace VeldeTia
{
    public class CMenu
    {
        /// <summary>
        /// List order is display order: item i is drawn on grid row MenuItemsGridY + i, and
        /// SelectedIndex indexes this list directly.
        /// </summary>
        public List<SMenuItem> MenuItems = new List<SMenuItem>();

        /// <summary>
        /// Grid row of the first item, relative to the panel's content area as converted by
        /// Grid2PixelY.
        /// </summary>
        public int MenuItemsGridY;
        /// <summary>
        /// May be out of range between frames; Update clamps it before use. Draw does not clamp it,
        /// but then it only affects colors.
        /// </summary>
        public int SelectedIndex;
        /// <summary>
        /// Advanced by UpdateAnimation and wrapped by subtracting 2π once it passes 2π, so the
        /// value stays bounded while its sine keeps repeating.
        /// </summary>
        public double AnimationAngle;

        /// <summary>
        /// When true, PanelY places the panel in the space below the title texture instead of
        /// centering it on the screen.
        /// </summary>
        public virtual bool ShowGameTitle { get { return false; } }

        /// <summary>
        /// Pixel height of one content row; Grid2PixelY and PanelContentGridHeight convert between
        /// rows and pixels with it.
        /// </summary>
        public const int GridSize = 40;
        public const int PanelPaddingVertical = 20;
        public const int PanelPaddingHorizontal = 40;

        public int PanelContentHeight;
        public int PanelContentWidth;
        /// <summary>
        /// The alpha works out to 255 * 220 / 255 = 220 in integer math, a mostly opaque black
        /// drawn behind the items.
        /// </summary>
        public Color PanelColor = new Color(Color.Black, byte.MaxValue * 220 / 255);        

        /// <summary>
        /// Evaluates to (221, 255, 150); the best-times table uses it for entry names and times.
        /// </summary>
        public Color TextColor2 = new Color(byte.MaxValue * 221 / 255, byte.MaxValue * 255 / 255, byte.MaxValue * 150 / 255);
        public Color HelpTagsTextColor = new Color(255, 200, 0);
        public Color TextShadowColor = new Color(50, 50, 50);
        public virtual bool MenuItemsCentered { get { return true; } }

        // Init

        public virtual void Show()
        {
            // Only one menu is current at a time, so showing any menu replaces whatever was shown
            // before.
            MenuManager.CurrentMenu = this;
        }
        /// <summary>
        /// Shadow offset on both axes for regular and bold text and normal bullets; small text and
        /// small bullets use 5/6 of it, about 4.17 px.
        /// </summary>
        private const int TextShadowDistance = 5;
        private const int SeparationBetweenButtonAndText = 10;

        // Geometry        

        public const int Grid2PixelSize = GridSize;
        /// <summary>
        /// For example, with PanelY = 300, row 2 maps to 300 + 20 + 2 * 40 = 400. PanelY depends on
        /// PanelHeight, so the content height must be set before any row is converted.
        /// </summary>
        public int Grid2PixelY(int GridY) { return PanelY + PanelPaddingVertical + GridY * GridSize; }

        /// <summary>
        /// The getter uses integer division, so a height of 14 * 40 + 4 = 564 reads back as 14 rows
        /// and the extra 4 px are dropped. The setter always stores an exact multiple of GridSize.
        /// </summary>
        public int PanelContentGridHeight { get { return PanelContentHeight / GridSize; } set { PanelContentHeight = value * GridSize; } }
        public int PanelWidth { get { return PanelContentWidth + 2 * PanelPaddingHorizontal; } }
        public int PanelHeight { get { return PanelContentHeight + 2 * PanelPaddingVertical; } }

        /// <summary>
        /// Centers the panel horizontally, so the panel's center matches the screen center that
        /// Draw uses to center items.
        /// </summary>
        public int PanelX { get { return (Constants.ScreenWidth - PanelWidth) / 2; } }
        public int PanelY
        {
            get
            {
                if (ShowGameTitle)
                {
                    // Centers the panel in the space between the title's bottom edge and the
                    // screen bottom, then lifts it 25 px. For example, a title bottom at 200,
                    // screen height 720 and panel height 400 give 200 + (720 - 200 - 400) / 2 - 25
                    // = 235.
                    return MenuManager.TitleY + Textures.Title.Height + (Constants.ScreenHeight - (MenuManager.TitleY + Textures.Title.Height) - PanelHeight) / 2 - 25;
                }
                else
                {
                    return (Constants.ScreenHeight - PanelHeight) / 2;
                }
            }
        }
        public Rectangle PanelRectangle { get { return new Rectangle(PanelX, PanelY, PanelWidth, PanelHeight); } }

        // Update - Draw
        public void UpdateAnimation()
        {
            AnimationAngle += Constants.MenuAnimationAngleVelocity;
            // The angle wraps only when it exceeds 2π, so it stays bounded only while each step is
            // smaller than 2π.
            if (AnimationAngle > 2 * Math.PI)
            {
                AnimationAngle -= 2 * Math.PI;
            }
        }

        public virtual void Update()
        {
            UpdateAnimation();

            // Clamps both ends. With an empty list the second check leaves -1, and the Count guard
            // below then skips all indexing.
            if (SelectedIndex < 0)
            {
                SelectedIndex = 0;
            }
            if (SelectedIndex > MenuItems.Count - 1)
            {
                SelectedIndex = MenuItems.Count - 1;
            }

            if (MenuItems.Count > 0)
            {
                // When the selected item sets BlockUpAndDownWhenLeftOrRightPressed, holding left
                // or right ignores up and down until both are released. Items without the flag
                // always navigate.
                if (MenuItems[SelectedIndex].BlockUpAndDownWhenLeftOrRightPressed == false || Input.PressedState.MenuLeft == false && Input.PressedState.MenuRight == false)
                {
                    // Up takes precedence: down is checked only when up did not fire in the same
                    // frame.
                    if (Input.IntermittentMenuUp)
                    {
                        SelectedIndex--;
                        if (SelectedIndex < 0)
                        {
                            SelectedIndex = MenuItems.Count - 1;
                        }
                        // A disabled target is stepped over by exactly one more position, and the
                        // wrap check repeats because that step can pass the start. With 5 items,
                        // selection 0 and item 4 disabled: 0 goes to -1, wraps to 4, is disabled,
                        // and ends at 3.
                        if (MenuItems[SelectedIndex].Disabled)
                        {
                            SelectedIndex--;
                        }
                        if (SelectedIndex < 0)
                        {
                            SelectedIndex = MenuItems.Count - 1;
                        }

                        Sounds.MenuMove.Play();
                    }
                    else
                    {
                        if (Input.IntermittentMenuDown)
                        {
                            SelectedIndex++;
                            if (SelectedIndex > MenuItems.Count - 1)
                            {
                                SelectedIndex = 0;
                            }
                            // Mirrors the upward case: with 5 items, selection 4 and item 0
                            // disabled, 4 goes to 5, wraps to 0, is disabled, and ends at 1.
                            if (MenuItems[SelectedIndex].Disabled)
                            {
                                SelectedIndex++;
                            }
                            if (SelectedIndex > MenuItems.Count - 1)
                            {
                                SelectedIndex = 0;
                            }

                            Sounds.MenuMove.Play();
                        }
                    }
                }
            }
        }

        public Color TextColorDisabled { get { return Color.Gray; } }
        public Color TextColor { get { return Color.LightBlue; } }
        public void DrawStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Regular and bold text is nudged down 3 px. Vector2 is a struct passed by value, so
            // the caller's location is not changed, and the shadow is drawn first so the text
            // covers it.
            Location.Y += 3;
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSpriteFont, Text, Location, TextColor);
        }
        public void DrawStringWithShadowMonospaced(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor, int NumberWidth)
        {
            Location.Y += 3;
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), NumberWidth, TextShadowColor);
            Gameplay.DrawStringMonospaced(MySpriteBatch, Textures.MenuSpriteFont, Text, Location, NumberWidth, TextColor);
        }
        public void DrawStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.Y += 3;
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location + new Vector2(TextShadowDistance, TextShadowDistance), TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuBoldSpriteFont, Text, Location, TextColor);
        }
        public void DrawStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Shifts left by half the measured width, rounded, so Location becomes the text's
            // horizontal center.
            Location.X -= Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X / 2);
            DrawStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }
        public void DrawStringWithShadowBoldCentered(SpriteBatch MySpriteBatch, string Text, int LocationY, Color TextColor)
        {
            Vector2 BoldSize = Textures.MenuBoldSpriteFont.MeasureString(Text);
            // Centers on the whole screen width rather than on the panel; these line up only
            // because PanelX is also screen-centered.
            int LocationX = (Constants.ScreenWidth - (int)BoldSize.X) / 2;
            DrawStringWithShadowBold(MySpriteBatch, Text, new Vector2(LocationX, LocationY), TextColor);
        }

        public void DrawSmallStringWithShadow(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            // Small text gets no vertical nudge, and its shadow offset is 5 * 5 / 6 ≈ 4.17 px
            // instead of 5.
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location + new Vector2((float)(TextShadowDistance * 5d / 6d), (float)(TextShadowDistance * 5d / 6d)), TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallSpriteFont, Text, Location, TextColor);
        }
        public void DrawSmallStringWithShadowBold(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location + new Vector2((float)(TextShadowDistance * 5d / 6d), (float)(TextShadowDistance * 5d / 6d)), TextShadowColor);
            MySpriteBatch.DrawString(Textures.MenuSmallBoldSpriteFont, Text, Location, TextColor);
        }
        public void DrawSmallStringWithShadowCenteredInPoint(SpriteBatch MySpriteBatch, string Text, Vector2 Location, Color TextColor)
        {
            Location.X -= Convert.ToInt32(Textures.MenuSmallSpriteFont.MeasureString(Text).X / 2);
            DrawSmallStringWithShadow(MySpriteBatch, Text, Location, TextColor);
        }
        public void DrawSmallBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
        {
            // The bullet is lowered 11 px, where the normal bullet below is lowered 16 px, to sit
            // against text lines of the matching size.
            Location.Y += 11;
            MySpriteBatch.Draw(Textures.BulletSmall, Location + new Vector2((float)(TextShadowDistance * 5 / 6d), (float)(TextShadowDistance * 5 / 6d)), TextShadowColor);
            MySpriteBatch.Draw(Textures.BulletSmall, Location, BulletColor);
        }
        public void DrawBulletWithShadow(SpriteBatch MySpriteBatch, Vector2 Location, Color BulletColor)
        {
            Location.Y += 16;
            MySpriteBatch.Draw(Textures.BulletNormal, Location + new Vector2(TextShadowDistance, TextShadowDistance), TextShadowColor);
            MySpriteBatch.Draw(Textures.BulletNormal, Location, BulletColor);
        }

        /// <summary>
        /// Measures with the regular menu font and rounds the widest result. With no arguments it
        /// returns 0.
        /// </summary>
        public int GetLongestStringWidth(params string[] Texts)
        {
            float MyWidth = 0;

            foreach (string CurrentText in Texts)
            {
                float CurrentWidth = Textures.MenuSpriteFont.MeasureString(CurrentText).X;
                if (CurrentWidth > MyWidth)
                {
                    MyWidth = CurrentWidth;
                }
            }

            return Convert.ToInt32(MyWidth);
        }
        /// <summary>
        /// Subclasses use this as PanelContentWidth. It measures with the regular font even though
        /// Draw renders the selected item in bold.
        /// </summary>
        public int GetLongestMenuItemStringWidth()
        {
            float MyWidth = 0;

            foreach (SMenuItem CurrentMenuItem in MenuItems)
            {
                float CurrentTextWidth = Textures.MenuSpriteFont.MeasureString(CurrentMenuItem.Text).X;
                if (CurrentTextWidth > MyWidth)
                {
                    MyWidth = CurrentTextWidth;
                }
            }

            return Convert.ToInt32(MyWidth);
        }

        public void DrawButtonWithString(SpriteBatch MySpriteBatch, Texture2D ButtonTexture, string Text, bool Disabled, Vector2 Location)
        {
            // Only ButtonA has an alternate disabled texture. Any other texture is drawn
            // unchanged, and only its text turns grey.
            if (ButtonTexture == Textures.ButtonA && Disabled)
            {
                ButtonTexture = Textures.ButtonA_BN;
            }

            MySpriteBatch.Draw(ButtonTexture, Location, Color.White);
            DrawStringWithShadow(MySpriteBatch, Text, Location + new Vector2(ButtonTexture.Width + SeparationBetweenButtonAndText, 0), Disabled ? TextColorDisabled : Color.White);
        }
        public int GetButtonWithStringWidth(string Text)
        {
            // Uses ButtonA's width for every button, so the layout math treats all button textures
            // as that width.
            return Convert.ToInt32(Textures.MenuSpriteFont.MeasureString(Text).X) + SeparationBetweenButtonAndText + Textures.ButtonA.Width;
        }

        public void DrawTwoButtonsWithOptionalMessage(SpriteBatch MySpriteBatch, string ButtonAText, string ButtonBText, params string[] MessageLines)
        {
            const int BetweenButtons = 100;

            // Message line i is drawn on content row i, left-aligned inside the horizontal
            // padding.
            for (int i = 0; i < MessageLines.Count(); i++)
            {
                DrawStringWithShadow(MySpriteBatch, MessageLines[i], new Vector2(PanelX + PanelPaddingHorizontal, Grid2PixelY(i)), TextColor);
            }

            // The buttons always sit on the last content row, so the panel needs more rows than
            // there are message lines.
            int ButtonsGridY = this.PanelContentGridHeight - 1;

            int ButtonAWidth = GetButtonWithStringWidth(ButtonAText);
            int ButtonBWidth = GetButtonWithStringWidth(ButtonBText);
            // The two buttons plus the fixed gap are centered in the full panel width. With a 600
            // px panel and buttons of 150 and 170 px, Margin = (600 - 150 - 170 - 100) / 2 = 90. A
            // starts at PanelX + 90, and B starts at PanelX + 600 - 90 - 170 = PanelX + 340,
            // leaving exactly 100 px between them.
            int Margin = (this.PanelWidth - ButtonAWidth - ButtonBWidth - BetweenButtons) / 2;
            int ButtonsX = PanelX + Margin;
            DrawButtonWithString(MySpriteBatch, Textures.ButtonA, ButtonAText, false, new Vector2(ButtonsX, Grid2PixelY(ButtonsGridY)));

            ButtonsX = PanelX + PanelWidth - Margin - ButtonBWidth;
            DrawButtonWithString(MySpriteBatch, Textures.ButtonB, ButtonBText, false, new Vector2(ButtonsX, Grid2PixelY(ButtonsGridY)));
        }

        public virtual void Draw(SpriteBatch mySpriteBatch)
        {
            // The background is drawn first so that all text drawn afterwards, here and in
            // subclass overrides, appears on top of it.
            mySpriteBatch.Draw(Textures.White, this.PanelRectangle, PanelColor);

            for (int CurrentItemIndex = 0; CurrentItemIndex < MenuItems.Count; CurrentItemIndex++)
            {
                int CurrentLineGridY = MenuItemsGridY + CurrentItemIndex;

                Color CurrentItemColor = Color.White;
                if (CurrentItemIndex == SelectedIndex)
                {
                    CurrentItemColor = HelpTagsTextColor;
                }
                // Disabled grey is applied after the highlight color, so a disabled item never
                // appears highlighted even when selected.
                if (MenuItems[CurrentItemIndex].Disabled)
                {
                    CurrentItemColor = TextColorDisabled;
                }

                string CurrentItemText = MenuItems[CurrentItemIndex].Text;

                // The selected item is measured with the bold font because it is drawn bold, which
                // keeps its screen centering exact.
                Vector2 CurrentItemLocation = new Vector2((Constants.ScreenWidth - Convert.ToInt32((CurrentItemIndex == SelectedIndex ? Textures.MenuBoldSpriteFont : Textures.MenuSpriteFont).MeasureString(CurrentItemText).X)) / 2,
                                                              Grid2PixelY(CurrentLineGridY));
                if (MenuItemsCentered == false)
                {
                    // Non-centered menus left-align items at the panel's inner padding instead of
                    // centering them.
                    CurrentItemLocation.X = PanelX + PanelPaddingHorizontal;
                }
                if (CurrentItemIndex == SelectedIndex)
                {
                    // Sways the selected item sideways by up to MenuAnimationRadius pixels in each
                    // direction, following the sine of AnimationAngle.
                    CurrentItemLocation.X += (float)(Math.Sin(AnimationAngle) * Constants.MenuAnimationRadius);
                }

                string CurrentText = MenuItems[CurrentItemIndex].Text;

                if (CurrentItemIndex == SelectedIndex)
                {
                    DrawStringWithShadowBold(mySpriteBatch, CurrentText, CurrentItemLocation, CurrentItemColor);
                }
                else
                {
                    DrawStringWithShadow(mySpriteBatch, CurrentText, CurrentItemLocation, CurrentItemColor);
                }
            }
        }

        public void DisableMenu()
        {
            // Clears the current menu, so no menu remains active until another Show call.
            MenuManager.CurrentMenu = null;
        }

        public bool ShowBuy()
        {
            // Returns true at once when not in trial. In trial it returns false if the last-used
            // player lacks the purchase privilege or if any exception is thrown along the way.
            if (Globals.IsTrial)
            {
                bool MarketplaceSuccessful = true;
                try
                {
                    if (Gamer.SignedInGamers[Input.LastUsedPlayerIndex].Privileges.AllowPurchaseContent)
                    {
                        Guide.ShowMarketplace(Input.LastUsedPlayerIndex);
                    }
                    else
                    {
                        MarketplaceSuccessful = false;
                    }
                }
                catch
                {
                    MarketplaceSuccessful = false;
                }

                if(MarketplaceSuccessful==false)
                {
                    // The message box is shown asynchronously with no callback or state, so its
                    // result is never read and this method does not wait for it.
                    Guide.BeginShowMessageBox(Texts.CantBuyMessageBox_Title, Texts.CantBuyMessageBox_Text, new string[] { Texts.OKMessageBox_Button }, 0, MessageBoxIcon.Error, null, null);
                }
                return MarketplaceSuccessful;
            }
            return true;
        }
    }
}
