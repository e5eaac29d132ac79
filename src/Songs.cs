/*
 * Loads the six music tracks, assets Song1 to Song6, into an ordered playlist and resets the
 * current index to the first entry, where index 0 holds Song1. Playlist stays null until this
 * runs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace VeldeTia
{
    static class Songs
    {
		public static int CurrentSongIndex;
        public static List<Song> Playlist;

        public static void LoadContent(ContentManager contentManager)
        {
			CurrentSongIndex = 0;
            Playlist = new List<Song>();
            for (int i = 1; i <= 6; i++)
            {
                Playlist.Add(contentManager.Load<Song>("Song" + i));
            }
        }
    }
}
