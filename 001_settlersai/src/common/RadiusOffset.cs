using System;

namespace settlers_ai.common
{
    /// <summary>
    /// An offset relative to some origin tile, paired with its distance.
    /// </summary>
    struct RadiusOffset
    {
        public readonly Int16 x;
        public readonly Int16 y;
        public readonly Int16 distance;

        /// <summary>
        /// Arguments are taken in the order x, y, distance.
        /// </summary>
        public RadiusOffset (Int16 v1, Int16 v2, Int16 v3) : this()
        {
            this.x = v1;
            this.y = v2;
            this.distance = v3;
        }
    }
}
