/*
 * Pairs a settler index with a target coordinate. Equality and hashing depend only on the
 * coordinate, so two jobs for the same coordinate are treated as equal even with different settler
 * indexes, e.g. a set keeps just one of them.
 */
using settlers_ai.s3.api;
using System;

namespace settlers_ai.aiBehavior.s3.settlers
{
    class PioJob
    {
        public int pioIndex;
        public Coord coordToPio;
        public PioJob(int pioIndex, Coord coordToPio)
        {
            this.coordToPio = coordToPio;
            this.pioIndex = pioIndex;
        }

        public override string ToString()
        {
            return "PioIndex: " + pioIndex + "   Coord: " + coordToPio;
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Any object that is not a PioJob compares unequal; PioJobs go to the typed overload
            // below.
            PioJob other = obj as PioJob;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <summary>
        /// The hash is the coordinate hash, matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return this.coordToPio.GetHashCode();
        }
        public bool Equals(PioJob other)
        {
            if (other == null)
            {
                return false;
            }

            return this.coordToPio.Equals(other.coordToPio);
        }
    }
}
