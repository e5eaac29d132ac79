// Stand-in for the console's controller: no pad is attached to this PC, so a virtual game
// controller is attached through SDL (the same libSDL2 MonoGame loads) and fed by lines of standard
// input. Each line lists buttons taken in turn (A B X Y Start Back Up Down Left Right LB RB, the
// directions being the d-pad), each pressed about 0.1 s and released about 0.1 s; NAME:MS holds it
// for MS milliseconds. While the Guide keyboard is open, the next line goes to it instead.
// Vibration reaches the controller's rumble, which is written to standard output.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    internal static class VirtualController
    {
        private const string Sdl = "libSDL2-2.0.so.0";

        /// <summary>
        /// SDL's game controller buttons, in SDL's order.
        /// </summary>
        private static readonly string[] ButtonNames = { "A", "B", "X", "Y", "Back", "Guide", "Start", "LeftStick", "RightStick", "LB", "RB", "Up", "Down", "Left", "Right" };

        public static volatile bool InputEnded;

        private static IntPtr Joystick;

        [StructLayout(LayoutKind.Sequential)]
        private struct VirtualJoystickDesc
        {
            public ushort Version, Type, Axes, Buttons, Hats, VendorId, ProductId, Padding;
            public uint ButtonMask, AxisMask;
            public IntPtr Name, UserData, Update, SetPlayerIndex, Rumble, RumbleTriggers, SetLED, SendEffect;
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int RumbleHandler(IntPtr userData, ushort lowFrequency, ushort highFrequency);

        // Kept in a field so the collector never frees what SDL calls.
        private static readonly RumbleHandler RumbleCallback = Rumble;

        [DllImport(Sdl)]
        private static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);

        [DllImport(Sdl)]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(Sdl)]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        public static void Attach()
        {
            VirtualJoystickDesc desc = new VirtualJoystickDesc();
            desc.Version = 1;
            desc.Type = 1; // SDL_JOYSTICK_TYPE_GAMECONTROLLER
            desc.Axes = 6;
            desc.Buttons = (ushort)ButtonNames.Length;
            desc.Rumble = Marshal.GetFunctionPointerForDelegate(RumbleCallback);
            Joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtualEx(ref desc));
            Thread reader = new Thread(ReadLines);
            reader.IsBackground = true;
            reader.Start();
        }

        private static int Rumble(IntPtr userData, ushort lowFrequency, ushort highFrequency)
        {
            Console.WriteLine("Vibration: " + (lowFrequency / 65535f).ToString("0.##") + " " + (highFrequency / 65535f).ToString("0.##"));
            return 0;
        }

        private static void ReadLines()
        {
            string line;
            do
            {
                line = Console.In.ReadLine();
                if (line == null)
                    InputEnded = true;
                if (!Guide.TakeLine(line) && line != null)
                    Press(line);
            } while (line != null);
        }

        private static void Press(string line)
        {
            foreach (string word in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = word.Split(':');
                int button = Array.FindIndex(ButtonNames, name => name.Equals(parts[0], StringComparison.OrdinalIgnoreCase));
                int milliseconds;
                if (button < 0 || parts.Length > 2 || !int.TryParse(parts.Length == 2 ? parts[1] : "100", out milliseconds))
                {
                    Console.WriteLine("Unknown button: " + word);
                    continue;
                }
                SDL_JoystickSetVirtualButton(Joystick, button, 1);
                Thread.Sleep(milliseconds);
                SDL_JoystickSetVirtualButton(Joystick, button, 0);
                Thread.Sleep(100);
            }
        }
    }
}
