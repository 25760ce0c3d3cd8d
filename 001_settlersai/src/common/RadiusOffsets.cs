using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.common
{
    /// <summary>
    /// Every tile offset within a hex distance of 10 (331 offsets), sorted by distance, the origin
    /// first. The distance is the one of MapView's six neighbours: max(|dx|, |dy|, |dx - dy|).
    /// </summary>
    static class RadiusOffsets
    {
        private const int MAX_DISTANCE = 10;

        public static readonly RadiusOffset[] offsets = CreateOffsets();

        private static RadiusOffset[] CreateOffsets()
        {
            List<RadiusOffset> result = new List<RadiusOffset>();
            for (int dx = -MAX_DISTANCE; dx <= MAX_DISTANCE; dx++)
            {
                for (int dy = -MAX_DISTANCE; dy <= MAX_DISTANCE; dy++)
                {
                    int distance = Math.Max(Math.Abs(dx), Math.Max(Math.Abs(dy), Math.Abs(dx - dy)));
                    if (distance <= MAX_DISTANCE)
                    {
                        result.Add(new RadiusOffset((short)dx, (short)dy, (short)distance));
                    }
                }
            }
            return result.OrderBy(o => o.distance).ToArray();
        }
    }
}
