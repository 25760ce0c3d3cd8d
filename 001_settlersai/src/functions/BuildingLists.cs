using System.Collections.Generic;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.s3.api;

namespace settlers_ai.functions
{
    /// <summary>
    /// Per-race build orders. Every call builds a new list, because callers remove built entries
    /// from it (LoadAI) or append to it (BuildingPlanner). All entries are Variant1 at (0,0), the
    /// form LoadAI records built buildings in, so built ones match their planned entries. Towers
    /// are never listed: LandExtensionManager places them.
    /// </summary>
    internal static class BuildingLists
    {
        private const string CLASS_NAME = "BuildingLists";

        // Opening for every race: building materials first, then the first settlers.
        private static readonly BuildingType[] BasicConstruction =
        {
            BuildingType.WoodCutter, BuildingType.Forester, BuildingType.SawMill, BuildingType.StoneCutter,
            BuildingType.SmallHouse, BuildingType.WoodCutter, BuildingType.StoneCutter, BuildingType.Forester,
            BuildingType.SmallHouse,
        };

        // Main order: fish and bread, coal and iron for tools, meat, the race's mana drink and
        // its small temple, gold, weapons and soldiers, then storage, market, hospital and the big
        // temple (priests).
        private static readonly BuildingType[] ConstructionRoman =
        {
            BuildingType.Fishery, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.CoalMine, BuildingType.IronMine, BuildingType.IronSmelter, BuildingType.ToolSmith,
            BuildingType.MiddleHouse, BuildingType.Farm, BuildingType.PigFarm, BuildingType.Butcher,
            BuildingType.Winery, BuildingType.SmallTempleRomans,
            BuildingType.GoldMine, BuildingType.GoldSmelter, BuildingType.WeaponSmith, BuildingType.Barracks,
            BuildingType.Storage, BuildingType.Market, BuildingType.MilitaryHospital, BuildingType.BigTempleRomans,
        };

        // Beer from grain and water; the market trades fish and gems (MarketManager), so Egypt
        // also mines gems.
        private static readonly BuildingType[] ConstructionEgypt =
        {
            BuildingType.Fishery, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.CoalMine, BuildingType.IronMine, BuildingType.IronSmelter, BuildingType.ToolSmith,
            BuildingType.MiddleHouse, BuildingType.Farm, BuildingType.PigFarm, BuildingType.Butcher,
            BuildingType.Farm, BuildingType.Brewery, BuildingType.Sphinx,
            BuildingType.GoldMine, BuildingType.GoldSmelter, BuildingType.GemMine, BuildingType.WeaponSmith, BuildingType.Barracks,
            BuildingType.Storage, BuildingType.Market, BuildingType.MilitaryHospital, BuildingType.Pyramid,
        };

        // Rice wine from the rice farm.
        private static readonly BuildingType[] ConstructionAsia =
        {
            BuildingType.Fishery, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.CoalMine, BuildingType.IronMine, BuildingType.IronSmelter, BuildingType.ToolSmith,
            BuildingType.MiddleHouse, BuildingType.Farm, BuildingType.PigFarm, BuildingType.Butcher,
            BuildingType.RiceFarm, BuildingType.Distillery, BuildingType.SmallTempleAsia,
            BuildingType.GoldMine, BuildingType.GoldSmelter, BuildingType.WeaponSmith, BuildingType.Barracks,
            BuildingType.Storage, BuildingType.Market, BuildingType.MilitaryHospital, BuildingType.BigTempleAsian,
        };

        // Mead from honey.
        private static readonly BuildingType[] ConstructionAmazon =
        {
            BuildingType.Fishery, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.CoalMine, BuildingType.IronMine, BuildingType.IronSmelter, BuildingType.ToolSmith,
            BuildingType.MiddleHouse, BuildingType.Farm, BuildingType.PigFarm, BuildingType.Butcher,
            BuildingType.Apiary, BuildingType.MeadMaker, BuildingType.SmallTempleAmazon,
            BuildingType.GoldMine, BuildingType.GoldSmelter, BuildingType.WeaponSmith, BuildingType.Barracks,
            BuildingType.Storage, BuildingType.Market, BuildingType.MilitaryHospital, BuildingType.BigTempleAmazon,
        };

        // Refill, queued again whenever fewer than 3 buildings wait: settlers, wood and stone,
        // food, then coal and iron for more weapons.
        private static readonly BuildingType[] ConstructionRepeatRoman =
        {
            BuildingType.MiddleHouse, BuildingType.WoodCutter, BuildingType.Forester, BuildingType.StoneCutter,
            BuildingType.Farm, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.Fishery, BuildingType.CoalMine, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.IronSmelter, BuildingType.WeaponSmith,
        };

        // One more fishery: the Egyptian priest needs fish at the storehouse (PriestManager).
        private static readonly BuildingType[] ConstructionRepeatEgypt =
        {
            BuildingType.MiddleHouse, BuildingType.WoodCutter, BuildingType.Forester, BuildingType.StoneCutter,
            BuildingType.Farm, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.Fishery, BuildingType.Fishery, BuildingType.CoalMine, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.IronSmelter, BuildingType.WeaponSmith,
        };

        // One more stonecutter: the Asian priest needs stones at the storehouse (PriestManager).
        private static readonly BuildingType[] ConstructionRepeatAsia =
        {
            BuildingType.MiddleHouse, BuildingType.WoodCutter, BuildingType.Forester, BuildingType.StoneCutter, BuildingType.StoneCutter,
            BuildingType.Farm, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.Fishery, BuildingType.CoalMine, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.IronSmelter, BuildingType.WeaponSmith,
        };

        // More mines, in step with Amazon's pickaxe-heavy tool order (ToolLists).
        private static readonly BuildingType[] ConstructionRepeatAmazon =
        {
            BuildingType.MiddleHouse, BuildingType.WoodCutter, BuildingType.Forester, BuildingType.StoneCutter,
            BuildingType.Farm, BuildingType.Farm, BuildingType.Waterwork, BuildingType.WindMill, BuildingType.Bakery,
            BuildingType.Fishery, BuildingType.CoalMine, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.CoalMine, BuildingType.IronMine, BuildingType.GoldMine,
            BuildingType.IronSmelter, BuildingType.WeaponSmith,
        };

        // Types bound to a resource on the map, pre-scored and planned in this order (earlier
        // types take overlapping ground first). Each type appears once, since a later entry of
        // the same type would overwrite the scored spots (BuildingSpotAnalyzer).
        private static readonly BuildingType[] ImportantRoman =
        {
            BuildingType.StoneCutter, BuildingType.WoodCutter, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.GoldMine, BuildingType.Farm, BuildingType.Fishery, BuildingType.Waterwork, BuildingType.Winery,
        };

        private static readonly BuildingType[] ImportantEgypt =
        {
            BuildingType.StoneCutter, BuildingType.WoodCutter, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.GoldMine, BuildingType.GemMine, BuildingType.Farm, BuildingType.Fishery, BuildingType.Waterwork,
        };

        private static readonly BuildingType[] ImportantAsia =
        {
            BuildingType.StoneCutter, BuildingType.WoodCutter, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.GoldMine, BuildingType.Farm, BuildingType.Fishery, BuildingType.Waterwork, BuildingType.RiceFarm,
        };

        private static readonly BuildingType[] ImportantAmazon =
        {
            BuildingType.StoneCutter, BuildingType.WoodCutter, BuildingType.CoalMine, BuildingType.IronMine,
            BuildingType.GoldMine, BuildingType.Farm, BuildingType.Fishery, BuildingType.Waterwork, BuildingType.Apiary,
        };

        /// <summary>
        /// Opening order. The same for every race, since it holds only buildings all races share.
        /// An unhandled race (Random) is logged against the faction's player and gets the Roman
        /// list.
        /// </summary>
        public static LinkedList<CustomBuilding> GetBasicConstructionList(Race race, Faction faction)
        {
            switch (race)
            {
                case Race.Asia:
                case Race.Egypt:
                case Race.Amazon:
                case Race.Roman:
                    return ToList(BasicConstruction);
                default:
                    GameData.Instance.logger.Log(
                        faction.playerIndex,
                        CLASS_NAME,
                        "BuildingLists GetBasicConstructionList: race not implemented: " + race);
                    return ToList(BasicConstruction);
            }
        }

        /// <summary>
        /// Main order, queued once after the opening. No faction is passed in, so an unhandled race
        /// is logged with player -1 and gets the Roman list.
        /// </summary>
        public static LinkedList<CustomBuilding> GetConstructionList(Race race)
        {
            switch (race)
            {
                case Race.Asia:
                    return ToList(ConstructionAsia);
                case Race.Egypt:
                    return ToList(ConstructionEgypt);
                case Race.Amazon:
                    return ToList(ConstructionAmazon);
                case Race.Roman:
                    return ToList(ConstructionRoman);
                default:
                    GameData.Instance.logger.Log(
                        -1,
                        CLASS_NAME,
                        "BuildingLists GetConstructionList: race not implemented: " + race);
                    return ToList(ConstructionRoman);
            }
        }

        /// <summary>
        /// Refill order for ConstructionRepeat. It holds well over 3 entries, so one refill lifts
        /// the queue out of the "fewer than 3" state (EconomyManager.BuildingsInQueue).
        /// </summary>
        public static LinkedList<CustomBuilding> GetConstructionRepeatList(Race race, Faction faction)
        {
            switch (race)
            {
                case Race.Asia:
                    return ToList(ConstructionRepeatAsia);
                case Race.Egypt:
                    return ToList(ConstructionRepeatEgypt);
                case Race.Amazon:
                    return ToList(ConstructionRepeatAmazon);
                case Race.Roman:
                    return ToList(ConstructionRepeatRoman);
                default:
                    GameData.Instance.logger.Log(
                        faction.playerIndex,
                        CLASS_NAME,
                        "BuildingLists GetConstructionRepeatList: race not implemented: " + race);
                    return ToList(ConstructionRepeatRoman);
            }
        }

        /// <summary>
        /// Types to pre-score and plan, earlier types first. Each has its own scoring case in
        /// BuildingFunctions.GetScoredBuildingSpots.
        /// </summary>
        public static LinkedList<CustomBuilding> GetImportantBuildingTyps(Race race)
        {
            switch (race)
            {
                case Race.Asia:
                    return ToList(ImportantAsia);
                case Race.Egypt:
                    return ToList(ImportantEgypt);
                case Race.Amazon:
                    return ToList(ImportantAmazon);
                case Race.Roman:
                    return ToList(ImportantRoman);
                default:
                    GameData.Instance.logger.Log(
                        -1,
                        CLASS_NAME,
                        "BuildingLists GetImportantBuildingTyps: race not implemented: " + race);
                    return ToList(ImportantRoman);
            }
        }

        private static LinkedList<CustomBuilding> ToList(BuildingType[] types)
        {
            var buildingQueue = new LinkedList<CustomBuilding>();
            foreach (var type in types)
            {
                buildingQueue.AddLast(new CustomBuilding(type, BuildingVariant.Variant1));
            }
            return buildingQueue;
        }
    }
}
