/*
 * Runs timed gamepad rumble. CreateVibration starts both motors on the last used controller and
 * sets a frame countdown. Update, called every frame, stops the motors once the countdown has
 * reached zero. The kill and damage presets differ in strength and length.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace VeldeTia
{
    internal static class Vibration
    {
        private static PlayerIndex UsedPlayerIndex;

        /// <summary>
        /// A value of -1 means no stop is pending, and Update stops counting there.
        /// </summary>
        private static int FramesRemaining = -1;

        public static void CreateVibration(float LowFrequencyMotor, float HighFrequencyMotor, int FramesLength)
        {
            // When vibration is disabled nothing changes, so any rumble already running still
            // stops when its own countdown ends.
            if (Globals.Options.VibrationEnabled)
            {
                FramesRemaining = FramesLength;
                // The controller index is stored so the later stop goes to the same pad, even if
                // another pad is used in between.
                UsedPlayerIndex = Input.LastUsedPlayerIndex;
                GamePad.SetVibration(UsedPlayerIndex, LowFrequencyMotor, HighFrequencyMotor);
            }
        }

        //Must be called on every update
        public static void Update()
        {
            // With FramesLength 15, fifteen updates bring the counter to 0, and the next update
            // stops the motors and leaves the counter at -1.
            if (FramesRemaining == 0)
            {
                GamePad.SetVibration(UsedPlayerIndex, 0f, 0f);
            }
            if (FramesRemaining >= 0)
            {
                FramesRemaining -= 1;
            }
        }

        public static void CreateKillVibration()
        {
            // The kill preset runs for 60 frames, with the low-frequency motor at full strength
            // and the high-frequency motor at half.
            CreateVibration(1f, 0.5f, 60);
        }

        public static void CreateDamageVibration()
        {
            // The damage preset is shorter, at 15 frames, and runs only the low-frequency motor.
            CreateVibration(1f, 0f, 15);
        }
    }
}
