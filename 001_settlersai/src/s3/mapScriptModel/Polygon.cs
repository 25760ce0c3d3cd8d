using System.Collections.Generic;
using settlers_ai.s3.api;

namespace settlers_ai.s3.mapScriptModel
{
    public class Polygon
    {
        public static string TYPE_AREA = "AREA";
        public static string TYPE_PATH = "PATH";
        public static string TYPE_POINT = "POINT";

        public int id;
        public string name;
        public string type;

        public Point[] points;

        private Coord[] insideCoords;
        private int insideCoordsPlayer;

        /// <summary>
        ///  This  returns all points  inside this area where the player can place a new building.
        /// Resources are not included but can be... 
        /// note this it not intended to be used with paths or  points only real areas or undefined fields
        /// </summary>
        /// <returns></returns>
        public Coord[] capturableCoordinatesInside(int playerIndex)
        {
            // Only areas get a result; paths, points and any other type get null, so callers must
            // handle null.
            if (!TYPE_AREA.Equals(type)) return null;
            // The result is cached for the last player asked; a call for another player
            // recomputes it.
            if (insideCoords != null && insideCoordsPlayer == playerIndex)
            {
                return insideCoords;
            }

            var result = new List<Coord>();
            // Scans a fixed 768 by 768 grid, which is 589,824 tiles per uncached call.
            for (ushort x = 0; x < 768; x++)
            {
                for (ushort y = 0; y < 768; y++)
                {
                    var c = new Coord(x, y);
                    var tile = GameData.Instance.mapView.GetTile(c.x, c.y);
                    // Skips tiles that already hold an object or that the game does not report as
                    // capturable for this player.
                    if (tile.objectId != 0x00
                        || !GameData.Instance.gameApi.IsTileCapturable((uint)playerIndex, c.x, c.y)
                    )
                    {
                        continue;
                    }
                    // Same walkable terrain set as settlerCanWalkOnTerrain for land settlers: 16
                    // to 79, plus 96 to 99.
                    if (!(tile.terrain >= 16 && tile.terrain < 80)
                        && tile.terrain != 99
                        && tile.terrain != 98
                        && tile.terrain != 97
                        && tile.terrain != 96)
                    {
                        continue;
                    }


                    // The cheap tile checks run first so the polygon test only runs on candidate
                    // tiles.
                    if (functions.Utilities.IsPointInPolygon(c, points))
                    {
                        result.Add(c);
                    }
                }
            }

            insideCoords = result.ToArray();
            insideCoordsPlayer = playerIndex;
            return insideCoords;
        }
    }
}
