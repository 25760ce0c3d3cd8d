/*
 * Pairs a building's type and position with an id and a working-area coordinate, which the
 * constructor leaves at their defaults for callers to assign later.
 */
using settlers_ai.functions;
using settlers_ai.s3;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.economy {
    public class WorkingArea {
        public BuildingType buildingType;
        public Coord coordBuilding;

        public int buildingId;

        public Coord coordWorkingArea;

        public WorkingArea(BuildingType buildingType, Coord coordBuilding) {
            this.coordBuilding = coordBuilding;
            this.buildingType = buildingType;
        }
    }
}
