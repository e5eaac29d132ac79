/*
 * Polls up to four gamepads each update into one combined snapshot of directions and buttons,
 * keeps the previous snapshot so callers can detect the frame a button goes down, and drives two
 * repeat timers for held directions. SInputState holds the snapshot and gives it menu and
 * board-action names. Input.Update shifts the current snapshot into PreviousPressedState, reads a
 * new one and ticks both timers down. Callers then read the edge or repeat properties, and
 * ReloadRepeatCounters refills the timers afterwards. An optional locked pad index limits polling
 * to a single controller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace VeldeTia
{
    /// <summary>
    /// One frame's pressed state, merged across every polled pad, with opposing directions already
    /// cancelled by GetPressedState.
    /// </summary>
    public struct SInputState
    {
        public bool Up;
        public bool Down;
        public bool Left;
        public bool Right;
        public bool ButtonStart;
        public bool ButtonBack;
        public bool ButtonA;
        public bool ButtonB;
        public bool ButtonX;
        public bool ButtonY;
        public bool ButtonLB;
        public bool ButtonRB;

		/// <summary>
		/// The Menu names map one-to-one onto the raw fields, so menu code and board code read the
		/// same bits.
		/// </summary>
		public bool MenuUp { get { return Up; } }
		public bool MenuDown { get { return Down; } }
		public bool MenuLeft { get { return Left; } }
		public bool MenuRight { get { return Right; } }
        public bool MenuA { get { return ButtonA; } }
        public bool MenuB { get { return ButtonB; } }
        public bool MenuX { get { return ButtonX; } }
        public bool MenuY { get { return ButtonY; } }
        public bool MenuStart { get { return ButtonStart; } }
        public bool MenuBack { get { return ButtonBack; } }
        /// <summary>
        /// True if either button is down, so confirm and cancel each accept two buttons.
        /// </summary>
        public bool MenuAOrStart { get { if (MenuA || MenuStart) return true; return false; } }
        public bool MenuBOrBack { get { if (MenuB || MenuBack) return true; return false; } }
		/// <summary>
		/// Covers the four directions and the A, B, X, Y, Start and Back buttons; the shoulder
		/// buttons do not count.
		/// </summary>
		public bool AnyMenuPressed { get { if (MenuUp || MenuDown || MenuLeft || MenuRight || MenuA || MenuB || MenuX || MenuY || MenuStart || MenuBack) return true; return false; } }

		/// <summary>
		/// Board actions share buttons with menu actions: SelectSquare is the same bit as MenuA,
		/// MarkSquare as MenuB and UncoverNumber as MenuY, so one press reads as both.
		/// </summary>
		public bool SelectSquare { get { return ButtonA; } }
		public bool MarkSquare { get { return ButtonB; } }
		public bool UncoverNumber { get { return ButtonY; } }
    }

    /// <summary>
    /// Turns gamepad state into directions and buttons, with two key-repeat schemes. The
    /// Intermittent ones repeat at a fixed pace; the Accelerated ones repeat faster the longer a
    /// direction is held.
    /// </summary>
    class Input
    {
        /// <summary>
        /// Set by GetPressedState to the pad that last reported any input; the connected flag is
        /// refreshed only when the poll loop visits that index.
        /// </summary>
        public static PlayerIndex LastUsedPlayerIndex = PlayerIndex.One;
        public static bool LastUsedPlayerIndexIsConnected = true;

        /// <summary>
        /// True on the frame a direction goes down, or on any frame it is still held while the
        /// counter is at zero. The counter is shared by all four directions, so holding two
        /// directions repeats both on the same frames.
        /// </summary>
        public static bool IntermittentLeft { get { if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Left && IntermittentWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool IntermittentRight { get { if ((PressedState.Right && !PreviousPressedState.Right) || (PressedState.Right && IntermittentWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool IntermittentUp { get { if ((PressedState.Up && !PreviousPressedState.Up) || (PressedState.Up && IntermittentWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool IntermittentDown { get { if ((PressedState.Down && !PreviousPressedState.Down) || (PressedState.Down && IntermittentWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool IntermittentMenuLeft { get { return IntermittentLeft; } }
        public static bool IntermittentMenuRight { get { return IntermittentRight; } }
        public static bool IntermittentMenuUp { get { return IntermittentUp; } }
        public static bool IntermittentMenuDown { get { return IntermittentDown; } }

        /// <summary>
        /// Same edge-or-repeat test as the Intermittent set, but against the accelerated counter,
        /// whose reload value shrinks while a direction stays held.
        /// </summary>
        public static bool AcceleratedLeft { get { if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Left && AcceleratedWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool AcceleratedRight { get { if ((PressedState.Right && !PreviousPressedState.Right) || (PressedState.Right && AcceleratedWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool AcceleratedUp { get { if ((PressedState.Up && !PreviousPressedState.Up) || (PressedState.Up && AcceleratedWaitToRepeatCounter == 0)) return true; return false; } }
        public static bool AcceleratedDown { get { if ((PressedState.Down && !PreviousPressedState.Down) || (PressedState.Down && AcceleratedWaitToRepeatCounter == 0)) return true; return false; } }

        /// <summary>
        /// Repeat timing is counted in Update calls. In the accelerated scheme, a press from rest
        /// sets the pause and the counter to 15. Each time the counter reaches zero while a
        /// direction is held, the pause drops by 2 and is clamped at 5, so repeats come after 15,
        /// 13, 11, 9, 7, then every 5 calls. The intermittent scheme always reloads 15.
        /// </summary>
        public const int WaitToRepeatKeyPause = 15;
        public const int WaitToRepeatKeyPauseAcceleration = 2;
		public const int WaitToRepeatKeyPauseMinimum = 5;
		/// <summary>
		/// Zero means a held direction repeats on this frame; Update counts each counter down to
		/// zero and ReloadRepeatCounters refills them.
		/// </summary>
		public static int IntermittentWaitToRepeatCounter = 0;
        public static int AcceleratedWaitToRepeatCounter = 0;
        /// <summary>
        /// Current reload value of the accelerated counter; it starts at zero and is set to 15 on
        /// the first press from rest.
        /// </summary>
        public static int AcceleratedWaitToRepeatPause = 0;
        /// <summary>
        /// PressedState is this frame's snapshot and PreviousPressedState the one before; a press
        /// edge is Pressed &amp;&amp; !Previous.
        /// </summary>
        public static SInputState PressedState;
        public static SInputState PreviousPressedState;
        /// <summary>
        /// When set, GetPressedState polls only this pad; when null it polls pads One to Four.
        /// </summary>
        public static PlayerIndex? LockedPlayerIndex = null;

        /// <summary>
        /// Runs before the frame's input is read. ReloadRepeatCounters must run after the
        /// Intermittent/Accelerated properties are read, or a zero counter gets reloaded before the
        /// repeat is seen.
        /// </summary>
        public static void Update()
        {
            // Shifting before reading keeps exactly one frame between the two snapshots, which
            // every edge test relies on.
            PreviousPressedState = PressedState;
            PressedState = GetPressedState();
            // Counters stop at zero instead of going negative, so a direction held past the pause
            // keeps reading as a repeat until ReloadRepeatCounters runs.
            if (IntermittentWaitToRepeatCounter > 0)
            {
                IntermittentWaitToRepeatCounter--;
            }
            if (AcceleratedWaitToRepeatCounter > 0)
            {
                AcceleratedWaitToRepeatCounter--;
            }
        }

        /// <summary>
        /// Refills both timers after the frame's input has been consumed. The order of the blocks
        /// matters, because later blocks overwrite the counters set by earlier ones.
        /// </summary>
        public static void ReloadRepeatCounters()
        {
            // A held direction whose counter has expired starts another 15-call wait.
            if (IntermittentWaitToRepeatCounter == 0)
            {
                if (PressedState.Left || PressedState.Right || PressedState.Up || PressedState.Down)
                {
                    IntermittentWaitToRepeatCounter = WaitToRepeatKeyPause;
                }
            }
            // A fresh press of any direction restarts the wait, even when another direction was
            // already held, so a new direction never repeats early.
            if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Right && !PreviousPressedState.Right) || (PressedState.Up && !PreviousPressedState.Up) || (PressedState.Down && !PreviousPressedState.Down))
            {
                IntermittentWaitToRepeatCounter = WaitToRepeatKeyPause;
            }


            // When the counter expires while a direction is held, the pause shrinks by 2, no lower
            // than 5, and becomes the next wait: a pause of 7 gives 5, and 5 stays 5.
            if (AcceleratedWaitToRepeatCounter == 0)
            {
                if (PressedState.Left || PressedState.Right || PressedState.Up || PressedState.Down)
                {
                    AcceleratedWaitToRepeatPause -= WaitToRepeatKeyPauseAcceleration;
					if (AcceleratedWaitToRepeatPause < WaitToRepeatKeyPauseMinimum)
					{
						AcceleratedWaitToRepeatPause = WaitToRepeatKeyPauseMinimum;
					}
                    AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
                }
            }
            // Pressing an extra direction while another is held restarts the wait at the current,
            // possibly shortened, pause rather than at 15.
            if ((PressedState.Left && !PreviousPressedState.Left) || (PressedState.Right && !PreviousPressedState.Right) || (PressedState.Up && !PreviousPressedState.Up) || (PressedState.Down && !PreviousPressedState.Down))
            {
                AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
            }

            // Only a press from rest, with no direction down in the previous snapshot, restores
            // the full 15-call pause. This runs last so it overrides the shortened values set
            // above when the first press of a hold meets a zero counter.
            if ((PressedState.Left && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down)
                || (PressedState.Right && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down)
                || (PressedState.Up && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down)
                || (PressedState.Down && !PreviousPressedState.Left && !PreviousPressedState.Right && !PreviousPressedState.Up && !PreviousPressedState.Down))
            {
                AcceleratedWaitToRepeatPause = WaitToRepeatKeyPause;
                AcceleratedWaitToRepeatCounter = AcceleratedWaitToRepeatPause;
            }
        }

        /// <summary>
        /// Marks every menu button and direction as held in the previous snapshot, so no press edge
        /// fires until the next Update replaces it, and a button still held from an earlier screen
        /// is ignored. Repeat tests can still fire while a counter is at zero, and ButtonLB and
        /// ButtonRB are left as they are.
        /// </summary>
        public static void SetAllPreviousMenuPressed()
        {
            PreviousPressedState.Up = true;
            PreviousPressedState.Down = true;
            PreviousPressedState.Left = true;
            PreviousPressedState.Right = true;
            PreviousPressedState.ButtonA = true;
            PreviousPressedState.ButtonB = true;
            PreviousPressedState.ButtonX = true;
            PreviousPressedState.ButtonY = true;
            PreviousPressedState.ButtonStart = true;
            PreviousPressedState.ButtonBack = true;
        }

        /// <summary>
        /// Locks only when the last-used pad was connected at its last poll; otherwise any existing
        /// lock is kept.
        /// </summary>
        public static void LockPlayerIndexToLastIfConnected()
        {
            if (LastUsedPlayerIndexIsConnected)
            {
                LockedPlayerIndex = LastUsedPlayerIndex;
            }
        }

        public static void UnLockPlayerIndex()
        {
            LockedPlayerIndex = null;
        }

        /// <summary>
        /// Builds a snapshot by ORing every polled pad, so input from any of them counts unless one
        /// pad is locked.
        /// </summary>
        public static SInputState GetPressedState()
        {
            SInputState result = new SInputState();

            // PlayerIndex values are consecutive, so the loop visits One, Two, Three and Four in
            // order.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; playerIndex++)
            {
                if (LockedPlayerIndex != null && LockedPlayerIndex != playerIndex)
                {
                    continue;
                }
                GamePadState gamePadState = GamePad.GetState(playerIndex);
                // Compared against the value as it stands at this step, so a pad earlier in the
                // loop that took over LastUsedPlayerIndex during this call is not rechecked.
                if (playerIndex == LastUsedPlayerIndex)
                {
                    LastUsedPlayerIndexIsConnected = gamePadState.IsConnected;
                }
                // A stick tilted past half its range counts the same as the matching D-pad
                // direction. Every input that fires overwrites LastUsedPlayerIndex, so with
                // several active pads the highest index wins.
                if (gamePadState.ThumbSticks.Left.X > 0.5f || gamePadState.DPad.Right == ButtonState.Pressed)
                {
                    result.Right = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.ThumbSticks.Left.X < -0.5f || gamePadState.DPad.Left == ButtonState.Pressed)
                {
                    result.Left = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.ThumbSticks.Left.Y > 0.5f || gamePadState.DPad.Up == ButtonState.Pressed)
                {
                    result.Up = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.ThumbSticks.Left.Y < -0.5f || gamePadState.DPad.Down == ButtonState.Pressed)
                {
                    result.Down = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.A == ButtonState.Pressed)
                {
                    result.ButtonA = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.B == ButtonState.Pressed)
                {
                    result.ButtonB = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.X == ButtonState.Pressed)
                {
                    result.ButtonX = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.Y == ButtonState.Pressed)
                {
                    result.ButtonY = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    result.ButtonLB = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.RightShoulder == ButtonState.Pressed)
                {
                    result.ButtonRB = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.Start == ButtonState.Pressed)
                {
                    result.ButtonStart = true;
                    LastUsedPlayerIndex = playerIndex;
                }
                if (gamePadState.Buttons.Back == ButtonState.Pressed)
                {
                    result.ButtonBack = true;
                    LastUsedPlayerIndex = playerIndex;
                }
            }

            // Opposing directions cancel: stick left with D-pad right, or two pads pushing
            // opposite ways, read as neither.
            if (result.Left && result.Right)
            {
                result.Left = false;
                result.Right = false;
            }

            if (result.Up && result.Down)
            {
                result.Up = false;
                result.Down = false;
            }

            return result;
        }

    }
}
