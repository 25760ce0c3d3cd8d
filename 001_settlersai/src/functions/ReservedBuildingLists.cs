/*
 * Gives each race a list of buildings to keep in reserve, as CustomBuilding entries of building
 * type and variant. GetReservedBuildingLists picks the builder for the race. Only the Asia list
 * has entries; the others come back empty. Each call builds a new LinkedList, so a caller may
 * change the list without affecting later calls.
 */
using System.Collections.Generic;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.s3.api;

namespace settlers_ai.functions
{
    internal static class ReservedBuildingLists
    {
        /// <summary>
        /// Tag passed as the class name in this class's log lines.
        /// </summary>
        private const string CLASS_NAME = "ReverveBuildingLists";
        
        public static LinkedList<CustomBuilding> GetReservedBuildingLists(Race race, Faction faction)
        {
            switch (race)
            {
                case Race.Asia:
                    return GetReservedBuildingListsAsia();
                case Race.Egypt:
                    return GetReservedBuildingListsEgypt();
                case Race.Amazon:
                    return GetReservedBuildingListsAmazon();
                case Race.Roman:
                    return GetReservedBuildingListsRoman();
                // Random and any other unlisted race are logged under the faction's player index
                // and then get the Roman list, which is empty.
                case Race.Random:
                default:
                    GameData.Instance.logger.Log(
                        faction.playerIndex,
                        CLASS_NAME,
                        "BuildingLists GetBasicConstructionList: race not implemented: " + race);
                    return GetReservedBuildingListsRoman();
            }
        }

        private static LinkedList<CustomBuilding> GetReservedBuildingListsAmazon()
        {
            var buildingQueue = new LinkedList<CustomBuilding>();
            return buildingQueue;
        }

        private static LinkedList<CustomBuilding> GetReservedBuildingListsAsia()
        {
            var buildingQueue = new LinkedList<CustomBuilding>();
            // The same fortress is added twice, so the list holds two equal entries, not one.
            buildingQueue.AddLast(new CustomBuilding(BuildingType.Fortress, BuildingVariant.Variant1));
            buildingQueue.AddLast(new CustomBuilding(BuildingType.Fortress, BuildingVariant.Variant1));
            return buildingQueue;
        }

        private static LinkedList<CustomBuilding> GetReservedBuildingListsEgypt()
        {
            var buildingQueue = new LinkedList<CustomBuilding>();
            return buildingQueue;
        }

        private static LinkedList<CustomBuilding> GetReservedBuildingListsRoman()
        {
            var buildingQueue = new LinkedList<CustomBuilding>();
            return buildingQueue;
        }
    }
}
