/*
 * Builder for less important buildings: it runs the base scan with a doubled budget while placing
 * is allowed, then moves a failing search into background mode.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy.builders
{
    public class NotImportantBuildingBuilder : Builder
    {
        private const string CLASS_NAME = "NotImportantBuildingBuilder";

        public NotImportantBuildingBuilder(Faction faction, double performanceFactor, CustomBuilding building)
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

            FindBuildingSpotInBackground();
        }

        /// <summary>
        /// If placing is allowed but the last full scan found fewer than two spots, placing is
        /// switched off, which halves later budgets, while ignorePlaceBuildingAllowed still lets
        /// PlaceBuildingIfAllowed place once spots appear.
        /// </summary>
        private void FindBuildingSpotInBackground()
        {
            if (PlaceBuildingAllowed && cantFindBuildingSpot)
            {
                ignorePlaceBuildingAllowed = true;
                PlaceBuildingAllowed = false;
            }
        }
    }
}
