/*
 * Builder for woodcutters that scans with four times the compute time while placing is allowed,
 * logs its scan progress each run, and moves a failing search into background mode only after two
 * woodcutters exist.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy.builders
{
    public class WoodCutterBuilder : Builder
    {
        public const string CLASS_NAME = "WoodCutterBuilder";

        public WoodCutterBuilder(Faction faction, double performanceFactor, CustomBuilding building)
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

        public override void Run(int computeTime)
        {
            if (PlaceBuildingAllowed)
            {
                // Example: computeTime 10 becomes 40 before performanceFactor is applied, against
                // 10 when placing is not allowed.
                Build(computeTime * 2 * 2);
            }
            else
            {
                Build(computeTime);
            }

            GameData.Instance.logger.Log(faction.playerIndex, className, " PlaceBuildingAllowed : " + PlaceBuildingAllowed + " currentCheckingIndex " + currentCheckingIndex + " ownedMapTileCoords: " + faction.ownedMapTileCoords.Count + " ignorePlaceBuildingAllowed: " + ignorePlaceBuildingAllowed + " BuildingSpots found: " + listPossibleBuildingSpots.Count);
            
            FindBuildingSpotInBackground();
        }

        private void FindBuildingSpotInBackground()
        {
            // BuildCount > 1 means the first two woodcutters keep the larger budget even when the
            // scan finds too few spots.
            if (PlaceBuildingAllowed && cantFindBuildingSpot && BuildCount > 1)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "FindBuildingSpotInBackground");
                ignorePlaceBuildingAllowed = true;
                PlaceBuildingAllowed = false;
            }
        }
    }
}
