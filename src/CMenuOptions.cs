/*
 * Presents the editable settings as eight list items, with each setting's value drawn in a column
 * to the right of the labels. Show builds the list and measures text widths that Draw reuses to
 * place volume bars and monospaced numbers. Update handles confirm and back as single presses.
 * Left and right use an auto-repeat counter, change the selected setting directly in
 * Globals.Options, clamp it, and push the volume factors to SoundEffect and MediaPlayer. Leaving
 * through the back key or the Back item saves the options and shows the main menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
namespace VeldeTia
{
    public class CMenuOptions : CMenu
    {
        /// <summary>
        /// Width of the digit "0" in the menu font, measured in Show and passed as the
        /// per-character width when Draw prints the width, height and mines numbers.
        /// </summary>
        private int NumberWidth;
        /// <summary>
        /// Widest label among the menu items, measured in Show; both the panel width and the X of
        /// the value column are derived from it.
        /// </summary>
        public int LongestOptionWithValueStringWidth;
        /// <summary>
        /// Frames left before a held left or right key steps again; Update counts it down once per
        /// frame and resets it on every step.
        /// </summary>
        public int MenuWaitToRepeatKeyCounter;
        public CMenu MenuBeforeOptions;
        /// <summary>
        /// Items are not centered, so the labels and the value column, which Draw puts at one fixed
        /// X, stay in two straight columns.
        /// </summary>
        public override bool MenuItemsCentered
        {
            get { return false; }
        }
        public void Show(bool resetSelectedIndex)
        {
            base.Show();
            this.MenuBeforeOptions = MenuManager.CurrentMenu;
            this.MenuItems.Clear();
            // The order of these items is a contract: Update and Draw address the settings by
            // index 0 to 5, so inserting or reordering items here needs matching changes in both.
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_SoundVolume, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_MusicVolume, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_Vibration, this.OptionsMenu_VibrationEventHandler, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_CustomWidth, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_CustomHeight, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_CustomMines, null, false, true));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_SelectBackground, this.OptionsMenu_SelectBackgroundEventHandler, false));
            this.MenuItems.Add(SMenuItem.CreateNew(Texts.MenuOptions_Back, this.OptionsMenu_BackAndSaveEventHandler, false));
            // One grid row per item, so the panel is eight rows tall.
            this.PanelContentGridHeight = this.MenuItems.Count;
            this.MenuItemsGridY = 0;
            // When false, SelectedIndex keeps its previous value, so reopening the menu can keep
            // the same item highlighted.
            if (resetSelectedIndex)
            {
                this.SelectedIndex = 0;
            }
            this.LongestOptionWithValueStringWidth = this.GetLongestMenuItemStringWidth();
            this.NumberWidth = (int)Textures.MenuSpriteFont.MeasureString("0").X;
            // The panel holds a 40 px gap, the widest label and one "I" glyph per volume bar; with
            // a 200 px label, 10 bars and a 6 px "I", that is 40 + 200 + 60 = 300.
            this.PanelContentWidth = 40 + this.LongestOptionWithValueStringWidth + Constants.TotalVolumeBars * Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
        }
        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);
            // Values start 40 px after the widest label, which itself starts 40 px into the panel;
            // for a panel at X 100 and a 200 px label, that is 380.
            int xForValues = this.PanelRectangle.X + 40 + this.LongestOptionWithValueStringWidth + 40;
            for (int i = 0; i < this.MenuItems.Count; i++)
            {
                int y = this.MenuItemsGridY + i;
                // Rows 0 and 1 draw TotalVolumeBars "I" glyphs side by side, and bar j is green
                // when j is at most the current count; with 3 of 10 sound bars, bars 1 to 3 are
                // green and 4 to 10 use the disabled color.
                if (i == 0 || i == 1)
                {
                    int BarWidth = Convert.ToInt32(Textures.MenuSpriteFont.MeasureString("I").X);
                    for (int j = 1; j <= Constants.TotalVolumeBars; j++)
                    {
                        Color BarColor;
                        if (i == 0)
                        {
                            BarColor = j <= Globals.Options.SoundVolumeBars ? Color.LightGreen : this.TextColorDisabled;
                        }
                        else
                        {
                            BarColor = j <= Globals.Options.MusicVolumeBars ? Color.LightGreen : this.TextColorDisabled;
                        }
                        base.DrawStringWithShadowBold(mySpriteBatch, "I", new Vector2(xForValues + (j - 1) * BarWidth, this.Grid2PixelY(y)), BarColor);
                    }
                }
                // Row 2 shows the vibration state as text rather than bars.
                if (i == 2)
                {
                    base.DrawStringWithShadow(mySpriteBatch, Globals.Options.VibrationEnabled ? Texts.MenuOptions_Enabled : Texts.MenuOptions_Disabled, new Vector2(xForValues, Grid2PixelY(y)), Color.White);
                }
                if (i == 3)
                {
                    // Rows 3 to 5 print the custom board values; rows 6 and 7 get no value column.
                    DrawStringWithShadowMonospaced(mySpriteBatch, Globals.Options.CustomWidth.ToString(), new Vector2(xForValues, Grid2PixelY(y)), Color.White, this.NumberWidth);
                }
                if (i == 4)
                {
                    DrawStringWithShadowMonospaced(mySpriteBatch, Globals.Options.CustomHeight.ToString(), new Vector2(xForValues, Grid2PixelY(y)), Color.White, this.NumberWidth);
                }
                if (i == 5)
                {
                    DrawStringWithShadowMonospaced(mySpriteBatch, Globals.Options.CustomMines.ToString(), new Vector2(xForValues, Grid2PixelY(y)), Color.White, this.NumberWidth);
                }
            }
        }
        public override void Update()
        {
            base.Update();
            // Confirm runs the handler of the selected item and skips all other input this frame,
            // including the repeat countdown.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                this.MenuItems[this.SelectedIndex].Execute();
                return;
            }
            // The back key does what the Back item does, and also plays the select sound here.
            if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                this.OptionsMenu_BackAndSaveEventHandler();
                return;
            }
            // The countdown only runs on frames where neither confirm nor back fired, because both
            // return early.
            if (MenuWaitToRepeatKeyCounter > 0)
            {
                MenuWaitToRepeatKeyCounter--;
            }
            // Indexes 0, 1, 3, 4 and 5 step a number, index 2 toggles a flag, and the Background
            // and Back items react only to confirm.
            switch (SelectedIndex)
            {
                case 0:
                case 1:
                case 3:
                case 4:
                case 5:
                    // A step fires on a fresh press, or while the key is held once the counter has
                    // reached 0. A fresh press then waits the long pause, and each repeat waits
                    // the short pause, so holding the key gives one step, a long wait, then steady
                    // fast steps.
                    if (Input.PressedState.MenuLeft && (!Input.PreviousPressedState.MenuLeft || (Input.PreviousPressedState.MenuLeft && MenuWaitToRepeatKeyCounter == 0)))
                    {
                        // The previous state being pressed marks this step as a repeat, so it gets
                        // the short pause.
                        MenuWaitToRepeatKeyCounter = Input.PreviousPressedState.MenuLeft ? Constants.MenuWaitToRepeatKeyShortPause : Constants.MenuWaitToRepeatKeyLongPause;
                        if (SelectedIndex == 0)
                        {
                            // Volume bars never go below 0.
                            if (Globals.Options.SoundVolumeBars > 0)
                            {
                                Globals.Options.SoundVolumeBars--;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 1)
                        {
                            if (Globals.Options.MusicVolumeBars > 0)
                            {
                                Globals.Options.MusicVolumeBars--;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 3)
                        {
                            if (Globals.Options.CustomWidth > Constants.CustomMinimumWidth)
                            {
                                Globals.Options.CustomWidth--;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 4)
                        {
                            if (Globals.Options.CustomHeight > Constants.CustomMinimumHeight)
                            {
                                Globals.Options.CustomHeight--;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 5)
                        {
                            // Only the current value is checked against the minimum, so a repeat
                            // step of 10 can overshoot below it; the clamp after the branches
                            // fixes that, for example 15 minus 10 gives 5, which is raised back to
                            // a minimum of 10.
                            if (Globals.Options.CustomMines > Constants.CustomMinimumMines)
                            {
                                Globals.Options.CustomMines -= Input.PreviousPressedState.MenuLeft ? 10 : 1;
                                Sounds.MenuMove.Play();
                            }
                        }
                        // Both volumes are re-applied after every left step, whichever row
                        // changed.
                        SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                        MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                        if (Globals.Options.CustomMines < Constants.CustomMinimumMines)
                        {
                            Globals.Options.CustomMines = Constants.CustomMinimumMines;
                        }
                        // The upper mines limit is re-checked after every left step, whichever row
                        // changed, so a mines value above the current GetCustomMaximumMines()
                        // result is pulled down to it.
                        if (Globals.Options.CustomMines > Globals.Options.GetCustomMaximumMines())
                        {
                            Globals.Options.CustomMines = Globals.Options.GetCustomMaximumMines();
                        }
                        // Breaking here ends Update, so when left and right are both active in the
                        // same frame, left wins.
                        break;
                    }
                    // Right mirrors left, using its own press state for the repeat test and for
                    // the pause length.
                    if (Input.PressedState.MenuRight && (!Input.PreviousPressedState.MenuRight || (Input.PreviousPressedState.MenuRight && MenuWaitToRepeatKeyCounter == 0)))
                    {
                        MenuWaitToRepeatKeyCounter = Input.PreviousPressedState.MenuRight ? Constants.MenuWaitToRepeatKeyShortPause : Constants.MenuWaitToRepeatKeyLongPause;
                        if (SelectedIndex == 0)
                        {
                            if (Globals.Options.SoundVolumeBars < Constants.TotalVolumeBars)
                            {
                                Globals.Options.SoundVolumeBars++;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 1)
                        {
                            if (Globals.Options.MusicVolumeBars < Constants.TotalVolumeBars)
                            {
                                Globals.Options.MusicVolumeBars++;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 3)
                        {
                            if (Globals.Options.CustomWidth < Constants.CustomMaximumWidth)
                            {
                                Globals.Options.CustomWidth++;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 4)
                        {
                            if (Globals.Options.CustomHeight < Constants.CustomMaximumHeight)
                            {
                                Globals.Options.CustomHeight++;
                                Sounds.MenuMove.Play();
                            }
                        }
                        else if (SelectedIndex == 5)
                        {
                            // As with left, a repeat step of 10 can overshoot, for example 95 plus
                            // 10 gives 105, which is clamped to a maximum of 99 below.
                            if (Globals.Options.CustomMines < Globals.Options.GetCustomMaximumMines())
                            {
                                Globals.Options.CustomMines += Input.PreviousPressedState.MenuRight ? 10 : 1;
                                Sounds.MenuMove.Play();
                            }
                        }
                        SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
                        MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
                        // Values only grow on this path, so only the upper mines limit needs
                        // checking.
                        if (Globals.Options.CustomMines > Globals.Options.GetCustomMaximumMines())
                        {
                            Globals.Options.CustomMines = Globals.Options.GetCustomMaximumMines();
                        }
                    }
                    return;
                case 2:
                    // Vibration toggles once per fresh press in either direction, with no
                    // auto-repeat; fresh left and right presses in the same frame still toggle it
                    // only once.
                    if ((Input.PressedState.MenuLeft && !Input.PreviousPressedState.MenuLeft) || (Input.PressedState.MenuRight && !Input.PreviousPressedState.MenuRight))
                    {
                        Sounds.MenuSelect.Play();
                        Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
                    }
                    return;
                default:
                    return;
            }
        }
        private void OptionsMenu_SelectBackgroundEventHandler()
        {
            // A new background menu is created each time this item is chosen.
            new CMenuBackground().Show();
        }
        private void OptionsMenu_VibrationEventHandler()
        {
            // Same toggle as left or right on row 2, reached here through confirm.
            Globals.Options.VibrationEnabled = !Globals.Options.VibrationEnabled;
        }
        private void OptionsMenu_BackAndSaveEventHandler()
        {
            // Options are saved before the main menu is shown, so every way out of this menu
            // persists the changes.
            Globals.SaveOptions();
            Globals.MenuMain.Show(false);
        }
    }
}
