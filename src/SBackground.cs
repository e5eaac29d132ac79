/*
 * Holds one background choice: its full texture, an optional thumbnail and its file name.
 */
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
    internal struct SBackground
    {
        public Texture2D Texture;
        public Texture2D ThumbnailTexture;
        public string FileName;
    }
}
