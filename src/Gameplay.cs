/*
 * Runs a Minesweeper-style board game as one static state machine, with every field shared by the
 * update and draw paths. StartNewGame sizes and lays out the board and queues a fly-in animation,
 * but no mines exist until the first select press. Update dispatches each frame on GameplayState
 * through dealing, playing, game-over/completed and the reverse un-dealing animation. Draw renders
 * the matching picture. Uncovering a square with no adjacent mines queues its neighbours, and
 * those are uncovered in timed batches, so empty areas open ring by ring.
 * DealingSquaresCurrentFrame also sets how many squares Draw shows, so both animations and normal
 * play depend on its value.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VeldeTia
{
    static class Gameplay
 {
  /// <summary>
  /// Stays true from StartNewGame until the first select press, which places the mines around the
  /// cursor.
  /// </summary>
  public static bool FirstTimeSelect;
  /// <summary>
  /// Cursor position in board cells, not pixels; UpdatePlaying wraps it at each edge.
  /// </summary>
  public static Point CursorSquarePoint;
  public static int BoardWidth;
  public static int BoardHeight;
  public static int BoardMines;
  public static int BoardX;
  public static int BoardY;
  /// <summary>
  /// Side of one square in pixels, set by SetBoardDrawingParameters; every board-to-pixel
  /// conversion depends on it.
  /// </summary>
  public static int SquareSize;
  /// <summary>
  /// Indexed [x, y], column first.
  /// </summary>
  public static CSquare[,] BoardSquares;
  /// <summary>
  /// Frame counter for the dealing animations. Draw also uses it to limit how many squares it
  /// paints. It stays at DealingPartTwoFrames during play so the whole board shows, and it counts
  /// down during un-dealing so squares disappear from the last one back.
  /// </summary>
  public static int DealingSquaresCurrentFrame;
  /// <summary>
  /// Null until the first select press, so the clock shows 0 before play starts; after that it
  /// counts Playing frames.
  /// </summary>
  public static int? TimeFrames;
  /// <summary>
  /// One fly-in path per square, added in x-major order; it is cleared once the first dealing phase
  /// ends.
  /// </summary>
  public static List<SOriginDestinationVector> DealingSquaresVectors;
  /// <summary>
  /// True while squares fly in; false while their covers appear one by one.
  /// </summary>
  public static bool DealingSquaresPartOne;
  /// <summary>
  /// Squares waiting for the next flood batch; CheckAndEnqueueUncoverSquare keeps it free of
  /// duplicates.
  /// </summary>
  public static List<Point> SquarePointsToUncoverQueue;
  /// <summary>
  /// Counts each square uncovered by a player action (not by the flood), for the trial limit.
  /// </summary>
  public static int TrialMovements;
  private static EGameplayState PGameplayState;
  /// <summary>
  /// Reset on every uncover and decremented by Update while the queue is non-empty; the queued
  /// squares are uncovered when it reaches zero.
  /// </summary>
  private static int UncoverWaitCounter;

  private static Random RandomGenerator = new Random();
  /// <summary>
  /// Draw checks it during un-dealing to tell whether the game just ended in a loss.
  /// </summary>
  public static EGameplayState PreviousGameplayState = EGameplayState.NoGame;
  public static Color BoardSquareAndScoreboardBackgroundTransparency = new Color(Color.White, 0.8f);


  /// <summary>
  /// Every assignment copies the old value into PreviousGameplayState, including an assignment of
  /// the same value.
  /// </summary>
  public static EGameplayState GameplayState
  {
   get
   {
    return PGameplayState;
   }
   set
   {
    PreviousGameplayState = PGameplayState;
    PGameplayState = value;
   }
  }

  public static void Initialize()
  {
   GameplayState = EGameplayState.NoGame;
  }

  /// <summary>
  /// Picks the square size from the height limit when the board also fits the width at that size;
  /// otherwise it uses the width limit. With a 600 by 400 pixel limit and a 30 by 16 board, the
  /// height gives 400/16 = 25, but 30*25 = 750 is too wide, so the size becomes 600/30 = 20.
  /// BoardWidth and BoardHeight must be non-zero first.
  /// </summary>
  public static void SetBoardDrawingParameters()
  {
   int SquareSizeFixedWidth = Constants.MaxBoardPixelsWidth / BoardWidth;
   int SquareSizeFixedHeight = Constants.MaxBoardPixelsHeight / BoardHeight;
   if (BoardHeight * SquareSizeFixedHeight <= Constants.MaxBoardPixelsHeight && BoardWidth * SquareSizeFixedHeight <= Constants.MaxBoardPixelsWidth)
   {
    SquareSize = SquareSizeFixedHeight;
   }
   else
   {
    SquareSize = SquareSizeFixedWidth;
   }
   // Centres the board horizontally, and centres the board plus the scoreboard strip below it
   // vertically.
   BoardX = (Constants.ScreenWidth - SquareSize * BoardWidth) / 2;
   BoardY = (Constants.ScreenHeight - (SquareSize * BoardHeight + Constants.ScoreBoardHeight)) / 2;
  }

  /// <summary>
  /// Builds a fresh square for every cell, so nothing carries over from the previous game.
  /// </summary>
  public static void ResetBoardSquares()
  {
   BoardSquares = new CSquare[BoardWidth, BoardHeight];
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     BoardSquares[x, y] = new CSquare();
    }
   }
  }

  /// <summary>
  /// Out-of-range coordinates count as no mine, so neighbour counting at the edges needs no special
  /// case; the &amp;&amp; keeps the array from being indexed out of range.
  /// </summary>
  public static bool SquareHasMine(int x, int y)
  {
   if (IsValidCoordinate(x, y) && BoardSquares[x, y].HasMine)
   {
    return true;
   }
   else
   {
    return false;
   }
  }

  /// <summary>
  /// Places mines by drawing random cells and keeping only new cells outside the 3x3 block around
  /// the cursor, until BoardMines are placed. The selected square and its neighbours are therefore
  /// mine-free, so the first uncover always floods. BoardMines must not exceed the cells outside
  /// that block, or the loop never ends.
  /// </summary>
  public static void CreateMinefield(Point cursorPoint)
  {
   int Mines = 0;
   do
   {
    Point randomPoint = new Point(RandomGenerator.Next(BoardWidth), RandomGenerator.Next(BoardHeight));
    // Near an edge the excluded block is clipped; a cursor at (0,0) excludes only 4 cells.
    if (randomPoint.X < cursorPoint.X - 1 || randomPoint.X > cursorPoint.X + 1 || randomPoint.Y < cursorPoint.Y - 1 || randomPoint.Y > cursorPoint.Y + 1)
    {
     if (!BoardSquares[randomPoint.X, randomPoint.Y].HasMine)
     {
      BoardSquares[randomPoint.X, randomPoint.Y].HasMine = true;
      Mines++;
     }
    }
   }
   while (Mines < BoardMines);
   // Stores the adjacent-mine count in every square, including mined ones, using the same eight
   // offsets as GetAdjacentPoints.
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     int NumberAux = 0;
     if (SquareHasMine(x - 1, y - 1))
     {
      NumberAux++;
     }
     if (SquareHasMine(x - 1, y))
     {
      NumberAux++;
     }
     if (SquareHasMine(x - 1, y + 1))
     {
      NumberAux++;
     }
     if (SquareHasMine(x + 1, y - 1))
     {
      NumberAux++;
     }
     if (SquareHasMine(x + 1, y))
     {
      NumberAux++;
     }
     if (SquareHasMine(x + 1, y + 1))
     {
      NumberAux++;
     }
     if (SquareHasMine(x, y - 1))
     {
      NumberAux++;
     }
     if (SquareHasMine(x, y + 1))
     {
      NumberAux++;
     }
     BoardSquares[x, y].Number = NumberAux;
    }
   }
  }

  /// <summary>
  /// Order matters here. The drawing parameters must come before CreateDealingSquares, whose
  /// destinations use BoardX, BoardY and SquareSize. The squares must be rebuilt before any input
  /// touches them. Mines are not placed here but on the first select press.
  /// </summary>
  public static void StartNewGame(int boardWidth, int boardHeight, int boardMines)
  {
   BoardWidth = boardWidth;
   BoardHeight = boardHeight;
   BoardMines = boardMines;
   TimeFrames = null;
   TrialMovements = 0;
   SetBoardDrawingParameters();
   ResetBoardSquares();
   SquarePointsToUncoverQueue = new List<Point>();
   // Starts the cursor at the centre cell; a 9 by 9 board gives (4,4).
   CursorSquarePoint = new Point(BoardWidth / 2, BoardHeight / 2);
   FirstTimeSelect = true;
   CreateDealingSquares();
   GameplayState = EGameplayState.DealingSquares;
   Globals.GameInstance.ResetElapsedTime();
  }

  /// <summary>
  /// Gives each square an off-screen start point. With equal chance it enters from the top or
  /// bottom edge (top for the upper rows) or from the left or right edge (left for the left
  /// columns), with up to 100 pixels of random extra distance.
  /// </summary>
  public static void CreateDealingSquares()
  {
   DealingSquaresVectors = new List<SOriginDestinationVector>();
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     // The struct's fields must be assigned before its members can be changed. The (-100,-100)
     // start satisfies that and is then overwritten on both axes in either branch.
     SOriginDestinationVector newOriginDestinationVector;
     newOriginDestinationVector.Origin = new Vector2(-100, -100);
     newOriginDestinationVector.Destination = GetSquareVector(x, y);
     if (RandomGenerator.Next(2) == 0)
     {
      // Random.Next's upper bound is exclusive, so X ranges from one square plus 100 pixels left
      // of the screen up to 99 pixels past its right edge.
      newOriginDestinationVector.Origin.X = RandomGenerator.Next(-SquareSize - 100, Constants.ScreenWidth + 100);
      if (y < BoardHeight / 2)
      {
       newOriginDestinationVector.Origin.Y = -SquareSize - RandomGenerator.Next(100);
      }
      else
      {
       newOriginDestinationVector.Origin.Y = Constants.ScreenHeight + RandomGenerator.Next(100);
      }
     }
     else
     {
      newOriginDestinationVector.Origin.Y = RandomGenerator.Next(-SquareSize - 100, Constants.ScreenHeight + 100);
      if (x < BoardWidth / 2)
      {
       newOriginDestinationVector.Origin.X = -SquareSize - RandomGenerator.Next(100);
      }
      else
      {
       newOriginDestinationVector.Origin.X = Constants.ScreenWidth + RandomGenerator.Next(100);
      }
     }
     DealingSquaresVectors.Add(newOriginDestinationVector);
    }
   }
   DealingSquaresCurrentFrame = 0;
   DealingSquaresPartOne = true;
  }

  /// <summary>
  /// Draws each character centred in a fixed-width cell. With a cell 20 wide and a glyph measuring
  /// 12, the glyph is drawn 4 pixels into its cell. Convert.ToInt32 rounds halves to even.
  /// </summary>
  public static void DrawStringMonospaced(SpriteBatch mySpriteBatch, SpriteFont font, string text, Vector2 position, int characterWidth, Color color)
  {
   for (int i = 0; i <= text.Length - 1; i++)
   {
    float letterMeasure = font.MeasureString(text[i].ToString()).X;
    Vector2 newPosition = new Vector2(position.X + i * characterWidth + Convert.ToInt32((characterWidth - letterMeasure) / 2), position.Y);
    mySpriteBatch.DrawString(font, text[i].ToString(), newPosition, color);
   }
  }

  /// <summary>
  /// Left pixel edge of column x; with BoardX 100 and SquareSize 20, column 3 starts at 160.
  /// </summary>
  public static int GetSquareX(int x)
  {
   return BoardX + x * SquareSize;
  }

  public static int GetSquareY(int y)
  {
   return BoardY + y * SquareSize;
  }

  public static Vector2 GetSquareVector(int x, int y)
  {
   return new Vector2(GetSquareX(x), GetSquareY(y));
  }

  public static Point GetSquarePixels(int x, int y)
  {
   return new Point(GetSquareX(x), GetSquareY(y));
  }

  public static Point GetSquarePixels(Point square)
  {
   return new Point(GetSquareX(square.X), GetSquareY(square.Y));
  }

  /// <summary>
  /// Chooses a base colour for each count from 1 to 8 and then darkens every channel of at least 50
  /// by 50. For 2, (0,128,0) becomes (0,78,0). Any other number, such as 0, stays black.
  /// </summary>
  public static Color GetNumberColor(int number)
  {
   Color color = Color.Black;
   switch (number)
   {
    case 1:
     color = new Color(0, 0, 255);
     break;
    case 2:
     color = new Color(0, 128, 0);
     break;
    case 3:
     color = new Color(255, 0, 0);
     break;
    case 4:
     color = new Color(0, 0, 128);
     break;
    case 5:
     color = new Color(128, 0, 0);
     break;
    case 6:
     color = new Color(0, 128, 128);
     break;
    case 7:
     color = new Color(0, 0, 0);
     break;
    case 8:
     color = new Color(128, 128, 128);
     break;
   }
   if (color.R >= 50) { color.R = (byte)(color.R - 50); }
   if (color.G >= 50) { color.G = (byte)(color.G - 50); }
   if (color.B >= 50) { color.B = (byte)(color.B - 50); }
   return color;
  }

  public static int GetSeconds()
  {
   if (TimeFrames == null)
   {
    return 0;
   }
   else
   {
    // The cast applies to TimeFrames before the integer division, which truncates: 125 frames at
    // 60 frames per second gives 2 seconds.
    return (int)TimeFrames / Globals.GameInstance.FramesPerSecond;
   }
  }

  /// <summary>
  /// The scoreboard shows BoardMines minus this count, which goes negative when there are more
  /// flags than mines.
  /// </summary>
  public static int GetFlagsCount()
  {
   int count = 0;
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     if (BoardSquares[x, y].Mark == ESquareMark.Flag)
     {
      count++;
     }
    }
   }
   return count;
  }

  /// <summary>
  /// Returns true once at most TrialLimit_SquaresToUncover covered safe squares remain. It returns
  /// false as soon as the count passes that limit, so it does not scan the rest of the board.
  /// </summary>
  public static bool SquaresToUncoverTrialLimitReached()
  {
   int count = 0;
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     if (BoardSquares[x, y].HasCover && BoardSquares[x, y].HasMine == false)
     {
      count++;
      if (count > Constants.TrialLimit_SquaresToUncover)
      {
       return false;
      }
     }
    }
   }
   return true;
  }

  /// <summary>
  /// Difficulty 1 and custom boards (null) share the default movement limit. The limit is reached
  /// when the movement count hits it or when few safe squares remain.
  /// </summary>
  public static bool TrialLimitReached()
  {
   int limit;
   switch(GetDifficulty())
   {
    case 0:
     limit = Constants.TrialLimit_MovementsForDifficulty0;
     break;
    case 2:
     limit = Constants.TrialLimit_MovementsForDifficulty2;
     break;
    default:
     limit = Constants.TrialLimit_MovementsForDifficulty1AndCustom;
     break;
   }
   if (TrialMovements >= limit)
   {
    return true;
   }
   if (SquaresToUncoverTrialLimitReached())
   {
    return true;
   }
   return false;
  }

  /// <summary>
  /// Draws a number right-aligned in four digit slots. The clamp to -999..9999 keeps the text
  /// within four characters. Texture indexes 0 to 9 are digits, 10 fills empty leading slots and 11
  /// is the minus sign. For -5 the slots hold 10, 10, 11, 5. Every slot is spaced by the width of
  /// digit texture 0.
  /// </summary>
  public static void DrawScoreboardNumber(SpriteBatch mySpriteBatch, int x, int y, int number)
  {
   if (number < -999) { number = -999; }
   if (number > 9999) { number = 9999; }
   string numberString = number.ToString();
   int digitWidth = Textures.ScoreboardNumbers[0].Width;
   for (int i = 3, j = numberString.Length - 1; i >= 0; i--, j--)
   {
    int numberToShow;
    if (j >= 0)
    {
     if (j == 0 && numberString[j] == '-')
     {
      numberToShow = 11;
     }
     else
     {
      numberToShow = Int32.Parse(numberString[j].ToString());
     }
    }
    else
    {
     numberToShow = 10;
    }
    mySpriteBatch.Draw(Textures.ScoreboardNumbers[numberToShow], new Vector2(x + digitWidth * i, y), Color.White);
   }
  }

  /// <summary>
  /// Places two scoreboards under the board, one at its left edge (seconds) and one at its right
  /// edge (mines minus flags). Each is kept on its own side of x = 640. After a loss or a win the
  /// centred result banner is drawn between them, and both are pushed outward so they don't overlap
  /// it.
  /// </summary>
  public static void DrawScoreboard(SpriteBatch mySpriteBatch)
  {
   int ScoreboardX = BoardX - 6;
   int BoardRightX = BoardX + SquareSize * BoardWidth;
   int SecondScoreboardX = BoardRightX - Textures.ScoreboardBackground.Width + 6;
   int ScoreboardsY = BoardY + BoardHeight * SquareSize + 4;
   if (ScoreboardX + Textures.ScoreboardBackground.Width > 640)
   {
    ScoreboardX = 640 - Textures.ScoreboardBackground.Width;
   }
   if (SecondScoreboardX < 640)
   {
    SecondScoreboardX = 640;
   }
   if (GameplayState == EGameplayState.GameOver || GameplayState == EGameplayState.Completed)
   {
    Texture2D texture = (GameplayState == EGameplayState.GameOver) ? Textures.GameOver : Textures.Congratulations;
    int textureX = (Constants.ScreenWidth - texture.Width) / 2;
    int textureY = ScoreboardsY + 4;
    mySpriteBatch.Draw(texture, new Vector2(textureX, textureY), Color.White);
    if (ScoreboardX + Textures.ScoreboardBackground.Width > textureX) { ScoreboardX = textureX - Textures.ScoreboardBackground.Width;  }
    if (SecondScoreboardX < textureX + texture.Width) { SecondScoreboardX = textureX + texture.Width; }
   }
   mySpriteBatch.Draw(Textures.ScoreboardBackground, new Vector2(ScoreboardX, ScoreboardsY), BoardSquareAndScoreboardBackgroundTransparency);
   mySpriteBatch.Draw(Textures.ScoreboardBackground, new Vector2(SecondScoreboardX, ScoreboardsY), BoardSquareAndScoreboardBackgroundTransparency);
   // Icon and digit offsets are fixed pixel positions inside the background texture; the digits
   // start right after each icon.
   int xClock = ScoreboardX + 33 - 10;
   int xMines = SecondScoreboardX + 33 - 10;
   int yIcons = ScoreboardsY + 14 - 10;
   mySpriteBatch.Draw(Textures.Clock, new Vector2(xClock, yIcons), Color.White);
   mySpriteBatch.Draw(Textures.Mine, new Vector2(xMines, yIcons), Color.White);
   DrawScoreboardNumber(mySpriteBatch, xClock + Textures.Clock.Width, yIcons + 10, GetSeconds());
   DrawScoreboardNumber(mySpriteBatch, xMines + Textures.Mine.Width, yIcons + 10, BoardMines - GetFlagsCount());
  }

  /// <summary>
  /// In the first phase, each square moves along a Hermite curve from its origin to its
  /// destination, with both tangents set to the destination vector; frame 0 is the origin and
  /// DealingPartOneFrames the destination. In the second phase all squares are in place and covers
  /// appear in row order. The cover count is frame * squares / DealingPartTwoFrames, rounded down,
  /// so a 9 by 9 board shows 40 covers halfway through.
  /// </summary>
  public static void DrawDealingSquares(SpriteBatch mySpriteBatch)
  {
   if (DealingSquaresPartOne)
   {
    foreach (SOriginDestinationVector vector in DealingSquaresVectors)
    {
     Vector2 currentPosition = Vector2.Hermite(vector.Origin, vector.Destination, vector.Destination, vector.Destination, (float)DealingSquaresCurrentFrame / Constants.DealingPartOneFrames);
     mySpriteBatch.Draw(Textures.BoardSquare, new Rectangle((int)currentPosition.X, (int)currentPosition.Y, SquareSize, SquareSize), BoardSquareAndScoreboardBackgroundTransparency);
    }
   }
   else
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     for (int x = 0; x < BoardWidth; x++)
     {
      mySpriteBatch.Draw(Textures.BoardSquare, new Rectangle(GetSquareX(x), GetSquareY(y), SquareSize, SquareSize), BoardSquareAndScoreboardBackgroundTransparency);
     }
    }
    int squaresLimit = (DealingSquaresCurrentFrame * (BoardWidth * BoardHeight)) / Constants.DealingPartTwoFrames;
    int squaresCount = 0;
    for (int y = 0; y < BoardHeight; y++)
    {
     for (int x = 0; x < BoardWidth; x++)
     {
      if (squaresCount >= squaresLimit)
      {
       return;
      }
      mySpriteBatch.Draw(Textures.BoardSquareCover, new Rectangle(GetSquareX(x), GetSquareY(y), SquareSize, SquareSize), Color.White);
      squaresCount++;
     }
    }
   }
  }

  /// <summary>
  /// Paints three passes up to squaresLimit: square backgrounds, then mines, then covers, marks,
  /// numbers and the cursor. Mines are drawn under the covers, which hide them until a loss skips
  /// the covers of unflagged mines. squaresLimit equals the whole board during play and shrinks
  /// while un-dealing.
  /// </summary>
  public static void Draw(SpriteBatch mySpriteBatch, bool takingScreenshot)
  {
   if (GameplayState == EGameplayState.NoGame)
   {
    return;
   }

   if (GameplayState == EGameplayState.DealingSquares)
   {
    DrawDealingSquares(mySpriteBatch);
    return;
   }

   // The scoreboard is hidden while the board is being taken away.
   if (GameplayState != EGameplayState.DesDealingSquares)
   {
    DrawScoreboard(mySpriteBatch);
   }

   int squaresLimit = (DealingSquaresCurrentFrame * (BoardWidth * BoardHeight)) / Constants.DealingPartTwoFrames;
   int squaresCount = 0;

   for (int y = 0; y < BoardHeight; y++)
   {
    for (int x = 0; x < BoardWidth; x++)
    {
     squaresCount++;
     // break only leaves the row, but every later row also breaks at once because the count is
     // already past the limit, so drawing stops in row order.
     if (squaresCount > squaresLimit)
     {
      break;
     }

     mySpriteBatch.Draw(Textures.BoardSquare, new Rectangle(GetSquareX(x), GetSquareY(y), SquareSize, SquareSize), BoardSquareAndScoreboardBackgroundTransparency);
    }
   }

   squaresCount = 0;
   for (int y = 0; y < BoardHeight; y++)
   {
    for (int x = 0; x < BoardWidth; x++)
    {
     squaresCount++;
     if (squaresCount > squaresLimit)
     {
      break;
     }

     if (BoardSquares[x, y].HasMine)
     {
      mySpriteBatch.Draw(Textures.Mine, new Rectangle(GetSquareX(x), GetSquareY(y), SquareSize, SquareSize), Color.White);
     }
    }
   }

   squaresCount = 0;
   CSquare square;
   Rectangle rectangle;
   // Also true while un-dealing after a loss, so the revealed mines stay visible as the board
   // disappears.
   bool puzzleOver = GameplayState == EGameplayState.GameOver || (GameplayState == EGameplayState.DesDealingSquares && PreviousGameplayState == EGameplayState.GameOver);

   for (int y = 0; y < BoardHeight; y++)
   {
    for (int x = 0; x < BoardWidth; x++)
    {
     squaresCount++;
     if (squaresCount > squaresLimit)
     {
      break;
     }

     square = BoardSquares[x, y];
     rectangle = new Rectangle(GetSquareX(x), GetSquareY(y), SquareSize, SquareSize);

     if (square.HasCover)
     {
      // After a loss, unflagged mines get no cover, which reveals the mine drawn underneath.
      if (!(puzzleOver && square.HasMine && square.Mark != ESquareMark.Flag))
      {
       // A flag on a safe square after a loss is shown as a mine with the wrong-flag overlay.
       if (puzzleOver && !square.HasMine && square.Mark == ESquareMark.Flag)
       {
        mySpriteBatch.Draw(Textures.Mine, rectangle, Color.White);
        mySpriteBatch.Draw(Textures.WrongFlag, rectangle, Color.White);
       }
       else
       {
        mySpriteBatch.Draw(Textures.BoardSquareCover, rectangle, Color.White);
        if (square.Mark == ESquareMark.Flag)
        {
         mySpriteBatch.Draw(Textures.Flag, rectangle, Color.White);
        }
        else if (square.Mark == ESquareMark.Question)
        {
         mySpriteBatch.Draw(Textures.Question, rectangle, Color.White);
        }
       }
      }
     }

     if (square.Number > 0 && square.HasCover == false && square.Mark != ESquareMark.Flag)
     {
      // BoardNumbers is a strip of square glyphs, each as wide as the texture is tall; count n is
      // cut from x = Height*(n-1), so with Height 32 a 3 starts at 64.
      mySpriteBatch.Draw(Textures.BoardNumbers, rectangle, new Rectangle(Textures.BoardNumbers.Height * (square.Number - 1), 0, Textures.BoardNumbers.Height, Textures.BoardNumbers.Height), GetNumberColor(square.Number));
     }

     if (x == CursorSquarePoint.X && y == CursorSquarePoint.Y)
     {
      if (GameplayState == EGameplayState.Playing || puzzleOver)
      {
       // The cursor is hidden while a menu is open or a flood is still running.
       if (MenuManager.CurrentMenu == null && SquarePointsToUncoverQueue.Count == 0)
       {
        mySpriteBatch.Draw(square.HasCover ? Textures.CursorSquareCover : Textures.CursorSquare, rectangle, new Color(Color.Red, 0.5f));
       }
      }
     }
    }
   }
  }

  public static bool IsValidCoordinateX(int x)
  {
   if (x >= 0 && x < BoardWidth)
   {
    return true;
   }
   else
   {
    return false;
   }
  }

  public static bool IsValidCoordinateY(int y)
  {
   if (y >= 0 && y < BoardHeight)
   {
    return true;
   }
   else
   {
    return false;
   }
  }

  public static bool IsValidCoordinate(int x, int y)
  {
   if (IsValidCoordinateX(x) && IsValidCoordinateY(y))
   {
    return true;
   }
   else
   {
    return false;
   }
  }

  /// <summary>
  /// Returns the in-board neighbours in the same order CreateMinefield counts them: 8 in the
  /// interior, 5 on an edge, 3 in a corner.
  /// </summary>
  public static List<Point> GetAdjacentPoints(int x, int y)
  {
   List<Point> result = new List<Point>();
   if (IsValidCoordinate(x - 1, y - 1))
   {
    result.Add(new Point(x - 1, y - 1));
   }
   if (IsValidCoordinate(x - 1, y))
   {
    result.Add(new Point(x - 1, y));
   }
   if (IsValidCoordinate(x - 1, y + 1))
   {
    result.Add(new Point(x - 1, y + 1));
   }
   if (IsValidCoordinate(x + 1, y - 1))
   {
    result.Add(new Point(x + 1, y - 1));
   }
   if (IsValidCoordinate(x + 1, y))
   {
    result.Add(new Point(x + 1, y));
   }
   if (IsValidCoordinate(x + 1, y + 1))
   {
    result.Add(new Point(x + 1, y + 1));
   }
   if (IsValidCoordinate(x, y - 1))
   {
    result.Add(new Point(x, y - 1));
   }
   if (IsValidCoordinate(x, y + 1))
   {
    result.Add(new Point(x, y + 1));
   }
   return result;
  }

  public static void UpdateDealingSquares()
  {
   // A fresh select press skips the animation. Setting the frame to DealingPartTwoFrames makes
   // Draw show the whole board.
   if (Input.PressedState.SelectSquare && !Input.PreviousPressedState.SelectSquare)
   {
    DealingSquaresCurrentFrame = Constants.DealingPartTwoFrames;
    GameplayState = EGameplayState.Playing;
    return;
   }
   if (DealingSquaresPartOne)
   {
    // At the end of the first phase the paths are dropped and the frame restarts. The second phase
    // then runs in the same call, so its frame-0 sound plays at once.
    if (DealingSquaresCurrentFrame == Constants.DealingPartOneFrames)
    {
     DealingSquaresVectors.Clear();
     DealingSquaresCurrentFrame = 0;
     DealingSquaresPartOne = false;
    }
   }
   if (!DealingSquaresPartOne)
   {
    if (DealingSquaresCurrentFrame % 7 == 0)
    {
     Sounds.PlayUncoverSquare();
    }
    // The frame is left at DealingPartTwoFrames, the value Draw needs during play.
    if (DealingSquaresCurrentFrame == Constants.DealingPartTwoFrames)
    {
     GameplayState = EGameplayState.Playing;
     return;
    }
   }
   DealingSquaresCurrentFrame++;
  }

  /// <summary>
  /// Counts the frame down once per update, which shrinks Draw's square limit. At zero, or on a
  /// fresh select press, the game ends with no board and the main menu opens.
  /// </summary>
  public static void UpdateDesDealingSquares()
  {
   if (DealingSquaresCurrentFrame <= 0 || (Input.PressedState.SelectSquare && !Input.PreviousPressedState.SelectSquare))
   {
    GameplayState = EGameplayState.NoGame;
    Input.SetAllPreviousMenuPressed();
    Globals.MenuMain.Show(true);
    return;
   }
   DealingSquaresCurrentFrame--;
  }

  /// <summary>
  /// Queues only squares that are inside the board, covered, safe and not flagged; question marks
  /// don't block. The Contains check keeps a square reachable from several empty neighbours from
  /// being queued twice.
  /// </summary>
  public static void CheckAndEnqueueUncoverSquare(int squareX, int squareY)
  {
   if (IsValidCoordinate(squareX, squareY) && BoardSquares[squareX, squareY].HasCover && BoardSquares[squareX, squareY].HasMine == false && BoardSquares[squareX, squareY].Mark != ESquareMark.Flag)
   {
    Point squareAux = new Point(squareX, squareY);
    if (SquarePointsToUncoverQueue.Contains(squareAux) == false)
    {
     SquarePointsToUncoverQueue.Add(squareAux);
    }
   }
  }

  /// <summary>
  /// Does not check for a mine; callers rule mines out first. A square with no adjacent mines
  /// queues its neighbours. Restarting the wait counter delays the next flood batch by
  /// UncoverWaitFrames updates.
  /// </summary>
  public static void UncoverSquare(int squareX, int squareY)
  {
   BoardSquares[squareX, squareY].HasCover = false;
   if (BoardSquares[squareX, squareY].Number == 0)
   {
    foreach (Point AdjacentPoint in GetAdjacentPoints(squareX, squareY))
    {
     CheckAndEnqueueUncoverSquare(AdjacentPoint.X, AdjacentPoint.Y);
    }
   }
   UncoverWaitCounter = Constants.UncoverWaitFrames;
  }

  /// <summary>
  /// The game is won when no safe square is still covered. Before the first select no mines exist
  /// and every square is covered, so this returns false. On a win, every covered mine is flagged,
  /// which brings the mine counter to zero.
  /// </summary>
  public static bool CheckGameCompleted()
  {
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     if (!BoardSquares[x, y].HasMine && BoardSquares[x, y].HasCover)
     {
      return false;
     }
    }
   }
   for (int x = 0; x < BoardWidth; x++)
   {
    for (int y = 0; y < BoardHeight; y++)
    {
     if (BoardSquares[x, y].HasMine && BoardSquares[x, y].HasCover)
     {
      BoardSquares[x, y].Mark = ESquareMark.Flag;
     }
    }
   }
   GameplayState = EGameplayState.Completed;
   Sounds.PlayCongratulations();
   return true;
  }

  public static void UpdatePlaying()
  {
   // Each direction wraps to the opposite edge, so the cursor always stays on the board.
   if (Input.AcceleratedLeft)
   {
    CursorSquarePoint.X--;
    if (CursorSquarePoint.X < 0)
    {
     CursorSquarePoint.X = BoardWidth - 1;
    }
   }
   if (Input.AcceleratedRight)
   {
    CursorSquarePoint.X++;
    if (CursorSquarePoint.X > BoardWidth - 1)
    {
     CursorSquarePoint.X = 0;
    }
   }
   if (Input.AcceleratedUp)
   {
    CursorSquarePoint.Y--;
    if (CursorSquarePoint.Y < 0)
    {
     CursorSquarePoint.Y = BoardHeight - 1;
    }
   }
   if (Input.AcceleratedDown)
   {
    CursorSquarePoint.Y++;
    if (CursorSquarePoint.Y > BoardHeight - 1)
    {
     CursorSquarePoint.Y = 0;
    }
   }
   CSquare squareInCursorAux = BoardSquares[CursorSquarePoint.X, CursorSquarePoint.Y];
   if (Input.PressedState.SelectSquare && !Input.PreviousPressedState.SelectSquare)
   {
    // The clock starts (TimeFrames = 0) and the mines are placed around the cursor before the
    // selected square is examined.
    if (FirstTimeSelect)
    {
     FirstTimeSelect = false;
     TimeFrames = 0;
     CreateMinefield(CursorSquarePoint);
    }
    // Flagged squares refuse selection; question-marked squares can be uncovered.
    if (squareInCursorAux.HasCover && squareInCursorAux.Mark != ESquareMark.Flag)
    {
     if (squareInCursorAux.HasMine)
     {
      GameplayState = EGameplayState.GameOver;
      Sounds.PlayGameOver();
      return;
     }
     UncoverSquare(CursorSquarePoint.X, CursorSquarePoint.Y);
     TrialMovements++;
     Sounds.PlayUncoverSquare();
    }
    else
    {
     Sounds.PlayInvalidAction();
    }
   }
   else if (Input.PressedState.MarkSquare && !Input.PreviousPressedState.MarkSquare)
   {
    if (squareInCursorAux.HasCover)
    {
     // Cycles the mark None, Flag, Question, None; uncovered squares can't be marked.
     if (squareInCursorAux.Mark == ESquareMark.None)
     {
      squareInCursorAux.Mark = ESquareMark.Flag;
     }
     else if (squareInCursorAux.Mark == ESquareMark.Flag)
     {
      squareInCursorAux.Mark = ESquareMark.Question;
     }
     else//ESquareMark.Question
     {
      squareInCursorAux.Mark = ESquareMark.None;
     }
     Sounds.PlayChangeMark();
    }
    else
    {
     Sounds.PlayInvalidAction();
    }
   }
   else if (Input.PressedState.UncoverNumber && !Input.PreviousPressedState.UncoverNumber)
   {
    // Uncovers around a number when the covered flagged neighbours match it. Any covered unflagged
    // neighbour holding a mine ends the game; otherwise every covered unflagged neighbour is
    // uncovered and counts as a move.
    if (BoardSquares[CursorSquarePoint.X, CursorSquarePoint.Y].HasCover == false && BoardSquares[CursorSquarePoint.X, CursorSquarePoint.Y].Number != 0)
    {
     int countFlagAdjacentSquares = 0;
     foreach (Point adjacentPoint in GetAdjacentPoints(CursorSquarePoint.X, CursorSquarePoint.Y))
     {
      if (BoardSquares[adjacentPoint.X, adjacentPoint.Y].HasCover && BoardSquares[adjacentPoint.X, adjacentPoint.Y].Mark == ESquareMark.Flag)
      {
       countFlagAdjacentSquares++;
      }
     }
     if (countFlagAdjacentSquares == BoardSquares[CursorSquarePoint.X, CursorSquarePoint.Y].Number)
     {
      bool MineFound = false;
      foreach (Point adjacentPoint in GetAdjacentPoints(CursorSquarePoint.X, CursorSquarePoint.Y))
      {
       if (BoardSquares[adjacentPoint.X, adjacentPoint.Y].HasCover && BoardSquares[adjacentPoint.X, adjacentPoint.Y].Mark != ESquareMark.Flag && BoardSquares[adjacentPoint.X, adjacentPoint.Y].HasMine)
       {
        MineFound = true;
        GameplayState = EGameplayState.GameOver;
        Sounds.PlayGameOver();
       }
      }
      if (MineFound == false)
      {
       foreach (Point adjacentPoint in GetAdjacentPoints(CursorSquarePoint.X, CursorSquarePoint.Y))
       {
        if (BoardSquares[adjacentPoint.X, adjacentPoint.Y].HasCover && BoardSquares[adjacentPoint.X, adjacentPoint.Y].Mark != ESquareMark.Flag)
        {
         UncoverSquare(adjacentPoint.X, adjacentPoint.Y);
         TrialMovements++;
        }
       }
       Sounds.PlayUncoverSquare();
      }
     }
     else
     {
      Sounds.PlayInvalidAction();
     }
    }
    else
    {
     Sounds.PlayInvalidAction();
    }
   }
  }

  public static void UpdateGameOverAndCompleted()
  {
   // When the controller in use is disconnected, the player index is released so another
   // controller can continue.
   if (Input.LastUsedPlayerIndexIsConnected == false)
   {
    Input.UnLockPlayerIndex();
   }
   if (Input.PressedState.MenuAOrStart && !Input.PreviousPressedState.MenuAOrStart)
   {
    Input.SetAllPreviousMenuPressed();
    bool newBestTime;
    // Custom boards (null difficulty) never set a best time.
    if (GetDifficulty() == null)
    {
     newBestTime = false;
    }
    else
    {
     newBestTime = Globals.CheckBestTime(false, (int)GetDifficulty(), GetSeconds(), null);
    }
    // A best time only matters after a win; the name-entry input is shown and the state stays
    // unchanged, and any other case starts un-dealing.
    if (GameplayState == EGameplayState.Completed && newBestTime)
    {
     Globals.ShowBestTimeKeyboardInput();
    }
    else
    {
     GameplayState = EGameplayState.DesDealingSquares;
    }
    Sounds.MenuSelect.Play();
   }
  }

  /// <summary>
  /// A preset matches only if width, height and mine count all equal it; any other combination is a
  /// custom board and returns null.
  /// </summary>
  public static int? GetDifficulty()
  {
   if (BoardWidth == Constants.Difficulty0_Width && BoardHeight == Constants.Difficulty0_Height && BoardMines == Constants.Difficulty0_Mines)
   {
    return 0;
   }
   if (BoardWidth == Constants.Difficulty1_Width && BoardHeight == Constants.Difficulty1_Height && BoardMines == Constants.Difficulty1_Mines)
   {
    return 1;
   }
   if (BoardWidth == Constants.Difficulty2_Width && BoardHeight == Constants.Difficulty2_Height && BoardMines == Constants.Difficulty2_Mines)
   {
    return 2;
   }
   return null;
  }

  public static void Update()
  {
   // This runs before the open-menu return below, so only the trial-limit menu stops the count.
   if (TimeFrames != null && GameplayState == EGameplayState.Playing && !(MenuManager.CurrentMenu is CMenuDemoAdForMovementLimit))
   {
    TimeFrames = TimeFrames + 1;
   }

   if (MenuManager.CurrentMenu != null)
   {
    return;
   }

   // Game-over and completed states handle their own Start press in UpdateGameOverAndCompleted.
   if (GameplayState != EGameplayState.GameOver && GameplayState != EGameplayState.Completed)
   {
    if ((Input.PressedState.MenuStart && !Input.PreviousPressedState.MenuStart) || Input.LastUsedPlayerIndexIsConnected == false)
    {
     Input.SetAllPreviousMenuPressed();
     Globals.MenuMain.Show();
     Sounds.MenuSelect.Play();
     return;
    }
   }

   switch (GameplayState)
   {
    case EGameplayState.GameOver:
    case EGameplayState.Completed:
     UpdateGameOverAndCompleted();
     break;
    case EGameplayState.DealingSquares:
     UpdateDealingSquares();
     break;
    case EGameplayState.DesDealingSquares:
     UpdateDesDealingSquares();
     break;
    case EGameplayState.Playing:
     // Input is ignored until the flood queue drains.
     if (SquarePointsToUncoverQueue.Count > 0)
     {
      if (Globals.IsTrial && TrialLimitReached())
      {
       Input.SetAllPreviousMenuPressed();
       new CMenuDemoAdForMovementLimit().Show();
       return;
      }
      UncoverWaitCounter--;
      if (UncoverWaitCounter == 0)
      {
       // The queue is copied and cleared first because UncoverSquare adds the next ring to it;
       // changing a List while a foreach runs over it throws.
       List<Point> QueueAux = new List<Point>(SquarePointsToUncoverQueue);
       SquarePointsToUncoverQueue.Clear();
       foreach (Point square in QueueAux)
       {
        UncoverSquare(square.X, square.Y);
       }
      }
     }
     else
     {
      // Checking for a win before handling input means a completed board switches state before
      // another move is read.
      if (CheckGameCompleted() == false)
      {
       if (Globals.IsTrial && TrialLimitReached())
       {
        Input.SetAllPreviousMenuPressed();
        new CMenuDemoAdForMovementLimit().Show();
        return;
       }
       UpdatePlaying();
      }
     }
     break;
   }
  }
 }
}
