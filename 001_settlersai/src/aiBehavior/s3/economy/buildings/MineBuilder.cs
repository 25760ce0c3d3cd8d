/*
 * Builder for mines that, when a full scan finds too few spots while mines are still wanted, marks
 * the mine's resource as the faction's priority resource. Only one resource can hold that
 * priority; when another already does, the builder falls back to background mode, like the other
 * builders.
 */
using settlers_ai.aiBehavior.s3.economy.builders;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.economy.buildings
{
    public class MineBuilder : Builder
    {
        private const string CLASS_NAME = "MineBuilder";

        public MineBuilder(Faction faction, int performanceFactor, CustomBuilding building)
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
                Build(computeTime * 2);
            }
            else
            {
                Build(computeTime);
            }

            DeterminePriorityResourceForBuilding();
        }

        private void DeterminePriorityResourceForBuilding()
        {
            // Acts only when the target is not yet reached and the last full scan found fewer than
            // two spots.
            if (TargetBuildCount > BuildCount && cantFindBuildingSpot)
            {
                if (faction.prioResource == ImportantResources.NOTHING)
                {
                    var importantResource = GetImportenResourcesByBuilding(Building.Type);
                    if (importantResource != ImportantResources.NOTHING)
                    {
                        faction.prioResource = importantResource;
                        ignorePlaceBuildingAllowed = false;
                        PlaceBuildingAllowed = false;
                        // Counting the unplaced mine as built lowers the gap to the target, so
                        // with a target of 1 this branch does not repeat.
                        BuildCount++;
                    }
                }
                else
                {
                    // Another resource already has priority, so placing is turned off but stays
                    // possible through ignorePlaceBuildingAllowed.
                    ignorePlaceBuildingAllowed = true;
                    PlaceBuildingAllowed = false;
                }
            }
        }

        /// <summary>
        /// Both sulfur mine variants map to SULFUR; any other type gives NOTHING, and then the
        /// caller changes nothing.
        /// </summary>
        private ImportantResources GetImportenResourcesByBuilding(BuildingType buildingType)
        {
            switch (buildingType)
            {
                case BuildingType.CoalMine: return ImportantResources.COAL;
                case BuildingType.GemMine: return ImportantResources.GEMS;
                case BuildingType.IronMine: return ImportantResources.IRON;
                case BuildingType.GoldMine: return ImportantResources.GOLD;
                case BuildingType.SulfurMineAsia: 
                case BuildingType.SulfurMineAmazon: return ImportantResources.SULFUR;
            }

            return ImportantResources.NOTHING;
        }
    }
}
