/*
 * Lets the player pick a background from the two-dimensional Textures.Backgrounds grid, shown as
 * thumbnails. Show sizes the panel to fit the grid and finds the cell whose texture matches the
 * current option, storing its column and row in the two selection fields. Draw lays out every
 * thumbnail in columns and rows and centers the highlight texture over the selected cell. Update
 * moves that selection with wrap-around at the edges. On confirm it writes the chosen texture and
 * file name into the options and returns to the options menu; Back returns without changing them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
    public class CMenuBackground : CMenu
    {
        /// <summary>
        /// Every thumbnail is drawn at 160x90 pixels with 40 pixels between neighbors, and the
        /// panel size, cell positions and highlight offset in this class are all derived from these
        /// three values.
        /// </summary>
        const int BackgroundThumbnailWidth = 160;
        const int BackgroundThumbnailHeight = 90;
        const int ThumbnailSeparation = 40;

        /// <summary>
        /// Column and row of the highlighted cell in Textures.Backgrounds; Update wraps them so
        /// they stay within the array bounds.
        /// </summary>
        int BackgroundMenuSelectedX;
        int BackgroundMenuSelectedY;

        public override void Show()
        {
            base.Show();

            // Selection in this menu is kept in the two fields above, so no menu items are kept.
            MenuItems.Clear();

            //Calculate panel size
            PanelContentGridHeight = (BackgroundThumbnailHeight * (Textures.Backgrounds.GetUpperBound(1) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(1)) / Grid2PixelSize + 2;
            // The width stays in pixels, with separation only between columns: 4 columns give
            // 160*4 + 40*3 = 760. The height above is in grid rows instead: 3 rows give 90*3 +
            // 40*2 = 350 pixels, divided by Grid2PixelSize with integer truncation, then 2 rows
            // added.
            PanelContentWidth = BackgroundThumbnailWidth * (Textures.Backgrounds.GetUpperBound(0) + 1) + ThumbnailSeparation * Textures.Backgrounds.GetUpperBound(0);

            //Calculate which background is selected
            for (int x = 0; x <= Textures.Backgrounds.GetUpperBound(0); x++)
            {
                for (int y = 0; y <= Textures.Backgrounds.GetUpperBound(1); y++)
                {
                    // If no texture matches, the previous selection is kept. If several match, the
                    // last one scanned wins, which is the highest x and, within that column, the
                    // highest y.
                    if (Textures.Backgrounds[x, y].Texture == Globals.Options.BackgroundTexture)
                    {
                        BackgroundMenuSelectedX = x;
                        BackgroundMenuSelectedY = y;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch mySpriteBatch)
        {
            base.Draw(mySpriteBatch);

            //Draw Backgrounds            
            for (int y = 0; y <= Textures.Backgrounds.GetUpperBound(1); y++)
            {
                for (int x = 0; x <= Textures.Backgrounds.GetUpperBound(0); x++)
                {
                    Texture2D TextureToUse;
                    // Entries without a thumbnail fall back to the full texture, which the 160x90
                    // destination rectangle scales down.
                    if (Textures.Backgrounds[x, y].ThumbnailTexture == null)
                    {
                        TextureToUse = Textures.Backgrounds[x, y].Texture;
                    }
                    else
                    {
                        TextureToUse = Textures.Backgrounds[x, y].ThumbnailTexture;
                    }

                    // Cells start one grid unit inside the panel and step 200 pixels per column
                    // and 130 per row, so cell (2, 1) is drawn at X + Grid2PixelSize + 400, Y +
                    // Grid2PixelSize + 130.
                    mySpriteBatch.Draw(TextureToUse, new Rectangle(PanelRectangle.X + Grid2PixelSize + x * (BackgroundThumbnailWidth + ThumbnailSeparation), PanelRectangle.Y + Grid2PixelSize + y * (BackgroundThumbnailHeight + ThumbnailSeparation), BackgroundThumbnailWidth, BackgroundThumbnailHeight), Color.White);
                }
            }

            //Draw options we're highlighting
            mySpriteBatch.Draw(Textures.SelectedBackground, new Vector2(PanelRectangle.X + Grid2PixelSize + BackgroundMenuSelectedX * (BackgroundThumbnailWidth + ThumbnailSeparation) - (Textures.SelectedBackground.Width - BackgroundThumbnailWidth) / 2, PanelRectangle.Y + Grid2PixelSize + BackgroundMenuSelectedY * (BackgroundThumbnailHeight + ThumbnailSeparation) - (Textures.SelectedBackground.Height - BackgroundThumbnailHeight) / 2), Color.White);

            // Update handles these two choices: MenuA selects and MenuBOrBack goes back.
            DrawTwoButtonsWithOptionalMessage(mySpriteBatch, Texts.Select, Texts.Back);
        }

        public override void Update()
        {
            base.Update();

            // The action fires only on the frame the button changes from up to down, so holding it
            // does not trigger it again.
            if (Input.PressedState.MenuA && !Input.PreviousPressedState.MenuA)
            {
                Sounds.MenuSelect.Play();
                //Change to relevant menu
                Globals.Options.BackgroundTexture = Textures.Backgrounds[BackgroundMenuSelectedX, BackgroundMenuSelectedY].Texture;
                // The file name is taken from the same cell as the texture, so both option values
                // describe one background.
                Globals.Options.BackgroundFileName = Textures.Backgrounds[BackgroundMenuSelectedX, BackgroundMenuSelectedY].FileName;

                // The choice is saved before leaving, so the options menu sees the new background.
                Globals.MenuOptions.Show(false);
            }
            else if (Input.PressedState.MenuBOrBack && !Input.PreviousPressedState.MenuBOrBack)
            {
                // Back leaves both option values untouched, so the earlier background stays.
                Sounds.MenuSelect.Play();
                Globals.MenuOptions.Show(false);
            }
            else
            {

                // The four directions are checked independently, so a diagonal input can move both
                // axes in one update, while the move sound still plays once.
                bool MenuMoved = false;
                if (Input.IntermittentMenuLeft)
                {
                    MenuMoved = true;
                    BackgroundMenuSelectedX -= 1;
                    if (BackgroundMenuSelectedX < 0)
                    {
                        // Moving left from column 0 wraps to the last column, GetUpperBound(0).
                        BackgroundMenuSelectedX = Textures.Backgrounds.GetUpperBound(0);
                    }
                }
                if (Input.IntermittentMenuRight)
                {
                    MenuMoved = true;
                    BackgroundMenuSelectedX += 1;
                    if (BackgroundMenuSelectedX > Textures.Backgrounds.GetUpperBound(0))
                    {
                        // Moving right past the last column wraps back to column 0.
                        BackgroundMenuSelectedX = 0;
                    }
                }
                if (Input.IntermittentMenuUp)
                {
                    MenuMoved = true;
                    BackgroundMenuSelectedY -= 1;
                    if (BackgroundMenuSelectedY < 0)
                    {
                        // Moving up from row 0 wraps to the last row, GetUpperBound(1).
                        BackgroundMenuSelectedY = Textures.Backgrounds.GetUpperBound(1);
                    }
                }
                if (Input.IntermittentMenuDown)
                {
                    MenuMoved = true;
                    BackgroundMenuSelectedY += 1;
                    if (BackgroundMenuSelectedY > Textures.Backgrounds.GetUpperBound(1))
                    {
                        // Moving down past the last row wraps back to row 0.
                        BackgroundMenuSelectedY = 0;
                    }
                }
                if (MenuMoved)
                {
                    Sounds.MenuMove.Play();
                }
            }
        }
    }
}
