/*
 * Holds every texture and font the game draws with, loaded once through the content manager into
 * static fields that stay null until LoadContent runs. Most assets load one by one under a fixed
 * name. The scoreboard glyphs and the backgrounds are built in loops from numbered asset names,
 * and each background also gets a thumbnail loaded under its file name with a Thumbnail prefix.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace VeldeTia
{
    static class Textures
    {
        public static Texture2D Black;
        public static Texture2D White;
        public static Texture2D Title;
        public static Texture2D Congratulations;
        public static Texture2D GameOver;
        public static Texture2D BoardSquare;
        public static Texture2D BoardSquareCover;
        public static Texture2D BoardNumbers;
		public static Texture2D Mine;
		public static Texture2D Flag;
		public static Texture2D WrongFlag;
		public static Texture2D Question;
		public static Texture2D CursorSquare;
        public static Texture2D CursorSquareCover;
        /// <summary>
        /// Twelve glyphs indexed by value: 0 to 9 are the digits, 10 is the E glyph and 11 the
        /// minus sign.
        /// </summary>
        public static Texture2D[] ScoreboardNumbers;
		public static Texture2D Clock;
        public static Texture2D ScoreboardBackground;
        public static Texture2D ButtonA;
        public static Texture2D ButtonB;
        public static Texture2D ButtonX;
        public static Texture2D ButtonY;
        public static Texture2D ButtonA_BN;
        public static Texture2D Controller_Back;
        public static Texture2D Controller_Start;
        public static Texture2D Controller_DPad;
        public static Texture2D Controller_LeftShoulder;
        public static Texture2D Controller_RightShoulder;
        public static Texture2D Controller_LeftThumbstick;
        public static Texture2D BulletSmall;
        public static Texture2D BulletNormal;
        public static Texture2D SelectedBackground;

        public static SpriteFont MenuSpriteFont;
        public static SpriteFont MenuBoldSpriteFont;
        public static SpriteFont MenuSmallSpriteFont;
        public static SpriteFont MenuSmallBoldSpriteFont;
        public static SpriteFont ScoreboardSpriteFont;
 
        /// <summary>
        /// A 5 by 4 grid indexed [x, y], twenty backgrounds in all, each with its asset name, full
        /// texture and thumbnail.
        /// </summary>
        public static SBackground[,] Backgrounds;

        public static void LoadContent(ContentManager contentManager)
        {
            Black = contentManager.Load<Texture2D>("Black");
            White = contentManager.Load<Texture2D>("White");
            Title = contentManager.Load<Texture2D>("Title");
            Congratulations = contentManager.Load<Texture2D>("Congratulations");
            GameOver = contentManager.Load<Texture2D>("GameOver");
            BoardSquare = contentManager.Load<Texture2D>("BoardSquare");
            BoardSquareCover = contentManager.Load<Texture2D>("BoardSquareCover");
            BoardNumbers = contentManager.Load<Texture2D>("BoardNumbers");
			Mine = contentManager.Load<Texture2D>("Mine");
			Flag = contentManager.Load<Texture2D>("Flag");
			WrongFlag = contentManager.Load<Texture2D>("WrongFlag");
			Question = contentManager.Load<Texture2D>("Question");
			CursorSquare = contentManager.Load<Texture2D>("CursorSquare");
			CursorSquareCover = contentManager.Load<Texture2D>("CursorSquareCover");
            Clock = contentManager.Load<Texture2D>("Clock");
            ScoreboardBackground = contentManager.Load<Texture2D>("ScoreboardBackground");

            // Five fonts: regular, bold, small and small bold menu text, plus one for the
            // scoreboard.
            MenuSpriteFont = contentManager.Load<SpriteFont>("MenuSpriteFont");
            MenuBoldSpriteFont = contentManager.Load<SpriteFont>("MenuBoldSpriteFont");
            MenuSmallSpriteFont = contentManager.Load<SpriteFont>("MenuSmallSpriteFont");
            MenuSmallBoldSpriteFont = contentManager.Load<SpriteFont>("MenuSmallBoldSpriteFont");
            ScoreboardSpriteFont = contentManager.Load<SpriteFont>("ScoreboardSpriteFont");

            BulletSmall = contentManager.Load<Texture2D>("BulletSmall");
            BulletNormal = contentManager.Load<Texture2D>("BulletNormal");            

            // Button images load from Controller_ asset names, so ButtonA uses the asset
            // Controller_A.
            ButtonA = contentManager.Load<Texture2D>("Controller_A");
            ButtonB = contentManager.Load<Texture2D>("Controller_B");
            ButtonX = contentManager.Load<Texture2D>("Controller_X");
            ButtonY = contentManager.Load<Texture2D>("Controller_Y");
            ButtonA_BN = contentManager.Load<Texture2D>("Controller_A_BN");
            Controller_Back = contentManager.Load<Texture2D>("Controller_Back");
            Controller_Start = contentManager.Load<Texture2D>("Controller_Start");
            Controller_LeftThumbstick = contentManager.Load<Texture2D>("Controller_LeftThumbstick");
            Controller_DPad = contentManager.Load<Texture2D>("Controller_DPad");
            Controller_LeftShoulder = contentManager.Load<Texture2D>("Controller_LeftShoulder");
            Controller_RightShoulder = contentManager.Load<Texture2D>("Controller_RightShoulder");

            SelectedBackground = contentManager.Load<Texture2D>("SelectedBackground");

            // Size 12 leaves two slots after the ten digits for the E and minus glyphs loaded
            // below.
            ScoreboardNumbers = new Texture2D[12];
            for (int i = 0; i < 10; i++)
            {
                // Assets Scoreboard0 to Scoreboard9 go to the matching index, so a digit value can
                // be used directly as the index.
                ScoreboardNumbers[i] = contentManager.Load<Texture2D>("Scoreboard" + i);
            }
            ScoreboardNumbers[10] = contentManager.Load<Texture2D>("ScoreboardE");
            ScoreboardNumbers[11] = contentManager.Load<Texture2D>("ScoreboardMinus");

            // The first dimension has 5 columns and the second 4 rows, so GetUpperBound(0) is 4
            // and GetUpperBound(1) is 3.
            Backgrounds = new SBackground[5, 4];
            int backgroundNumber = 1;
            // Rows form the outer loop, so numbering runs across each row: Background1 to
            // Background5 fill y = 0, Background6 lands at [0, 1], and Background20 at [4, 3].
            for (int y = 0; y <= Backgrounds.GetUpperBound(1); y++)
            {
                for (int x = 0; x <= Backgrounds.GetUpperBound(0); x++)
                {
                    // The stored file name is reused to build the thumbnail name, so Background7
                    // at [1, 1] gets ThumbnailBackground7.
                    Backgrounds[x, y].FileName = "Background" + backgroundNumber;
                    Backgrounds[x, y].Texture = contentManager.Load<Texture2D>(Backgrounds[x, y].FileName);
                    Backgrounds[x, y].ThumbnailTexture = contentManager.Load<Texture2D>("Thumbnail" + Backgrounds[x, y].FileName);
                    backgroundNumber++;
                }
            }
        }
    }
}
