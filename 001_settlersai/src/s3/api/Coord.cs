using System;

namespace settlers_ai.s3.api
{
    /// <summary>
    /// api.Coords are used to reference the position of an entity in the map
    /// e.g. MapTile[x,y]
    /// </summary>
    public struct Coord : IComparable
    {
        /// <summary>
        /// x refers to the first value of a Coord, which determines its position from left to right
        /// </summary>
        public ushort x;
        /// <summary>
        /// y refers to the second value of a Coord, which determines its position from top to bottom
        /// </summary>
        public ushort y;

        /// <summary>
        /// Constructor returns a new Coord C# managed instance with the given x,y position
        /// </summary>
        /// <param name="x"> x value of the instance</param>
        /// <param name="y"> y value of the instance</param>
        public Coord(ushort x, ushort y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Printable String Object of the instance
        /// </summary>
        /// <returns> PrintableString</returns>
        public override string ToString()
        {
            return "Coord(" + x + "," + y + ")";
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj) || !GetType().Equals(obj.GetType())) return false;
            var v = (Coord)obj;
            return (x == v.x) && (y == v.y);
        }

        public override int GetHashCode()
        {
            // Shifting x by 10 keeps hashes distinct while y stays below 1024; equal coords always
            // hash equally.
            return (x << 10) ^ y;
        }

        internal int DistanceTo(Coord currentCoord)
        {
            // Distance is Euclidean and truncated toward zero, e.g. (0,0) to (3,4) gives 5, and
            // (0,0) to (1,1) gives 1.
            return (int)Math.Sqrt(Math.Pow(currentCoord.x - x, 2) + Math.Pow(currentCoord.y - y,2));
        }

        public int CompareTo(object obj)
        {
            // Throws if obj is not a Coord, since the unboxing cast is unchecked.
            var c = (Coord) obj;
            // Orders by x first, then y, which holds while y stays below 768; (1,0) versus (0,5)
            // gives 768-5=763.
            return (x*768+y)-(c.x*768+c.y);
        }
    }
}
