namespace settlers_ai.s3.api
{
    /// <summary>
    /// Values are the game's own numeric worker states, so a raw state read from the game casts
    /// straight to this enum. Several names share a value: 176, 85, 4 and 313 each have two names.
    /// A raw value then cannot tell the two apart, ToString may return either name, and two shared
    /// names cannot both be case labels in one switch.
    /// </summary>
    public enum SettlerState
    {
        /// <summary>
        /// 999 is used by no listed state, so it can serve as a match-everything filter without
        /// clashing with a real state.
        /// </summary>
        Any = 999,
        SOLDIER_MOVING_TO_TOWER_STATE_OR_SETTLER_MOVING_TO_DESTNATION = 3,
        /// <summary>
        /// Shares 176 with THIEF_CARRYING_STOLEN_GOOD, so a thief carrying a good and a soldier in
        /// this state compare equal.
        /// </summary>
        SOLDIER_NO_ATTACKING_MOVING_STATE = 176,
        SOLDIER_DEFAULT_MOVING_STATE = 53,
        SOLDIER_HOLD_POSITION = 54,
        SOLDIER_IDLE_STATE = 55,
        SPEAR_ENTERING_TOWER_STATE = 139,
        BOW_ENTERING_TOWER_STATE = 106,
        SWORD_ENTERING_TOWER_STATE = 16,
        SWORD_IN_TOWER_STATE = 23,
        BOW_IN_TOWER_STATE = 140,
        SPEAR_IN_TOWER_STATE = 141,
        SOLDIER_ATTACKING_UNIT_IN_TOWER = 142,
        TOWER_DOOR_STATE_NOT_ATTACKED = 173,
        TOWER_SOLDIER_DEFENDING_IN_DOOR = 174,
        TOWER_UNIT_DEFEATED = 175,
        WARMACHINE_SHOOTING = 337,
        FERRY_OR_SHIPMERCHANT_BEEING_BUILD = 325,
        UNIT_ON_FERRY = 326,
        /// <summary>
        /// Same value as SOLDIER_NO_ATTACKING_MOVING_STATE; check the settler type as well when the
        /// difference matters.
        /// </summary>
        THIEF_CARRYING_STOLEN_GOOD = 176,
        PIONEER_DIGGING = 302,
        PIONEER_FINISHED_CLAIMING = 303,
        GEOLOGIST_SEARCHING = 212,
        GEOLOGIST_PUT_DOWN_SIGN = 213,
        NEW_CARRIER_SPAWNED_FROM_HOUSE = 100,
        /// <summary>
        /// States 0 to 2 belong to no single job, so any settler type can report them.
        /// </summary>
        SETTLER_STATE_SPAWNING = 0,
        SETTLER_STATE_IDLE = 1,
        SETTLER_STATE_MOVING = 2,
        /// <summary>
        /// A value that does not name a state in the enum still casts without error; Enum.IsDefined
        /// is false for it.
        /// </summary>
        WarMachineEdge_STATE_304 = 304, //weil der edge einmal ab und auf geht

        CARRIER_MOVING_TO_GOOD = 10,
        CARRIER_MOVING_GOOD_TO_TARGET = 12,
        CARRIER_MOVING_GOOD_TO_TARGET_ARRIVED = 80,
        CARRIER_MOVING_GOOD_TO_TARGET_PUTTING_GOOD_DOWN = 81,

        CARRIER_PICKING_UP_GOOD = 169, //sowohl von cart, donkey und auch pferd


        CARRIER_GET_GOOD_FOR_MARKET =76,
        CARRIER_TRANSPORT_GOOD_TO_MARKET =78,

        //154 = koordinaten im editor wählen

        Settler_DROP_STUFF_OR_ABORT_TASK = 171,


        //digger/
        DIGGER_MOVING_TO_SHOVEL = 6,
        /// <summary>
        /// The digger has four shoveling values (5, 7, 8 and 9); a check for "is shoveling" has to
        /// accept all four.
        /// </summary>
        DIGGER_SHOVELING_5 = 5,
        DIGGER_SHOVELING_7 = 7,
        DIGGER_SHOVELING_8 = 8,
        DIGGER_SHOVELING_9 = 9,

        //BUILDER
        BUILDER_WAITING_FOR_SHOVELER = 15,
        BUILDER_MOVE_TO_HAMMER_SPOT = 17,
        BUILDER_HAMMER_TIME = 18,

        //StoneCutter
        STONECUTTER_ENTERING_BUILDING_FIRST_TIME = 20,
        STONECUTTER_MOVING_TO_STONE = 31,
        STONECUTTER_CLAIMING_SPOT_FOR_STONE = 29,
        STONECUTTER_HAMMERTIME = 35,
        STONECUTTER_CARRY_STONE_HOME = 43,
        STONECUTTER_PUT_STONE_TO_STAPLE = 40,
        STONECUTTER_GO_INTO_HOUSE = 41,
        STONECUTTER_WAITTIME_FOR_NEXT_ROUND = 103,
        STONECUTTER_CANT_WORK = 25,

        //WOODCUTTER
        WOODCUTTER_ENTERING_BUILDING_FIRST_TIME = 19,
        WOODCUTTER_MOVE_TO_TREE = 28,
        WOODCUTTER_SEARCH_FOR_TREE = 30,
        WOODCUTTER_CUT_TREE = 33,
        WOODCUTTER_CARRY_LOG_TO_HOUSE = 42,
        WOODCUTTER_PUT_DOWN_LOG = 38,
        WOODCUTTER_WAITTIME_FOR_NEXT_ROUND = 102,
        WOODCUTTER_CANT_WORK = 24,

        //Sawmiller/
        SAWMILLER_CLAIM_BUILDING = 21,
        SAWMILLER_GRAB_LOG = 49,
        SAWMILLER_SAWING = 50,
        SAWMILLER_PUT_DOWN_PLANK_GRAB_NEXT_LOG = 52,
        SAWMILLER_PUT_DOWN_PLANK_STOP_WORK = 51,
        SAWMILLER_CANT_WORK_STAPLE_FULL = 26,

        //Waterworker
        WATERWORKER_CLAIMING_BUILDING = 115,
        WATERWORKER_CANT_WORK = 124,
        WATERWORKER_WAIT_IN_HOUSE = 194,

        WATERWORKER_OUTOFHOUSE_FIND_WATER = 186,
        WATERWORKER_GO_GET_WATER = 187,
        WATERWORKER_COLLECT_WATER = 190,
        WATERWORKER_BRING_BACK_WATER = 188,
        WATERWORKER_PUT_WATER_DOWN = 193,

        //coalmine
        COALMINE_FIRST_GO_INTO_BUILDING = 4,
        COALMINE_CLAIMING_BUILDING = 82,
        COALMINE_MINING = 88,
        COALMINE_EMPTY_RUN = 89,
        COALMINE_DELIVER_ORE = 90,
        COALMINE_GO_BACK_INTO_MINE = 91,
        /// <summary>
        /// Shares 85 with IRONMINE_CANT_WORK, so comparing against either name matches both mines.
        /// </summary>
        COALMINE_CANT_WORK_OR_FULL = 85,

        //IRONMINE
        IRONMINE_CLAIMING_BUILDING = 84,
        /// <summary>
        /// Same value as COALMINE_CANT_WORK_OR_FULL.
        /// </summary>
        IRONMINE_CANT_WORK = 85, //unter den bauern zählt das als storage full, sieht man im script
        IRONMINE_MINING = 96,
        IRONMINE_EMPTY_RUN = 97,
        IRONMINE_DELIVER_ORE = 98,
        IRONMINE_GO_BACK_INTO_MINE = 99,
        IRONMINE_WAITING = 87, //kohle oder eisen voll, alle boden abgebaut

        //GOLDMINE
        //goldmine 1
        GOLDMINE_CLAIMING_BUILDING = 83,
        GOLDMINE_WAITING = 92,
        GOLDMINE_DELIVERGOLD = 94,
        GOLDMINE_GO_BACK_INTO_MINE_AFTER_DELIVERY = 95,
        GOLDMINE_DELIVERNOTHING = 93,
        GOLDMINE_CANT_WORK = 86,


        //GEMMINE
        GEMMINE_WAITING = 218,
        GEMMINE_DELIVERGEM = 220,
        GEMMINE_GO_BACK_INTO_MINE_AFTER_DELIVERY = 221,
        GEMMINE_DELIVERNOTHING = 219,
        GEMMINE_CANT_WORK = 216,


        //SULFURMINE
        SULFURMINE_CLAIMING_BUILDING = 215,
        SULFURMINE_WAITING = 222,
        SULFURMINE_DELIVERSULFUR = 224,
        SULFURMINE_GO_BACK_INTO_MINE_AFTER_DELIVERY = 225,
        SULFURMINE_DELIVERNOTHING = 223,
        SULFURMINE_CANT_WORK = 217,




        //fischer/
        FISCHER_CLAIM_BUILDING = 4,

        //Grab/
        FISCHER_FINDWORKAREA = 109,
        FISCHER_CANT_WORK = 118,
        FISCHER_WAITING = 177,
        
        FISCHER_WAY_OUT_OF_BUILDING = 178,
        FISCHER_FISCHING = 180,
        FISCHER_WALK_BACK_WITH_OR_WITHOUT_FISCH = 181,
        FISCHER_PUT_DOWN_FISCH = 182,
        FISCHER_GO_BACK_INTO_BUILDING_AFTER_FISCH_PUTDOWN = 183,
        
        FISCHER_GO_BACK_INTO_BUILDING = 185,


        //forester/
        FORESTER_WAITTIME = 44,
        FORESTER_GO_OUT_TO_PLANT = 45,
        FORESTER_ACTUAL_PLANTING = 47,
        FORESTER_GO_BACK_TO_BUILDING = 48,
        FORESTER_CANT_WORK = 27,

        //RiceFarm/
        RICEFARM_ENTER_BUILDING = 226,
        RICEFARM_FIND_SWAMP = 227,
        RICEFARM_GO_OUT_TO_PLANT = 228,
        RICEFARM_GO_TO_PLANT_IN_SWAMP = 229,
        RICEFARM_PLANTING = 231,
        RICEFARM_GO_BACK_TO_BUILDING = 232,
        RICEFARM_WAITTIME = 233,
        RICEFARM_GO_OUT_TO_HARVEST = 234,
        RICEFARM_GO_TO_TARGET_HARVESTING = 241,
        RICEFARM_START_HARVESTING = 235,
        RICEFARM_ACTUAL_HARVESTING = 236,
        RICEFARM_GO_BACK_WITH_RICE = 237,
        RICEFARM_PUT_DOWN_RICE = 239,
        RICEFARM_GO_BACK_TO_BUILDING_AFTER_HARVEST = 240,
        RICEFARM_ENTER_BUILDING_AFTER_HARVEST = 242,

        //grainFarm/
        GRAINFARM_ENTER_BUILDING = 112,
        GRAINFARM_GO_OUT_ABOUT_TO_PLANT = 143,
        GRAINFARM_WAY_TO_PLANT = 144,
        GRAINFARM_PLANTING_SEEDS = 146,
        GRAINFARM_GOING_HOME_AFTER_SEEDING = 147,
        GRAINFARM_ENTER_BUILDING_AFTER_SEEDING = 148,
        GRAINFARM_SEARCH_FOR_WORKPLACE = 121,
        GRAINFARM_GOING_OUT_TO_HARVEST = 149,
        GRAINFARM_GOING_TO_HARVESTING_PLACE = 156,
        GRAINFARM_HARVESTING = 151,
        GRAINFARM_PICKED_UP_GRAIN = 152,
        GRAINFARM_WALK_BACK_WITH_GRAIN = 153,
        GRAINFARM_PUT_DOWN_GRAIN = 155,
        GRAINFARM_ENTER_BUILDING_AFTER_PUT_DOWN = 157,

        //Windmill/
        WINDMILL_CLAIM_BUILDING = 113,
        WINDMILL_CANT_WORK = 122,
        WINDMILL_GET_GRAIN = 158,
        WINDMILL_GOT_GRAIN = 159,
        WINDMILL_MILLING = 160,
        WINDMILL_PUT_DOWN_FLOUR_AND_RETURN = 161,
        WINDMILL_PUT_DOWN_FLOUR_AND_GET_NEW_GRAIN = 162,
        //total = 7

        //Bakery/
        BACKERY_CLAIMING_BUILDING = 114,
        BACKERY_CANT_WORK = 123,
        BACKERY_GO_GET_WATER = 163,
        BACKERY_GOT_WATER_GET_FLOUR = 164,
        BACKERY_GOT_FLOUR_BACK_TO_BUILDING_AND_WITH_BREAD_TO_OVEN = 165,
        BACKERY_WAITING_TO_BAKE_AND_PUT_DOWN_FINISHED_BREAD = 166,
        BACKERY_GO_BACK_INTO_BUILDING = 167,
        //total = 7

        ///Pigfarm
        PIGFARM_CLAIM_BUILDING = 110,
        PIGFARM_CANT_WORK = 119,
        PIGFARM_GET_GRAIN = 200,
        PIGFARM_GOT_GRAIN_AND_GET_WATER = 201,
        PIGFARM_GOT_WATER_GO_FEED = 202,
        PIGFARM_GO_GET_PIG = 203,
        PIGFARM_PIG_PICKED_UP = 204,
        PIGFARM_PIG_PUT_DOWN = 205,

        // Butcher /
        BUTCHER_CLAIM_BUILDING = 111,
        BUTCHER_CANT_WORK = 120,
        BUTCHER_GET_PIG = 195,
        BUTCHER_GOT_PIG = 196,
        BUTCHER_BUTCHING_AND_BRING_OUT_MEAT = 197,
        BUTCHER_GO_BACK_INTO_HOUSE_IF_NO_PIG = 198,
        BUTCHER_PUT_DOWN_MEAT_AND_GET_NEW_PIG = 199,

        //DonkeyFarm
        DONKEYFARM_CANT_WORK = 306,
        
        DONKEYFARM_GET_GRAIN = 206,
        DONKEYFAMR_GOT_GRAIN_GET_WATER = 207,
        DONKEYFARM_GOT_WATER_GO_FEED = 208,
        DONKEYFARM_GET_DONKEY = 209,
        DONKEYFARM_PUT_DOWN_DONKEY = 210,

        //DONKEY
        DONKEY_GO_TO_GET_GOOD_AT_MARKET = 307,
        DONKEY_TRANSPORT_GOOD_TO_TARGET = 309,
        DONKEY_RETURN_TO_MARKET_EMPTY = 330,

        //DISTILLERY
        DESTILLE_CLAIM_BUILDING = 261,
        DESTILLE_CANT_WORK = 288,
        DESTILLE_GET_COAL = 263,
        DESTILLE_GOT_COAL_GET_RICE = 264,
        DESTILLE_GOT_RICE = 265,
        //ohne schnaps
        DESTILLE_BRING_OUT_BOOZE_GET_BACK_INTO_HOUSE = 266,
        //mit schnaps
        DESTILLE_BRING_OUT_BOOZE_GET_COAL = 267,

        //POWDERMAKER
        POWDERMAKER_CLAIM_BUILDING = 275,
        POWDERMAKER_CANT_WORK = 290,
        POWDERMAKER_GET_COAL = 277,
        POWDERMAKER_GOT_COAL = 278,
        POWDERMAKER_GOT_SULFUR = 279,
        POWDERMAKER_PUT_DOWN_GUNPOWDER_GOINSIDE = 280,
        POWDERMAKER_PUT_DOWN_GUNPOWDER_GET_COAL = 281,


        //Brewer
        BREWER_CALIM_BUILDING = 268,
        BREWER_CANNOT_WORK = 289,
        BREWER_GET_WATER = 270,
        BREWER_GOT_WATER = 271,
        BREWER_GOT_GRAIN = 272,
        BREWER_PUT_DOWN_BEER_BACK_TO_BUILDING = 273,
        BREWER_PUT_DOWN_BEER_GET_WATER = 274,


        //Healer
        HEALER_CLAIM_BUILDING = 336,
        HEALER_FIND_WOUNDED = 333,
        HEALER_HEAL = 334,
        HEALER_GO_BACK_IN_TO_BUILDING = 335,

        //SMITH
        //BALLISTA
        SMITH_BALLISTA_CLAIM_BUILDING = 298,//_warmachine
        SMITH_BALLISTA_CANT_WORK = 299,
        SMITH_BALLISTA_WORKING = 312,

        //CANNONE
        SMITH_CANNONE_CALIM_BUILDING = 300,
        SMITH_CANNONE_CANT_WORK = 301,
        /// <summary>
        /// 313 is also SMITH_CATAPULT_WORKING, so a working cannon smith and a working catapult
        /// smith report the same state.
        /// </summary>
        SMITH_CANNON_WORKING = 313,

        //GONGFACTORY
        SMITH_GONGFACTORY_CLAIM_BUILDING = 400,
        SMITH_GONGFACTORY_CANT_WORK = 401,
        SMITH_GONGFACTORY_WORKING = 402,

        //CATAPULT
        SMITH_CATAPULT_CLAIM_BUILDING = 296,
        SMITH_CATAPULT_CANT_WORK = 297,
        /// <summary>
        /// Duplicates SMITH_CANNON_WORKING (313); the state alone does not show which war machine
        /// is being built.
        /// </summary>
        SMITH_CATAPULT_WORKING = 313,

        //SHIPYARDWORKER
        SHIPYARDWORKER_CALIM_BUILDING = 314,
        SHIPYARDWORKER_CANT_WORK = 315,

        SHIPYARDWORKER_GET_WOOD = 316,
        SHIPYARDWORKER_GET_TO_FLAG_WITH_WOOD = 317,
        
        
        SHIPYARDWORKER_GOT_TO_SHIP_WITH_GOOD = 320,
        SHIPYARDWORKER_HAMMER_TIME = 323,
        SHIPYARDWORKER_FINISHED_HAMMERING = 324,
        SHIPYARDWORKER_GO_BACK_AFTER_HAMMERING = 321,
        SHIPYARDWORKER_GO_BACK_AFTER_FLAG = 322,
        


        SHIPYARDWORKER_GET_IRON = 318,
        SHIPYARDWORKER_GET_TO_FLAG_WITH_IRON = 319,


        //WINERY
        WINERY_SEARCH_FOR_WORKAREA = 244,
        WINERY_GO_PLANTING = 246,
        WINERY_PLANTING = 248,
        WINERY_GO_BACK_AFTER_PLANTING = 249,
        WINERY_WAITTIME = 250,
        WINERY_GO_OUT_OF_BUILDING = 245,
        WINERY_GO_OUT_TO_HARVEST = 251,
        WINERY_GO_TO_HARVEST_LOCATION = 258,
        WINERY_HARVESTING = 253,
        WINERY_GO_BACK_AFTER_HARVESTING = 254,
        WINERY_ENTER_BUILDING_AFTER_HARVESTING = 255,
        WINERY_PRODUCE_WINE = 256,
        WINERY_PRODUCE_WINE_PUT_BOTTLE_DOWN_AND_HARVEST_MORE = 257,
        WINERY_PUT_BOTTLE_DOWN_AND_GO_BACK_INTO_BUILDING = 260,
        WINERY_WAITTIME_2 = 259,

        //CHARBURNER
        CHARBURNER_CLAIM_BUILDING = 282,
        CHARBURNER_CANT_WORK = 291,
        CHARBURNER_GET_WOOD = 284,
        /// <summary>
        /// Four separate values mean the same step; a check for carrying wood must accept all of
        /// them.
        /// </summary>
        CHARBURNER_GOT_WOOD_1 = 285,
        CHARBURNER_GOT_WOOD_2 = 292,
        CHARBURNER_GOT_WOOD_3 = 294,
        CHARBURNER_GOT_WOOD_4 = 295,
        CHARBURNER_PUT_DOWN_COAL_GET_MORE_WOOD = 287,
        CHARBUNER_PUT_DOWN_COAL_GO_BACK_INSIDE = 286,

        //IRONSMELTER
        IRONSMELTER_CLAIM_BUILDING = 66,
        IRONSMELTER_CANT_WORK = 75,
        IRONSMELTER_GET_IRON = 68,
        IRONSMELTER_GOT_IRON = 69,
        IRONSMELTER_GOT_COAL = 70,
        IRONSMELTER_WAITING_FOR_SMELTERING = 71,
        IRONSMELTER_BRING_IRON_TO_DOOR = 72,
        IRONSMELTER_GET_IRON_AGAIN = 74,
        IRONSMELTER_GO_BACK_INTO_BUILDING = 73,

        //Goldsmelter 
        GOLDSMELTER_CLAIM_BUILDING = 56,
        GOLDSMELTER_CANT_WORK = 65,
        GOLDSMELTER_GET_GOLD = 58,
        GOLDSMELTER_GOT_GOLD = 59,
        GOLDSMELTER_GOT_COAL = 60,
        GOLDSMELTER_WAITING_FOR_SMELTERING = 61,
        GOLDSMELTER_BRING_GOLD_TO_DOOR = 62,
        GOLDSMELTER_GET_GOLD_AGAIN = 64,
        GOLDSMELTER_GO_BACK_INTO_BUILDING = 63,
        //total = 9


        ////TOOLSMITH
        TOOLSMITH_CLAIM_BUILDING = 107,
        TOOLSMITH_CANT_WORK = 116,
        TOOLSMITH_GET_COAL = 125,
        TOOLSMITH_GOT_COAL = 126,
        TOOLSMITH_PUT_COAL_INTO_OVEN_GET_IRON = 127,
        TOOLSMITH_GOT_IRON_HAMMER_TIME = 128,
        TOOLSMITH_PUT_DOWN_TOOL_GET_INTO_HOUSE = 129,
        TOOLSMITH_PUT_DOWN_TOOL_GET_COAL_AGAIN = 130,

        //WEAPONSMITH
        WEAPONSMITH_CLAIM_BUILDING = 108,
        WEAPONSMITH_CANT_WORK = 117,
        WEAPONSMITH_GET_COAL = 131,
        WEAPONSMITH_GOT_COAL = 132,
        WEAPONSMITH_PUT_COAL_INTO_OVEN_GET_IRON = 133,
        WEAPONSMITH_GOT_IRON_HAMMER_TIME = 134,
        WEAPONSMITH_PUT_DOWN_WEAPON_GET_INTO_HOUSE = 135,
        WEAPONSMITH_PUT_DOWN_WEAPON_GET_COAL_AGAIN = 136,

        //Beekeeper
        BEEKEEPER_CLAIM_BUILDING = 353,
        BEEKEEPER_SEARCH_WORKAREA = 355,
        BEEKEEPER_GO_OUT_OF_BUILDING = 356,
        BEEKEEPER_GO_OUT_PLACE_HIVE = 357,
        BEEKEEPER_PLACE_HIVE = 359,
        BEEKEEPER_GO_BACK_HOME = 360,
        BEEKEEPER_GO_OUT_TO_HARVEST = 361,
        BEEKEEPER_GO_TO_TARGET_HIVE_HARVEST = 362,
        BEEKEEPER_HARVEST_HONEY = 364,
        BEEKEEPER_GO_BACK_WITHHONEY = 365,
        BEEKEEPER_PUT_DOWN_HONEY = 367,


        //meadmaker/
        MEADMAKER_CLAIM_BUILDING = 380,
        MEADMAKER_CANT_WORK = 382,
        MEADMAKER_GET_WATER = 383,
        MEADMAKER_GOT_WATER = 384,
        MEADMAKER_PUT_ATER_DOWN = 385,
        MEADMAKER_GOT_HONEY = 386,
        MEADMAKER_PUT_HONEY_DOWN = 387,
        MEADMAKER_GET_WATER_AGAIN = 389,
        MEADMAKER_PUT_HONEY_DOWN_GET_INSIDE = 388,


        //////////////Enchanter
        LABORATORY_CLAIM_BUILDING = 339,
        LABORATORY_CANT_WORK = 341,
        LABORATORY_GET_GEM = 342,
        LABORATORY_GOT_GEM = 343,
        LABORATORY_PUT_DOWN_GEM_GET_SULFUR = 344,
        LABORATORY_GOT_SULFUR = 345,
        LABORATORY_PUT_DOWN_SULFUR_ENCHANT = 346,
        LABORATORY_BRING_GOLD_TO_DOOR = 347,
        LABORATORY_BRING_IRON_TO_DOOR = 348,
        LABORATORY_BRING_IRON_AND_GOLD_TO_DOOR = 349,
        LABORATORY_BRING_NOTHING_TO_DOOR = 350,
        LABORATORY_GO_BACK_INSIDE = 352,
        LABORATORY_GET_GEM_AGAIN = 351,

    }
    /// <summary>
    /// Backed by byte, so every value must fit 0 to 255. 20 is left unused, and 254 and 255 are
    /// reserved for CommandableUnit and Any.
    /// </summary>
    public enum SettlerType : byte
    {
        Carrier = 0, //transports all goods when there's no other transporter specified for the good
        Digger = 1, //shovels
        Builder = 2, //hammers
        WoodCutter = 3, //wood from trees
        StoneCutter = 4, //stone from granite boulders
        Sword = 5, //sword unit / swordsman_best version
        SawMiller = 6, //sawmill worker
        Forester = 7, //plants trees
        Bow = 8, //archers_best version
        /// <summary>
        /// One type covers both smelters; the building or the SettlerState tells iron work from
        /// gold work.
        /// </summary>
        IronOrGoldSmelter = 9, //smelter
        /// <summary>
        /// Coal, iron, gold, gem and sulfur miners all have this type, so mine kinds are told apart
        /// only by their SettlerState values.
        /// </summary>
        MineWorker = 10, //every mine, including the coal and ore miner, mines with this type of worker
        Smith = 11, //produce weapons and tools from coal, ore and metal
        Miller = 12, //windmill worker
        Baker = 13, //produces bread from flour and water
        Butcher = 14, //produces sausages from pigs
        Spear = 15, //spearman_best version
        Farmer = 16, //grain, sunflower and pigfarm
        Fishermen = 17, //fishermen at the river and sea
        WaterWorker = 18, //brings water to the water stock
        ShipyardWorker = 19, //works in the shipyard

        Healer = 21, //removes the bleeding effect on your soldiers (doesn't work for Blood Viking, they are immune to this rune)

        Geologist = 22, //walks the earth randomly and puts down a sign when he discovered a resource
        Thief = 23, //walks into your area where he's not allowed and steals one of your goods before leaving your area
        CharBurner = 24, //creates coal from wood for the smelter, smiths (level 2)

        DistilleryWorker = 25, ///bauer mit 2 input goods, schnaps from rice + coal
        Brewer = 26, //mead from water + honey
        GunPowderMaker = 27, //machados gun powder from coal + sulfur
        PigOrDonkeyFarmer = 28, //only meat production (from pigs) as full production, but also needs rice
        WinePlanter = 29, //created by the WinePlanter, works like the forester and the riceplanter, is too bulky for the wheelbarrow / cart

        BowLevel2 = 30, //with better sight
        SpearLevel2 = 31,
        SwordLevel2 = 32,
        BowLevel3 = 33,
        SpearLevel3 = 34,
        SwordLevel3 = 35,
        Priest = 36, //serves and acts like a normal bauer, created by via the church, consumes beer

        TowerDoor = 37,

        RiceFarmer = 38, //works like the forester and grain farmer, created by the rice farm itself

        Donkey = 39, //swamp immune friend of the ricefarmer, similar role as a horse but can walk in the swamp
        Pioneer = 40, //gets created by the kontorschef, digs up a somewhat square area in your border (screenshot)

        WarMachineCenter = 41, //high up in the tower, can only use a third of the map horizontally and set independent targets for the shooter inside the tower
        WarMachineEdge = 42, //the members of this class are frequently switching between tower and outside world

        ShipMerchant = 43, //created by the shipyard worker spares with 3 GoodTyps, needs a flag at the destination
        ShipFerry = 44, //created by the shipyard worker takes units to other flags

        BeeKeeper = 45, //created by from the beehive, level 2, needs 1 water for full production
        MeadMaker =46, //created by the brewer, needs 1 water and 1 honey, looks similar to the priest

        Alchemist = 47, //enchanter benötigt reinforcer, is wie priest und meadmaker regnular muti level 3

        

        /// <summary>
        /// Used as a filter category, not as a type a single settler reports.
        /// </summary>
        CommandableUnit = 254, //the unit can be addressed with the command list
        /// <summary>
        /// 255 is the largest byte, so no real type can take it.
        /// </summary>
        Any = 255
    }



    /// <summary>
    /// Int-backed, unlike SettlerType, so casting between them needs an explicit conversion. Any =
    /// 255 matches SettlerType.Any numerically.
    /// </summary>
    public enum SoldierType
    {
        Swords = 0,
        Bows = 1,
        Spears = 2,
        Any = 255
    }



    /// <summary>
    /// Byte-backed, so values stay within 0 to 255. Base terrains sit on multiples of 16, and the
    /// second grass transition of a terrain is its base plus one: SWAMP 80 and GRASS_TO_SWAMP_2 81,
    /// SNOW 128 and ROCK_TO_SNOW_2 129.
    /// </summary>
    public enum TerrainType : byte
    {
        /// <summary>
        /// Water occupies 0 to 7, so "is water" can be tested as value &lt;= 7 while no other
        /// terrain uses that range.
        /// </summary>
        WATER_0 = 0,
        WATER_1 = 1,
        WATER_2 = 2,
        WATER_3 = 3,
        WATER_4 = 4,
        WATER_5 = 5,
        WATER_6 = 6,
        WATER_7 = 7,

        GRASS = 16,

        /// <summary>
        /// The first transitions (17, 20, 21, 23) sit just above GRASS = 16, and the second ones
        /// sit next to their target terrain.
        /// </summary>
        GRASS_TO_MARSH_1 = 23,
        GRASS_TO_MARSH_2 = 145,
        MARSH = 144,

        GRASS_TO_DESERT_1 = 20,
        GRASS_TO_DESERT_2 = 65,
        DESERT = 64,

        GRASS_TO_SWAMP_1 = 21,
        GRASS_TO_SWAMP_2 = 81,
        SWAMP = 80,

        GRASS_TO_ROCK_1 = 17,
        GRASS_TO_ROCK_2 = 33,
        ROCK = 32,

        ROCK_TO_SNOW_1 = 35,
        ROCK_TO_SNOW_2 = 129,
        SNOW = 128,

        SAND = 48,
        /// <summary>
        /// 47 is directly below SAND = 48.
        /// </summary>
        SAND_Spacer = 47,

        RIVER_1 = 96,
        RIVER_2 = 97,
        RIVER_3 = 98,
        RIVER_4 = 99,

        /// <summary>
        /// 255 is the top of the byte range.
        /// </summary>
        Keep = 255,
        MISSING_TEXTURE = 18,
        EARTH = 22,
        WASTELAND = 24,
        SHOVELED_GRASS = 26,
        PAVEMENT = 27,
        TRAMPLED_GRASS = 28,
        STEEP_CLIFF = 112,
        DRY_DESSERT = 160,
    }
}
