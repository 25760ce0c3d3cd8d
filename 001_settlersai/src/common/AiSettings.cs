/*
 * Holds the switches and tuning numbers for the computer player's managers, grouped by manager.
 * Each group has an enable flag followed by the rates, distances and limits that manager uses.
 * Every member except the last is a const, so its value is fixed at build time and copied into the
 * code that reads it.
 */
namespace settlers_ai.common
{
    internal static class AiSettings
    {
        // first we enable the races, everything false means random!
        public const bool ENABLE_AMAZON = true;
        public const bool ENABLE_ASIA = true;
        public const bool ENABLE_EGYPT = true;
        public const bool ENABLE_ROMAN = true;

        // 2, Market Manager
        public const bool ENABLE_MARKET_MANAGER = true;

        // 3, Military Management
        public const bool ENABLE_MILITARY_MANAGER = true;
        /// <summary>
        /// The three tower radii rise from 50 for HIGH through 120 for MEDIUM to 200 for LOW, so
        /// HIGH has the smallest radius.
        /// </summary>
        public const int HIGH_THREAD_TOWER_RADIUS = 50;
        public const int MEDIUM_THREAD_TOWER_RADIUS = 120;
        public const int LOW_THREAD_TOWER_RADIUS = 200;
        public const int MILITARY_UPDADE_RATE = 50;
        public const int MIN_SOLDIERS_HEALTH = 25; // soldiers who are below this health are not getting used for attacks
    

        // 4, Priest Manager
        public const bool ENABLE_PRIEST_MANAGER = true;
        // 1, Tool Manager
        public const bool ENABLE_TOOL_MANAGER = true;
        public const int TOOL_MANAGER_CHECK_RATE = 50;
        public const int MAX_BUILDINGS_CHECK = 10;

        // 4a heal Soldiers
        public const bool ENABLE_HEAL_SOLDIERS_MANAGER = true;
        //  Economy
        public const bool ENABLE_ECONOMY_MANAGER = true;
        public const int MAX_DISTANCE_BUILDING = 15;
        public const int MAX_BUILDER_AT_SAME_TIME = 1;
        /// <summary>
        /// Each race has its own cap, and all four are 3. Changing one race's value leaves the
        /// other races as they are.
        /// </summary>
        public const int MAX_BUILDINGS_AT_THE_SAME_TIME_ROMAN = 3;
        public const int MAX_BUILDINGS_AT_THE_SAME_TIME_ASIA = 3;
        public const int MAX_BUILDINGS_AT_THE_SAME_TIME_AMAZON = 3;
        public const int MAX_BUILDINGS_AT_THE_SAME_TIME_EGYPT = 3;
        public const int TICKS_FOR_NEXT_BUILDING_CHECK = 20;
        public const int TICKS_FOR_OTHER_ECONOMY_STUFF_CHECK = 200;
        public const int MAX_TILES_FOR_BUILDING_CHECK = 400;
        public const int TILE_MULTIPLYER_FOR_ACTIV_BUILDING = 2;
        public const int MAX_RICEFARM_DISTANCE = 30;

        // 6  Land Extension Manager
        public const bool ENABLE_LAND_EXTENSION_MANAGER = true;
        public const int MAX_DISTANCE_TOWER = 3;
        public const bool ENABLE_PIO_LAND_EXTENSION_MANAGER = true;
        public const int LAND_EXTENSION_PIOS_NUMBER_MAX = 10;
        /// <summary>
        /// The count of 5 stays below the cap of 10 set just above it.
        /// </summary>
        public const int LAND_EXTENSION_PIOS_NUMBER = 5;
        
        public const int LAND_EXTENSIONS_TOWER_NUMBER_FIRST_STATE = 6;
        /// <summary>
        /// With these values, the start of 45 plus five steps of 15 lands exactly on the maximum of
        /// 120.
        /// </summary>
        public const int EXTENSION_DISTANCE_PIOS = 45;
        public const int EXTENSION_DISTANCE_PIOS_ADD = 15;
        public const int EXTENSION_DISTANCE_PIOS_MAX = 120;

        // 7, Geo Discovery Manager
        public const bool ENABLE_GEO_DISCOVERY_MANAGER = true;
        public const int GEO_CHECK_RATE_TICKS = 50;
        public const int FORCE_GEO_SHUFFLE_RATE_TICKS = 1000;
        public const int MAX_NUM_GEOS = 4;
        public const int GEO_START_PRODUCE_TIME_MINUTE = 5;
        public const int MIN_FREE_SETTLERS_TO_RECRUIT = 10;


        // 8, Crush Manager, break down buildings
        public const bool ENABLE_CRUSH_MANAGER = true;
        public const int CRUSH_TOWERS_NOT_NEEDED_DISTANCE = 100;
        public const int CRUSH_MANAGER_MANAGER_CHECK_RATE = 400;

        // 9 - Working area Manager
        public const bool ENABLE_WORKING_AREA_MANAGER = true;
        public const int WORKING_AREA_MANAGER_BLOCK_RADIUS = 10;
        public const int WORKING_AREA_MANAGER_CHECK_RATE = 200;

        // 10 - Missing Building Manager
        public const bool ENABLE_MISSING_BUILDING_MANAGER = true;
        public const int MISSING_BUILDING_MANAGER_CHECK_RATE = 400;

        // 11 Map Tile Manger
        public const bool ENABLE_MAP_TILE_MANAGER = true;
        public const int MAX_TILES_FOR_CHECK = 50;

        // 12 building spots
        public const int BUILDING_SPOTS_MIN_STONES_FOR_STONE_CUTTER = 10;
        public const int BUILDING_SPOTS_STONE_CUTTER_CHECK_RANGE = 15;
        public const int BUILDING_SPOTS_WOODCUTTER_CHECK_RANGE = 30;

        // 13 StoneCutter
        public const int MIN_STONES_FOR_STONE_CUTTER = 10;
        /// <summary>
        /// The stone cutter values (reduction 30, distance 20) differ from the woodcutter values
        /// below (reduction 60, distance 30), so the two building kinds are tuned separately.
        /// </summary>
        public const int STONECUTTER_SCORE_REDUCTION_FOR_OTHER_STONECUTTER = 30;
        public const int STONECUTTER_DISTANCE_TO_OTHER_STONECUTTER = 20;

        // 14 Woodcutter
        public const int MIN_WOOD_FOR_WOOD_CUTTER = 1;
        public const int WOODCUTTER_SCORE_REDUCTION_FOR_OTHER_WOODCUTTER = 60;
        public const int WOODCUTTER_DISTANCE_TO_OTHER_WOODCUTTER = 30;
        public const int MIN_TREES_FOR_WOOD_CUTTER = 3;
        public const int MAX_FORESTER_RANGE_FOR_WOOD_CUTTER = 30;
        
        // 15 resupply mines
        public const int MIN_MINE_PERCENT = 30;
        /// <summary>
        /// Gem and sulfur mines use their own lower threshold of 15, separate from the general 30.
        /// </summary>
        public const int MIN_MINE_PERCENT_GEM_SULFUR = 15;

        // 18 County Manager
        public const int MAX_SOLDIERS_CHECK = 500;

        // 19 Reserve Manager
        public const bool RESERVE_BUILDING_SPACE_MANAGER = false;
        
        /// <summary>
        /// Unlike every other member, this is a static field and not a const. Code can change it
        /// while the program runs, and later reads return the new value.
        /// </summary>
        public static bool EXPANSION_PLANER_MANAGER = true;
    }
}
