/*
 * Builds the main menu. Continue appears first only while a game is in progress, and Unlock
 * appears only in trial mode. Each Update re-runs SetMainMenuAccordingToIsTrial, so if trial mode
 * ends while the menu is open, the Unlock item is removed and the panel and selection are fixed.
 * Start or B/Back resume a game in progress. A runs the selected item's handler, which shows
 * another menu, clears the current one or starts the exit.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace VeldeTia
{
    public class CMenuMain : CMenu
    {
        public override void Show()
        {
            // The parameterless form always resets the selection; other menus call Show(false) to
            // come back without moving it.
            Show(true);
        }
        public void Show(bool resetSelectedIndex)
        {
            base.Show();
            
            this.MenuItems.Clear();

            // While a game exists, index 0 is Continue, so an initial index of 0 lands on it.
            if (Gameplay.GameplayState != EGameplayState.NoGame)
            {
                MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_ContinueGame, ContinueGameEventHandler, false));
            }
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_NewGame, NewGameEventHandler, false));
            if (Globals.IsTrial)
            {
                MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_UnlockFullGame, UnlockFullGameEventHandler, false));
            }
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_BestTimes, MainMenu_BestTimesEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Options, OptionsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Help, HelpEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuMain_Credits, CreditsEventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MainMenu_Exit, ExitEventHandler, false));

            // Runs in trial mode too, because it also sets the panel size and repairs the
            // selection.
            SetMainMenuAccordingToIsTrial();

            if (resetSelectedIndex)
            {
                SetMainMenuInitialSelectedIndex();
            }

            MenuItemsGridY = 0;
        }

        public override void Update()
        {
            base.Update();

            SetMainMenuAccordingToIsTrial();   

            // Start or B/Back do nothing when no game is in progress; otherwise they close the
            // menu like Continue.
            if ((Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart) || (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack))
            {
                if (Gameplay.GameplayState != EGameplayState.NoGame)
                {
                    Sounds.MenuSelect.Play();
                    ContinueGameEventHandler();
                }
            }
            
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                MenuItems[SelectedIndex].Execute();
            }
        }

        public override bool ShowGameTitle
        {
            get { return Gameplay.GameplayState == EGameplayState.NoGame; }
        }

        private void SetMainMenuAccordingToIsTrial()
        {
            // Matches the item by its text and removes at most one, stopping after the first
            // match.
            if (Globals.IsTrial == false)
            {
                for (int i = 0; i < MenuItems.Count; i++)
                {
                    if (MenuItems[i].Text == Texts.MenuMain_UnlockFullGame)
                    {
                        MenuItems.RemoveAt(i);
                        // If the removed item was selected, the selection resets to the initial
                        // item.
                        if (SelectedIndex == i)
                        {
                            SetMainMenuInitialSelectedIndex();
                        }
                        break;
                    }
                }
            }
            // Catches a selection left past the end after a removal.
            if (SelectedIndex >= MenuItems.Count)
            {
                SetMainMenuInitialSelectedIndex();
            }

            PanelContentWidth = GetLongestMenuItemStringWidth();
            this.PanelContentGridHeight = MenuItems.Count;      
        }
        private void SetMainMenuInitialSelectedIndex()
        {
            SelectedIndex = 0;
            // Falls back to index 1 when item 0 is disabled; that fallback indexes a second item,
            // so the list needs at least two.
            if (MenuItems[SelectedIndex].Disabled)
            {
                SelectedIndex = 1;
            }
        }
        private void MainMenu_BestTimesEventHandler()
        {
            // Trial players get the demo ad menu in place of the best-time lists.
            if(Globals.IsTrial)
            {
                new CMenuDemoAdForBestTimes().Show();
            }
            else
            {
                Globals.MenuBestTimesDifficulty.Show();
            }
        }
        private void ContinueGameEventHandler()
        {
            DisableMenu();
        }
        private void NewGameEventHandler()
        {
            // With no game running, New Game goes straight to difficulty choice; otherwise it asks
            // for confirmation first.
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                Globals.MenuNewGameDifficulty.Show();
            }
            else
            {
                new CMenuNewGameConfirmation().Show();
            }
        }
        private void HelpEventHandler()
        {
            new CMenuHelpControls().Show();
        }
        private void CreditsEventHandler()
        {
            new CMenuCredits().Show();
        }
        private void OptionsEventHandler()
        {
            Globals.MenuOptions.Show(true);
        }
        private void ExitEventHandler()
        {
            // With no game running, Exit sets the flag directly with no confirmation and stores no
            // sound instance.
            if (Gameplay.GameplayState == EGameplayState.NoGame)
            {
                MenuManager.WaitingSoundToExit = true;
            }
            else
            {
                new CMenuExitConfirmation().Show();
            }
        }
        private void UnlockFullGameEventHandler()
        {
            // ShowBuy's result is ignored; the Unlock item is removed only by the next Update
            // after trial mode ends.
            ShowBuy();
        }
    }
}
