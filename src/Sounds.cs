/*
 * Loads the game's sound effects once and plays them. The four board sounds are private and
 * reached only through the Play methods, while the menu and congratulation effects are public for
 * callers to play directly. Invalid actions and game over also start a controller vibration.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace VeldeTia
{
    static class Sounds
    {
        /// <summary>
        /// Null until LoadContent runs, so any Play method called earlier fails.
        /// </summary>
        static SoundEffect InvalidAction;
        static SoundEffect UncoverSquare;
        static SoundEffect ChangeMark;
        static SoundEffect GameOver;
        public static SoundEffect MenuSelect;
        public static SoundEffect MenuMove;
        public static SoundEffect Congratulations;

        public static void LoadContent(ContentManager contentManager)
        {
            InvalidAction = contentManager.Load<SoundEffect>("Error");
            UncoverSquare = contentManager.Load<SoundEffect>("[M]UI_Clicks01");
            ChangeMark = contentManager.Load<SoundEffect>("[M]UI_Clicks02");
            MenuMove = contentManager.Load<SoundEffect>("AZS_MenuMove");
            MenuSelect = contentManager.Load<SoundEffect>("AZS_MenuSelect");
            Congratulations = contentManager.Load<SoundEffect>("[M]big applause 2");
            GameOver = contentManager.Load<SoundEffect>("[M]bomb explosion");
        }

        public static void PlayUncoverSquare()
        {
            UncoverSquare.Play();
        }

        public static void PlayChangeMark()
        {
            ChangeMark.Play();
        }

        public static void PlayCongratulations()
        {
            Congratulations.Play();
        }

        /// <summary>
        /// Pairs the error sound with a damage vibration; game over below pairs its explosion with
        /// a kill vibration.
        /// </summary>
        public static void PlayInvalidAction()
        {
            InvalidAction.Play();
			Vibration.CreateDamageVibration();
        }

		public static void PlayGameOver()
		{
			GameOver.Play();
			Vibration.CreateKillVibration();
		}
    }
}
