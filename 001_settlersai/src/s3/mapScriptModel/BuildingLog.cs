/*
 * Records one building event: the building type, its x and y map coordinates and the owning
 * player's index, all set once by the constructor.
 */
using settlers_ai.s3.api;

namespace settlers_ai.s3.mapScriptModel
{
    public class BuildingLog
    {

        public BuildingType building;
        public int x;
        public int y;
        public int playerIndex;

        public BuildingLog(BuildingType building, int x, int y, int playerIndex)
        {
            this.building = building;
            this.x = x;
            this.y = y;
            this.playerIndex = playerIndex;
        }
    }
}
