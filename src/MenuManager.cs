/*
 * Routes update and draw calls to the single current menu; null means no menu is shown. While
 * WaitingSoundToExit is set, menu updates stop. The manager waits for LastPlayingSound to finish,
 * then blanks the screen and exits the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
	internal static class MenuManager
	{
		public static SoundEffectInstance LastPlayingSound = null;
		public static bool WaitingSoundToExit = false;

		public const int TitleY = 102;
		public static CMenu CurrentMenu = null;

		public static void Update()
		{
			if (MenuManager.WaitingSoundToExit)
			{
				// A missing, disposed or stopped sound all count as finished, so the game still
				// exits when no sound was ever recorded.
				if (MenuManager.LastPlayingSound == null || MenuManager.LastPlayingSound.IsDisposed ||
					MenuManager.LastPlayingSound.State == SoundState.Stopped)
				{
					Globals.GameInstance.GraphicsDevice.Clear(Color.Black);
					Globals.GameInstance.GraphicsDevice.Present();
					Globals.GameInstance.Exit();
				}
				return;
			}

			if (MenuManager.CurrentMenu != null)
				MenuManager.CurrentMenu.Update();
		}

		public static void Draw(SpriteBatch mySpriteBatch)
		{
			if (MenuManager.CurrentMenu != null)
			{
				MenuManager.CurrentMenu.Draw(mySpriteBatch);
				// The title is drawn after the menu so it sits on top, centred horizontally at y =
				// 102.
				if (MenuManager.CurrentMenu.ShowGameTitle)
					mySpriteBatch.Draw(Textures.Title, new Vector2((Constants.ScreenWidth - Textures.Title.Width) / 2, TitleY), Color.White);
			}
		}

		public static void DisableMenu()
		{
			MenuManager.CurrentMenu = null;
		}
	}
}
