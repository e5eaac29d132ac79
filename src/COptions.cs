/*
 * Player settings that are persisted as XML. Volumes are stored as bar counts and turned into
 * library volume levels when asked for. The background texture is excluded from serialisation and
 * is loaded again from its file name.
 */
using System;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace VeldeTia
{
	[Serializable]
	public class COptions
	{
		public string BackgroundFileName = "Background4";
		[XmlIgnore] public Texture2D BackgroundTexture;
		public int SoundVolumeBars = Constants.TotalVolumeBars;
		public int MusicVolumeBars = Constants.TotalVolumeBars;
		public int CustomWidth = Constants.CustomMaximumWidth;
		public int CustomHeight = Constants.CustomMaximumHeight;
		public int CustomMines = Constants.CustomDefaultMines;
		public bool VibrationEnabled = true;

		public float SoundVolumeFactor
		{
			get
			{
				// The float cast avoids integer division. A full 30 bars gives the 0.5 base
				// volume; 15 bars gives 0.5 × 15/30 = 0.25.
				return Constants.SoundEffectBaseVolume * ((float)this.SoundVolumeBars / Constants.TotalVolumeBars);
			}
		}

		public float MusicVolumeFactor
		{
			get
			{
				return Constants.MediaPlayerBaseVolume * ((float)this.MusicVolumeBars / Constants.TotalVolumeBars);
			}
		}

		public int GetCustomMaximumMines()
		{
			// One row and one column are left out of the count. With the default 48×24 board this
			// gives 47 × 23 = 1081.
			return (this.CustomWidth - 1) * (this.CustomHeight - 1);
		}
	}
}
