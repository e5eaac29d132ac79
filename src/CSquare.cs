/*
 * Holds one board cell's mine flag, mark, number and cover state; a cell starts covered, and
 * uncovering it clears any mark.
 */
namespace VeldeTia
{
    internal class CSquare
    {
        private bool PHasCover = true;
        public bool HasMine;
        public bool HasCover
        {
            get
            {
                return this.PHasCover;
            }
            set
            {
                this.PHasCover = value;
                if (!value)
                {
                    this.Mark = ESquareMark.None;
                }
            }
        }
        public ESquareMark Mark;
        public int Number;
    }
}
