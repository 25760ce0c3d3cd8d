/*
 * Stores an immutable x, y offset with its distance as signed 16-bit values.
 */
using System;

namespace settlers_ai.common
{
    struct RadiusOffset
    {
        public readonly Int16 x;
        public readonly Int16 y;
        public readonly Int16 distance;

        /// <summary>
        /// Calling this() zero-initializes every field before assignment.
        /// </summary>
        public RadiusOffset (Int16 x, Int16 y, Int16 distance) : this()
        {
            this.x = x;
            this.y = y;
            this.distance = distance;
        }
    }
}
