/*
 * Pairs a start position with an end position as two Vector2 values.
 */
using Microsoft.Xna.Framework;

namespace VeldeTia
{
    internal struct SOriginDestinationVector
    {
        public Vector2 Origin;
        public Vector2 Destination;
    }
}
