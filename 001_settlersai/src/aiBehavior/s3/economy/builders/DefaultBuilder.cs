/*
 * Base builder for one building type with no overrides; it starts with placing disallowed and both
 * counts at zero, so nothing is placed until a caller raises TargetBuildCount and allows placing.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy.builders
{
    public class DefaultBuilder : Builder
    {
        public const string CLASS_NAME = "DefaultBuilder";

        public DefaultBuilder(Faction faction, int performanceFactor, CustomBuilding building)
        {
            this.faction = faction;
            this.performanceFactor = performanceFactor;
            className = CLASS_NAME;
            reserveBuilding = false;
            Building = building;
            PlaceBuildingAllowed = false;
            BuildCount = 0;
            TargetBuildCount = 0;
        }
    }
}
