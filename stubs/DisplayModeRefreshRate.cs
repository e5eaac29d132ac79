// Stand-in for the console's DisplayMode.RefreshRate, which MonoGame lacks: the refresh rate SDL
// reports for the first display, 0 when unknown.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
    public static class DisplayModeRefreshRate
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct SdlDisplayMode
        {
            public uint Format;
            public int Width, Height, RefreshRate;
            public IntPtr DriverData;
        }

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_GetCurrentDisplayMode(int displayIndex, out SdlDisplayMode mode);

        extension(DisplayMode displayMode)
        {
            public int RefreshRate
            {
                get { return SDL_GetCurrentDisplayMode(0, out SdlDisplayMode mode) == 0 ? mode.RefreshRate : 0; }
            }
        }
    }
}
