/*
 * Static helpers for map geometry, terrain walkability, string and array slicing, and wall-clock
 * time. The distance overloads all funnel into the four-ushort versions. There the subtraction
 * happens in int, so a smaller second coordinate gives a negative delta instead of wrapping.
 * GetAllCoordsBetween and GetCoordinatesAround are lazy iterators that only build Coords as they
 * are enumerated. IsPointInPolygon tests a Coord against a script polygon's points, with a
 * bounding-box pre-check before the crossing test.
 */
using settlers_ai.s3.api;
using System;
using System.Collections.Generic;

namespace settlers_ai.functions
{
    public static class Utilities
    {
        /// <summary>
        /// Tag handed to the logger so the trace lines from GetAllCoordsBetween can be attributed
        /// to this class.
        /// </summary>
        private static readonly string className = "Utilities";

        #region Math Functions

        public static int GetDistance(Coord coordA, Coord coordB)
        {
            return GetDistance(coordA.x, coordA.y, coordB.x, coordB.y);
        }

        /// <summary>
        /// Smallest truncated Euclidean distance from target to any coord in the list. An empty
        /// list returns int.MaxValue, so a caller comparing against a range sees nothing near.
        /// </summary>
        public static int GetNearestCoordDistance(List<Coord> coords, Coord target)
        {
            int distance = int.MaxValue;
            foreach (Coord coord in coords)
            {

                var newDistance = GetDistance(coord, target);
                if (newDistance < distance)
                {
                    distance = newDistance;
                }
            }

            return distance;
        }

        public static int GetDistance(Coord coordA, ushort bX, ushort bY)
        {
            return GetDistance(coordA.x, coordA.y, bX, bY);
        }

        public static int GetDistance(ushort aX, ushort aY, ushort bX, ushort bY)
        {
            // Euclidean distance truncated toward zero by the int cast: (0,0) to (3,4) gives 5,
            // while (0,0) to (1,1) gives 1 because 1.414 is truncated.
            return (int)Math.Sqrt(Math.Pow(bX - aX, 2) + Math.Pow(bY - aY, 2));
        }

        public static int GetSquaredDistance(Coord coordA, Coord coordB)
        {
            return GetSquaredDistance(coordA.x, coordA.y, coordB.x, coordB.y);
        }

        /// <summary>
        /// Exact squared distance with no square root, so distances can be compared without
        /// rounding; (0,0) to (3,4) gives 25.
        /// </summary>
        public static int GetSquaredDistance(ushort aX, ushort aY, ushort bX, ushort bY)
        {
            var distX = bX - aX;
            var distY = bY - aY;
            return distX * distX + distY * distY;
        }

        /// <summary>
        /// Walks a straight line from nearsCoord to target in max+1 steps, where max is the larger
        /// axis delta, so both endpoints are included and the longer axis moves one tile per step.
        /// From (10,10) to (14,12): max 4, stepX 1, stepY 0.5, giving (10,10), (11,10), (12,11),
        /// (13,11), (14,12) after truncation.
        /// </summary>
        public static IEnumerable<Coord> GetAllCoordsBetween(Coord nearsCoord, Coord target)
        {
            var distX = target.x - nearsCoord.x;
            var distY = target.y - nearsCoord.y;
            var max = Math.Max(Math.Abs(distX), Math.Abs(distY));

            // When both deltas are zero the steps stay 0 instead of dividing by zero, and the loop
            // yields the single starting Coord.
            double stepX = max == 0 ? 0 : (double)distX / max;
            double stepY = max == 0 ? 0 : (double)distY / max;

            GameData.Instance.logger.Log(-1, className, "GetAllCoordsBetween:" + distX.ToString() + "/" + distY.ToString() + " Max:" + max.ToString() + "stepX: " + stepX.ToString() + " stepY:" + stepY.ToString());
            for (int i = 0; i <= max; i++)
            {
                var currentCoordX = (ushort)(nearsCoord.x + i * stepX);
                var currentCoordY = (ushort)(nearsCoord.y + i * stepY);

                yield return new Coord(currentCoordX, currentCoordY);
            }
        }


        /// <summary>
        /// The map's name from the game's fixed 256-byte buffer, up to the first NUL.
        /// </summary>
        public static unsafe string getMapName(GameDataApi* gameData)
        {
            int length = 0;
            // Counting stops at 256 even when no zero byte is present, so an unterminated buffer
            // is decoded whole as UTF-8.
            while (length < 256 && gameData->mapName[length] != 0)
            {
                length++;
            }
            return System.Text.Encoding.UTF8.GetString(gameData->mapName, length);
        }

        public static IEnumerable<Coord> GetCoordinatesAround(Coord center, int maxDistance)
        {

            // Forwards to the game API and keeps only the first two tuple items; nothing is
            // fetched until the result is enumerated.
            foreach ((ushort x, ushort y, _) in GameData.Instance.gameApi.GetCoordinatesAround(center, maxDistance))
            {
                yield return new Coord(x, y);
            }
        }

        public static bool IsPointInPolygon(Coord p, s3.mapScriptModel.Point[] polygon)
        {
            // A null polygon means no restriction, so every point counts as inside.
            if (polygon == null)
            {
                return true;
            }

            // Bounding-box pass: a point outside the polygon's min/max x or y is rejected before
            // the more costly crossing test.
            double minX = polygon[0].x;
            double maxX = polygon[0].x;
            double minY = polygon[0].y;
            double maxY = polygon[0].y;
            for (int i = 1; i < polygon.Length; i++)
            {
                s3.mapScriptModel.Point q = (polygon[i]);
                minX = Math.Min(q.x, minX);
                maxX = Math.Max(q.x, maxX);
                minY = Math.Min(q.y, minY);
                maxY = Math.Max(q.y, maxY);
            }

            if (p.x < minX || p.x > maxX || p.y < minY || p.y > maxY)
            {
                return false;
            }

            // ray casting point-in-polygon test
            bool inside = false;
            // Even-odd rule: j trails i by one vertex, starting at the last one to close the ring.
            // Each edge that straddles p.y and crosses to the right of p at that height flips
            // inside, so an odd number of crossings means inside.
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if ((polygon[i].y > p.y) != (polygon[j].y > p.y) &&
                     p.x < (polygon[j].x - polygon[i].x) * (p.y - polygon[i].y) / (polygon[j].y - polygon[i].y) + polygon[i].x)
                {
                    inside = !inside;
                }
            }

            return inside;
        }

        #endregion

        #region SystemFunctions

        [Obsolete("Can cause desync. Use with caution.")]
        public static long CurrentTimeMillis()
        {
            // Another method would be DateTime.Now, though UTC is preferred as it isn't locale specific.
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        #endregion

        #region Strings

        /// <summary>
        /// Chunks the string from left to right, with the last part holding the remainder:
        /// "abcdefg" with 3 gives "abc", "def", "g". An empty string yields nothing. Because this
        /// is an iterator, the argument checks only throw on first enumeration, not at the call.
        /// </summary>
        public static IEnumerable<string> SplitInParts(this string s, int partLength)
        {
            if (s == null)
                throw new ArgumentNullException("s");
            if (partLength <= 0)
                throw new ArgumentException("Part length has to be positive.", "partLength");

            for (int i = 0; i < s.Length; i += partLength)
                yield return s.Substring(i, Math.Min(partLength, s.Length - i));
        }

        #endregion

        #region Arrays

        /// <summary>
        /// Copies length elements starting at offset into a fresh array; Array.Copy throws if the
        /// range runs past the end of the source.
        /// </summary>
        public static T[] SubArray<T>(this T[] array, int offset, int length)
        {
            T[] result = new T[length];
            Array.Copy(array, offset, result, 0, length);
            return result;
        }

        #endregion


        /// <summary>
        /// The two ship types may only use terrain values 0 to 7. Every other settler type may use
        /// 16 to 79 and 96 to 99, and nothing else.
        /// </summary>
        public static bool settlerCanWalkOnTerrain(SettlerType type, byte terrain)
        {
            if (
                type == SettlerType.ShipFerry ||
                type == SettlerType.ShipMerchant
                )
            {
                return (terrain == 0 || terrain == 1 || terrain == 2 || terrain == 3 || terrain == 4 || terrain == 5 || terrain == 6 || terrain == 7);
            }
            else
            {
                if (
                    (terrain >= 16 && terrain < 80) ||
                    terrain == 96 ||
                    terrain == 97 ||
                    terrain == 98 ||
                    terrain == 99
                )
                {
                    return true;
                }

                return false;
            }
        }


        /// <summary>
        /// Unix epoch with UTC kind, so subtracting it from DateTime.UtcNow in CurrentTimeMillis
        /// compares like with like.
        /// </summary>
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    }
}
