/*
 * Shared game state and persistence: the game instance, options, per-difficulty best-time lists
 * and the long-lived menu objects. Options and best times are written and read as XML in the
 * game's storage container. A failed load falls back to defaults, and a failed save is swallowed.
 * CheckBestTime both tests whether a time ranks and inserts it into its list. The on-screen
 * keyboard callback strips characters the font cannot draw from the entered name, records the
 * time, and then shows the best-times menu.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace VeldeTia
{
	public static class Globals
	{
		public static MyGame GameInstance;

		public static COptions Options;

		/// <summary>
		/// The outer index is the difficulty; a fresh set has three lists. CheckBestTime keeps each
		/// inner list ordered from fastest to slowest.
		/// </summary>
		public static List<List<CBestTime>> BestTimes;

		public static IAsyncResult ShowKeyboardInputIAsyncResult;

		public static CMenuMain MenuMain = new CMenuMain();
		public static CMenuOptions MenuOptions = new CMenuOptions();
		public static CMenuNewGameDifficulty MenuNewGameDifficulty = new CMenuNewGameDifficulty();
		public static CMenuBestTimesDifficulty MenuBestTimesDifficulty = new CMenuBestTimesDifficulty();

		/// <summary>
		/// Serialises writes, so two saves in this process, such as one from the keyboard callback
		/// thread and one from the main loop, never write at the same time.
		/// </summary>
		private static Object SerializeToFileLock = new Object();

		public static bool IsTrial
		{
			get
			{
				return Guide.IsTrialMode;
			}
		}

		public static void SerializeToFile(string FileName, object ObjectToSerialize)
		{
			lock (SerializeToFileLock)
			{
				// With no storage device chosen, nothing is written and no error is raised.
				if (MyStorageDevice.Device == null)
					return;
				// Storage access can be slow. Resetting the elapsed time stops the game timer from
				// counting the wait as one long frame.
				Globals.GameInstance.ResetElapsedTime();
				using (StorageContainer container = MyStorageDevice.Device.OpenContainer(Texts.GameName))
				{
					FileName = Path.Combine(container.Path, FileName);
					// File.Create truncates any existing file, so each save replaces the previous
					// contents completely.
					FileStream fileStream = File.Create(FileName);
					XmlSerializer fileSerializer = new XmlSerializer(ObjectToSerialize.GetType());
					fileSerializer.Serialize(fileStream, ObjectToSerialize);
					fileStream.Close();
				}
			}
		}
			
		public static void DeserializeFromFile<T>(string FileName, out T ObjectToDeserialize)
		{
			Globals.GameInstance.ResetElapsedTime();
			// Unlike saving, loading throws when no device is chosen, which sends the Load methods
			// down their default paths.
			if (MyStorageDevice.Device == null)
				throw new Exception();
			using (StorageContainer container = MyStorageDevice.Device.OpenContainer(Texts.GameName))
			{
				FileName = Path.Combine(container.Path, FileName);
				// Closed on a failed read too, so a later save can replace the file.
				using (FileStream fileStream = File.OpenRead(FileName))
				{
					XmlSerializer fileSerializer = new XmlSerializer(typeof(T));
					ObjectToDeserialize = (T)fileSerializer.Deserialize(fileStream);
				}
			}
		}

		public static void SaveBestTimes()
		{
			try
			{
				SerializeToFile("BestTimes.dat", Globals.BestTimes);
			}
			catch
			{
			}
		}

		public static void SaveOptions()
		{
			try
			{
				SerializeToFile("Options.dat", Globals.Options);
			}
			catch
			{
			}
		}

		public static void LoadOptions()
		{
			try
			{
				// Any failure, such as a missing file, bad XML or no device, lands in the catch,
				// which installs default options.
				DeserializeFromFile("Options.dat", out Globals.Options);
			}
			catch
			{
				Globals.Options = new COptions();
			}
			// This runs on both paths. The texture is not serialised, and the master volumes must
			// match the loaded bar counts.
			Globals.Options.BackgroundTexture = Globals.GameInstance.Content.Load<Texture2D>(Globals.Options.BackgroundFileName);
			Microsoft.Xna.Framework.Audio.SoundEffect.MasterVolume = Globals.Options.SoundVolumeFactor;
			Microsoft.Xna.Framework.Media.MediaPlayer.Volume = Globals.Options.MusicVolumeFactor;
		}
				
		public static void LoadBestTimes()
		{
			try
			{
				DeserializeFromFile("BestTimes.dat", out Globals.BestTimes);
			}
			catch
			{
				// Three empty lists, one for each fixed difficulty, so BestTimes[0] to
				// BestTimes[2] are always present after loading.
				List<List<CBestTime>> bestTimes = new List<List<CBestTime>>();

				bestTimes.Add(new List<CBestTime>());
				bestTimes.Add(new List<CBestTime>());
				bestTimes.Add(new List<CBestTime>());

				Globals.BestTimes = bestTimes;
			}
		}

		/// <summary>
		/// Returns whether the time would rank, and adds and saves it only when addAndSave is set.
		/// The new time goes before the first strictly slower entry, so an equal time lands after
		/// the existing ones: with a list of [30, 45], a time of 45 is appended at index 2. When
		/// insertion takes a list past 10 entries, the last entry is dropped. A time slower than
		/// every entry ranks only while the list holds fewer than 10.
		/// </summary>
		public static bool CheckBestTime(bool addAndSave, int difficulty, int seconds, string name)
		{
			if (name == null)
				name = "";

			List<CBestTime> bestTime = BestTimes[difficulty];
			CBestTime newBestTime = new CBestTime(seconds, name);
			for (int i = 0; i < bestTime.Count; ++i)
			{
				if (newBestTime.Seconds < bestTime[i].Seconds)
				{
					if (addAndSave)
					{
						bestTime.Insert(i, newBestTime);
						if (bestTime.Count > Constants.MaxBestTimesCount)
							bestTime.RemoveAt(bestTime.Count - 1);
						SaveBestTimes();
					}
					return true;
				}
			}
			if (bestTime.Count < Constants.MaxBestTimesCount)
			{
				if (addAndSave)
				{
					bestTime.Add(newBestTime);
					SaveBestTimes();
				}
				return true;
			}
			return false;
		}

		public static string GetPlayerGamertag()
		{
			try
			{
				// Any failure here, such as no gamer signed in at that index, falls back to
				// "Player " followed by the index.
				return SignedInGamer.SignedInGamers[Input.LastUsedPlayerIndex].Gamertag;
			}
			catch
			{
				return "Player " + Input.LastUsedPlayerIndex;
			}
		}

		public static void ShowBestTimeKeyboardInput()
		{
			ShowKeyboardInputIAsyncResult = Guide.BeginShowKeyboardInput(Input.LastUsedPlayerIndex, Texts.NewBestTimeNotice,
				Texts.EnterName, GetPlayerGamertag(), ShowKeyboardInputCallBack, null);
		}

		//this methods executes in another thread, thus every method called must manage such thread issues correctly
		public static void ShowKeyboardInputCallBack(IAsyncResult ar)
		{
			// Cancelling the keyboard gives null, and the gamertag is then used instead.
			string text = Guide.EndShowKeyboardInput(ShowKeyboardInputIAsyncResult);

			if (text == null)
				text = GetPlayerGamertag();

			bool nothingRemoved;
			// Removes characters the menu font cannot draw, one per pass. The scan restarts after
			// each removal because the indices shift. For example, a name with two undrawable
			// characters takes three passes: two that remove one each, and a final clean pass.
			do
			{
				nothingRemoved = true;

				for (int i = 0; i < text.Length; i++)
				{
					if (!Textures.MenuSpriteFont.Characters.Contains(text[i]))
					{
						text = text.Remove(i, 1);

						if (text == null)
							text = "";

						nothingRemoved = false;
						break;
					}
				}
			} while (!nothingRemoved);

			// Called with addAndSave set, so the ranked time is stored and written to disk before
			// the list is shown.
			CheckBestTime(true, Gameplay.GetDifficulty().Value, Gameplay.GetSeconds(), text);

			new CMenuBestTimes().Show(Gameplay.GetDifficulty().Value, true);
		}
	}
}
