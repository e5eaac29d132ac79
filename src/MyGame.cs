/*
 * Hosts the main loop. Updates do nothing beyond music and vibration upkeep until the system guide
 * is closed, the window is active and a storage device is chosen. The first update after that
 * loads the options and best times and starts the playlist. Every later update runs input,
 * gameplay and menus in that order. Draw paints the background, the board and the menu in one
 * sprite batch. Songs advance through MediaStateChanged, and Update resumes the current song when
 * the game regains control of the media player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace VeldeTia
{
	public class MyGame : Microsoft.Xna.Framework.Game
	{
		public GraphicsDeviceManager MyGraphicsDeviceManager;
		public SpriteBatch MySpriteBatch;

		public int FramesPerSecond = 0;

		public MyGame()
		{
			// Set before anything else so that static helpers such as Globals.SerializeToFile and
			// MenuManager can reach the game instance.
			Globals.GameInstance = this;
			this.MyGraphicsDeviceManager = new GraphicsDeviceManager(this);
			Content.RootDirectory = "Content";
			this.MyGraphicsDeviceManager.PreferredBackBufferWidth = Constants.ScreenWidth;
			this.MyGraphicsDeviceManager.PreferredBackBufferHeight = Constants.ScreenHeight;
			this.MyGraphicsDeviceManager.SynchronizeWithVerticalRetrace = true;
			// With a variable time step, Update runs once per Draw and vertical sync paces the
			// frames.
			this.IsFixedTimeStep = false;
			// Provides the Guide and gamer services that Globals and this loop use for trial
			// state, gamertags and the on-screen keyboard.
			this.Components.Add(new GamerServicesComponent(this));
		}

		protected override void Initialize()
		{
			base.Initialize();

			Texts.LoadEnglish();

			// A reported refresh rate of 0 Hz is treated as 60.
			this.FramesPerSecond = (this.GraphicsDevice.DisplayMode.RefreshRate == 0) ? 60 : this.GraphicsDevice.DisplayMode.RefreshRate;

			Globals.MenuMain.Show();
			
			Gameplay.Initialize();
		}

		protected override void LoadContent()
		{
			this.MySpriteBatch = new SpriteBatch(this.GraphicsDevice);

			Sounds.LoadContent(this.Content);
			Songs.LoadContent(this.Content);
			Textures.LoadContent(this.Content);
		}

		protected override void UnloadContent()
		{

		}

		private bool IsFirstUpdate = true;
		private bool MediaPlayerGameHasControl = true;
		private bool PreviousMediaPlayerGameHasControl = false;

		protected override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			//This code should be executed when Play() had lock or failed in a previous frame and because it was executed
			//with the lock, it should continue playing after the controller regains the lock. Even though this should automatically 
			//happen, the MediaStateChangedEventHandler that starts the next song won't, so this code gives support in that atypical situation
			//because this game can fire MediaStateChangedEventHandler anyway but this won't limit other implementations
			PreviousMediaPlayerGameHasControl = MediaPlayerGameHasControl;
			MediaPlayerGameHasControl = MediaPlayer.GameHasControl;
			// IsFirstUpdate stays true until the options are loaded, so no song is resumed before
			// the playlist has first been started below.
			if (!IsFirstUpdate && MediaPlayerGameHasControl && !PreviousMediaPlayerGameHasControl)
			{
				try
				{
					MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
				}
				catch{}
			}

			// While the guide is visible or the window is inactive, only vibration is updated,
			// which freezes gameplay and menus.
			if (Guide.IsVisible || (this.IsActive == false))
			{
				Vibration.Update();
				return;
			}

			MyStorageDevice.Update();

			// Nothing below runs until a storage device exists, because loading the options needs
			// it.
			if (MyStorageDevice.Device == null)
				return;

			// One-time setup once a device exists. Options must be loaded before Draw uses the
			// background texture.
			if (this.IsFirstUpdate)
			{
				Globals.LoadOptions();
				Globals.LoadBestTimes();
				// Repeat is off so that each song ends and raises MediaStateChanged, which moves
				// the playlist on.
				MediaPlayer.IsRepeating = false;
				MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
				MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaStateChangedEventHandler);
				this.IsFirstUpdate = false;
			}

			Input.Update();
			Gameplay.Update();
			MenuManager.Update();
			Input.ReloadRepeatCounters();
			Vibration.Update();
			UpdateWindowsAndDebugSpecific();
			// During play the player index is locked to the last controller used; showing any menu
			// unlocks it.
			if (MenuManager.CurrentMenu == null)
				Input.LockPlayerIndexToLastIfConnected();
			else
				Input.UnLockPlayerIndex();
		}

		private void MediaStateChangedEventHandler(object sender, EventArgs e)
		{
			if (MediaPlayer.State == MediaState.Stopped && MediaPlayer.GameHasControl)
			{
				++Songs.CurrentSongIndex;
				// The index wraps after the last song; with three songs, index 2 goes back to 0.
				if (Songs.CurrentSongIndex > Songs.Playlist.Count - 1)
					Songs.CurrentSongIndex = 0;
				MediaPlayer.Play(Songs.Playlist[Songs.CurrentSongIndex]);
			}
		}

		public void UpdateWindowsAndDebugSpecific()
		{

		}

		protected override void Draw(GameTime gameTime)
		{
			// Before a device is chosen the options are not loaded, so only a black clear is
			// drawn.
			if (MyStorageDevice.Device == null)
			{
				this.GraphicsDevice.Clear(Color.Black);
				return;
			}

			this.MySpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

			// Draw order sets the layering: background first, then the board, then the menu and
			// title on top.
			this.MySpriteBatch.Draw(Globals.Options.BackgroundTexture, new Vector2(0, 0), Color.White);
			Gameplay.Draw(this.MySpriteBatch, false);
			MenuManager.Draw(this.MySpriteBatch);
			this.MySpriteBatch.End();

			base.Draw(gameTime);
		}
	}
}
