using Microsoft.Xna.Framework;

namespace VeldeTia
{
    //Game state
    internal enum EGameplayState
    {
        NoGame,
        Playing,
        GameOver,
        Completed,
        /// <summary>
        /// Dealing and withdrawing squares are their own states, separate from Playing.
        /// </summary>
        DealingSquares,
        DesDealingSquares
    }

    //Kind of mark players put on every tiles
    internal enum ESquareMark
    {
        None,
        Flag,
        Question
    }
}
