// Stand-in for the console's Guide (XNA GamerServices) on a PC. The game stays a trial: IsTrialMode
// answers SimulateTrialMode, true (unpaid) unless a test's own call sets it. Message boxes are
// written to standard output and close at once; the storage device selector picks the PC's disk;
// the keyboard writes its prompt to standard output and takes the next line of standard input.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }

    public static class Guide
    {
        public static bool SimulateTrialMode = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        /// <summary>
        /// True while the keyboard is open, so the game pauses meanwhile.
        /// </summary>
        public static bool IsVisible { get; private set; }

        /// <summary>
        /// Completes the open keyboard with a line of standard input (null when it has ended).
        /// </summary>
        private static Action<string> OpenKeyboard;

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine("[" + title + "] " + text + " (" + string.Join(" | ", buttons) + ")");
            return Completed<int?>(focusButton, callback, state);
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(int sizeInBytes, int directoryCount, AsyncCallback callback, object state)
        {
            return Completed(new StorageDevice(), callback, state);
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            TaskCompletionSource<string> keyboard = new TaskCompletionSource<string>(state);
            Console.WriteLine("[" + title + "] " + description + " (" + defaultText + ")");
            IsVisible = true;
            OpenKeyboard = line =>
            {
                // An empty line keeps the default text; the end of input cancels.
                keyboard.SetResult(line == "" ? defaultText : line);
                if (callback != null)
                    callback(keyboard.Task);
            };
            if (VirtualController.InputEnded)
                Task.Run(() => TakeLine(null));
            return keyboard.Task;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }

        /// <summary>
        /// Hands a line of standard input to the open keyboard; false when none is open.
        /// </summary>
        internal static bool TakeLine(string line)
        {
            Action<string> keyboard = Interlocked.Exchange(ref OpenKeyboard, null);
            if (keyboard == null)
                return false;
            keyboard(line);
            IsVisible = false;
            return true;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("[Marketplace] Nothing can be bought on this PC.");
        }

        private static Task<T> Completed<T>(T value, AsyncCallback callback, object state)
        {
            TaskCompletionSource<T> result = new TaskCompletionSource<T>(state);
            result.SetResult(value);
            if (callback != null)
                callback(result.Task);
            return result.Task;
        }
    }
}
