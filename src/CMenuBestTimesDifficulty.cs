/*
 * Offers three entries, one per difficulty, each opening a new best-time table for that difficulty
 * and not from the end of a game. Show rebuilds the items and sizes the panel to the longest entry
 * and one row per entry. A runs the selected entry, and B or Back returns to the main menu with
 * its selection kept.
 */
namespace VeldeTia
{
    public class CMenuBestTimesDifficulty : CMenu
    {
        public override void Show()
        {
            base.Show();
            MenuItems.Clear();
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuBestTimes_Part1 + Texts.Difficulty0 + Texts.MenuBestTimes_Part2, Difficulty0EventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuBestTimes_Part1 + Texts.Difficulty1 + Texts.MenuBestTimes_Part2, Difficulty1EventHandler, false));
            MenuItems.Add(SMenuItem.CreateNew(Texts.MenuBestTimes_Part1 + Texts.Difficulty2 + Texts.MenuBestTimes_Part2, Difficulty2EventHandler, false));

            // Measured with the regular font, while the selected entry is drawn bold and sways
            // sideways.
            PanelContentWidth = GetLongestMenuItemStringWidth();
            // One row per entry, and rows start at 0, so the panel holds exactly the list.
            this.PanelContentGridHeight = MenuItems.Count;    
          
            MenuItemsGridY = 0;
        }

        public override void Update()
        {
            base.Update();
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                // A runs the handler stored in the selected item, which shows the table for that
                // item's difficulty.
                MenuItems[SelectedIndex].Execute();
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                Sounds.MenuSelect.Play();
                Globals.MenuMain.Show(false);
            }          
        }

        public override bool ShowGameTitle
        {
            // The title stays visible only when no game is in progress.
            get { return Gameplay.GameplayState == EGameplayState.NoGame; }
        }

        private void Difficulty0EventHandler()
        {
            new CMenuBestTimes().Show(0, false);
        }
        private void Difficulty1EventHandler()
        {
            new CMenuBestTimes().Show(1, false);
        }
        private void Difficulty2EventHandler()
        {
            new CMenuBestTimes().Show(2, false);
        }
    }
}
