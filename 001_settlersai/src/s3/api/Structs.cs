/*
 * Declares the codes and memory layouts used to read native data through unsafe pointers. Many
 * enums are byte-backed so their numbers can match raw one-byte fields. Pile and Player pin each
 * field to a fixed offset, so the offsets and total Size decide where reads land, not the
 * declaration order. GameDataApi holds a tick, the map size and pointers to player, tile,
 * building, pile, settler and eco-sector records. Some enums encode numbers in how their values
 * are laid out, for example MapResource, where each value is a ResourceType base plus an amount.
 */
using System;
using System.Runtime.InteropServices;

namespace settlers_ai.s3.api
{
  /// <summary>
  /// The enum is byte-backed, so every value must fit 0 to 255. Any takes 255, the top of that
  /// range.
  /// </summary>
  public enum BuildingType : byte
  {
    Storage = 1,
    WoodCutter = 2,
    StoneCutter = 3,
    SawMill = 4,
    Forester = 5,
    WatchTower = 6,
    CoalMine = 7,
    GoldMine = 8,
    IronMine = 9,
    GoldSmelter = 10,
    IronSmelter = 11,
    ToolSmith = 12,
    WeaponSmith = 13,
    Winery = 14,
    SmallTower = 15,
    BigTower = 16,
    WindMill = 17,
    Fortress = 18,
    Barracks = 19,
    Bakery = 20,
    Butcher = 21,
    Distillery = 22,
    PigFarm = 23,
    Farm = 24,
    Fishery = 25,
    SmallHouse = 26,
    MiddleHouse = 27,
    LargeHouse = 28,
    SulfurMineAsia = 29,
    Waterwork = 30,
    CatapultFactory = 31,
    Shipyard = 32,
    LandingPlace = 33,
    Market = 34,
    MilitaryHospital = 35,
    RiceFarm = 36,
    GemMine = 37,
    Brewery = 38,
    Charburner = 39,
    GunPowderMaker = 40,
    Pyramid = 41,
    Sphinx = 42,
    BigTemple2 = 43,
    /// <summary>
    /// This shares 43 with BigTemple2. The two names are the same value, and Enum.ToString on 43
    /// may return either name.
    /// </summary>
    BigTempleRomans = 43,
    SmallTempleRomans = 44,
    BigTemple3 = 45,
    /// <summary>
    /// This shares 45 with BigTemple3, so on a value of 45 either name may come back from
    /// Enum.ToString.
    /// </summary>
    BigTempleAsian = 45,
    SmallTempleAsia = 46,
    BallistFactory = 47,
    CannonFactory = 48,
    DonkeyFarm = 49,
    GongFactory = 50,
    Apiary = 51,
    MeadMaker = 52,
    Lab = 53,
    SmallTempleAmazon = 54,
    BigTempleAmazon = 55,
    SulfurMineAmazon = 56,
    Any = 255,
  }

  /// <summary>
  /// This is a byte-valued state. 0 is Completed, 1 is Placed and 2 is digging, and the numbered
  /// members from 3 upward carry their own value in their names.
  /// </summary>
  public enum ConstructionState : byte
  {
    Completed = 0,
    Placed = 1,
    DiggingInProgress = 2,
    /// <summary>
    /// This member is valued 252, not placed among the numbered steps. Numerically it sits with
    /// Any, NotFinished and NotStarted at the top of the byte range, so it compares greater than
    /// every numbered step.
    /// </summary>
    BuildingInProgress = 252,
    /// <summary>
    /// A raw byte between 3 and 100 converts directly by cast, for example 42 becomes
    /// BuildingInProgress_42.
    /// </summary>
    BuildingInProgress_3 = 3,
    BuildingInProgress_5 = 5,
    BuildingInProgress_6 = 6,
    BuildingInProgress_7 = 7,
    BuildingInProgress_8 = 8,
    BuildingInProgress_9 = 9,
    BuildingInProgress_10 = 10,
    BuildingInProgress_11 = 11,
    BuildingInProgress_12 = 12,
    BuildingInProgress_13 = 13,
    BuildingInProgress_14 = 14,
    BuildingInProgress_15 = 15,
    BuildingInProgress_16 = 16,
    BuildingInProgress_17 = 17,
    BuildingInProgress_18 = 18,
    BuildingInProgress_19 = 19,
    BuildingInProgress_20 = 20,
    BuildingInProgress_21 = 21,
    BuildingInProgress_22 = 22,
    BuildingInProgress_23 = 23,
    BuildingInProgress_24 = 24,
    BuildingInProgress_25 = 25,
    BuildingInProgress_26 = 26,
    BuildingInProgress_27 = 27,
    BuildingInProgress_28 = 28,
    BuildingInProgress_29 = 29,
    BuildingInProgress_30 = 30,
    BuildingInProgress_31 = 31,
    BuildingInProgress_32 = 32,
    BuildingInProgress_33 = 33,
    BuildingInProgress_34 = 34,
    BuildingInProgress_35 = 35,
    BuildingInProgress_36 = 36,
    BuildingInProgress_37 = 37,
    BuildingInProgress_38 = 38,
    BuildingInProgress_39 = 39,
    BuildingInProgress_40 = 40,
    BuildingInProgress_41 = 41,
    BuildingInProgress_42 = 42,
    BuildingInProgress_43 = 43,
    BuildingInProgress_44 = 44,
    BuildingInProgress_45 = 45,
    BuildingInProgress_46 = 46,
    BuildingInProgress_47 = 47,
    BuildingInProgress_48 = 48,
    BuildingInProgress_49 = 49,
    BuildingInProgress_50 = 50,
    BuildingInProgress_51 = 51,
    BuildingInProgress_52 = 52,
    BuildingInProgress_53 = 53,
    BuildingInProgress_54 = 54,
    BuildingInProgress_55 = 55,
    BuildingInProgress_56 = 56,
    BuildingInProgress_57 = 57,
    BuildingInProgress_58 = 58,
    BuildingInProgress_59 = 59,
    BuildingInProgress_60 = 60,
    BuildingInProgress_61 = 61,
    BuildingInProgress_62 = 62,
    BuildingInProgress_63 = 63,
    BuildingInProgress_64 = 64,
    BuildingInProgress_65 = 65,
    BuildingInProgress_66 = 66,
    BuildingInProgress_67 = 67,
    BuildingInProgress_68 = 68,
    BuildingInProgress_69 = 69,
    BuildingInProgress_70 = 70,
    BuildingInProgress_71 = 71,
    BuildingInProgress_72 = 72,
    BuildingInProgress_73 = 73,
    BuildingInProgress_74 = 74,
    BuildingInProgress_75 = 75,
    BuildingInProgress_76 = 76,
    BuildingInProgress_77 = 77,
    BuildingInProgress_78 = 78,
    BuildingInProgress_79 = 79,
    BuildingInProgress_80 = 80,
    BuildingInProgress_81 = 81,
    BuildingInProgress_82 = 82,
    BuildingInProgress_83 = 83,
    BuildingInProgress_84 = 84,
    BuildingInProgress_85 = 85,
    BuildingInProgress_86 = 86,
    BuildingInProgress_87 = 87,
    BuildingInProgress_88 = 88,
    BuildingInProgress_89 = 89,
    BuildingInProgress_90 = 90,
    BuildingInProgress_91 = 91,
    BuildingInProgress_92 = 92,
    BuildingInProgress_93 = 93,
    BuildingInProgress_94 = 94,
    BuildingInProgress_95 = 95,
    BuildingInProgress_96 = 96,
    BuildingInProgress_97 = 97,
    BuildingInProgress_98 = 98,
    BuildingInProgress_99 = 99,
    BuildingInProgress_100 = 100,
    /// <summary>
    /// Values 253 to 255 stand outside the 0 to 100 step numbering.
    /// </summary>
    Any = 253,
    NotFinished = 254,
    NotStarted = 255,
  }

  /// <summary>
  /// Eight Egyptian spells valued 0 to 7, the same numbering as the other races' spell enums.
  /// </summary>
  public enum EgyptSpells
  {
      BOWMEN_TO_BORDERMEN = 7,
      BANNING_FOES = 6,
      STRENGTHEN_SOLDIERS = 5,
      GIFTS_FROM_HEAVEN = 4,
      FOREST_FIRE = 3,
      FISH_TO_MEAT = 2,
      SIPHON_SWAMP = 1,
      HORUS_HEAT = 0,
  }

  /// <summary>
  /// This struct has no StructLayout attribute, so it uses the default sequential layout. Because
  /// it holds pointers and a fixed buffer, it can only be used in an unsafe context.
  /// </summary>
  public struct GameDataApi
  {
      public uint gameTick;
      public uint mapSize;
      /// <summary>
      /// The struct gives no element count for players or mapTiles. Only the building, pile,
      /// settler and eco-sector pointers have an int declared just before them.
      /// </summary>
      public unsafe Player* players;
      public unsafe MapTile* mapTiles;
      /// <summary>
      /// Each max…Index int is paired with the pointer declared right after it: buildings, piles,
      /// settlers and ecoSectors.
      /// </summary>
      public int maxBuildingIndex;
      public unsafe Building* buildings;
      public int maxPileIndex;
      public unsafe Pile* piles;
      public int maxSettlerIndex;
      public unsafe Settler* settlers;
      public int maxEcoSectorIndex;
      public unsafe EcoSector* ecoSectors;
      public int peaceTimeSetting;
      /// <summary>
      /// The 256 bytes are stored inline in the struct itself, not as a separate array.
      /// </summary>
      public unsafe fixed byte mapName[256];
  }

  /// <summary>
  /// This is int-backed, unlike the byte fields it is compared with. Pile.itemType must be cast to
  /// match, for example a byte 8 becomes Fish.
  /// </summary>
  public enum ItemType
  {
      Planks  = 1,
      Stones = 2,
      Trunks = 3,
      Bread = 4,
      Coal = 5,
      GoldOre = 6,
      IronOre = 7,
      Fish = 8,
      Grain = 9,
      GoldBars = 10,
      IronBars = 11,
      Shovel = 12,
      Hammer = 13,
      Ax = 14,
      Pickaxe = 15,
      Saw = 16,
      FishingRod = 17,
      Swords = 18,
      Bows = 19,
      Spears = 20,
      Wine = 21,
      Flour = 22,
      Pigs = 23,
      Meat = 24,
      Sulfur = 25,
      Water = 26,
      Rice = 27,
      Gems = 28,
      Beer = 29,
      GunPowder = 30,
      Scythe = 32,
      RiceWine = 33,
      Mead = 34,
      Honey = 35,
      /// <summary>
      /// Any = 255 is far beyond the 36 slots of Player.goodCounts, so GetGoodCounts returns 0 for
      /// it.
      /// </summary>
      Any = 255
  }

  /// <summary>
  /// Any is -1, below every numbered language, so a check for a real language can test for a value
  /// of 0 or more.
  /// </summary>
  public enum Language
  {
    Any = -1,
    GERMAN = 0,
    ENGLISH = 1,
    ITALIAN = 2,
    FRENCH = 3,
    POLISH = 4
  }

/// <summary>
/// This is int-backed. It must be, because Keep is 256 and does not fit a byte. Values count up
/// from 0 except where three members reset the count: smallTree, stump1 and normal_sign.
/// </summary>
public enum MapObject
{
    Nothing = 0,
    bigStone_1,
    bigStone_2,
    bigStone_3,
    bigStone_4,
    bigStone_5,
    bigStone_6,
    bigStone_7,
    bigStone_8,
    stone_1,
    stone_2,
    stone_3,
    stone_4,
    smallReef,
    middleReef,
    middleBigReef,
    bigReef,
    boundaryStone_5,
    boundaryStone_6,
    boundaryStone_7,
    boundaryStone_8,
    smallStone_1,
    smallStone_2,
    smallStone_3,
    smallStone_4,
    smallStone_5,
    smallStone_6,
    smallStone_7,
    smallStone_8,
    wreckage_1,
    wreckage_2,
    wreckage_3,
    wreckage_4,
    wreckage_5,
    grave,
    smallPlant_1,
    smallPlant_2,
    smallPlant_3,
    mushroom_1,
    mushroom_2,
    mushroom_3,
    treeStump_1,
    treeStump_2,
    deadTree_1,
    deadTree_2,
    cactus_1,
    cactus_2,
    cactus_3,
    cactus_4,
    bones,
    smallFlower_1,
    smallFlower_2,
    smallFlower_3,
    smallBush_1,
    smallBush_2,
    smallBush_3,
    smallBush_4,
    Bush_1,
    Bush_2,
    Bush_3,
    Bush_4,
    Bush_5,
    reed_1,
    reed_2,
    reed_3,
    reed_4,
    reed_5,
    reed_6,
    birchTree_1,
    birchTree_2,
    elmTree_1,
    elmTree_2,
    oakTree,
    treeStableBigstamm,
    Tree_Birch_1,
    treesplitbutonlyonesmallstamm,
    Tree_Birch_2,
    Tree_Birch_3,
    palmTree_1,
    palmTree_2,
    Tree_Birch_4,
    treesplitbutonlyonesmallstamm2,
    /// <summary>
    /// C# is case-sensitive, so this lowercase nothing (82) is a different member from Nothing (0).
    /// </summary>
    nothing,
    /// <summary>
    /// The count jumps from 82 to 84 here, so 83 has no name.
    /// </summary>
    smallTree = 84,
    /// <summary>
    /// This continues from smallTree: wheat_stage_1 is 85, wheat_stage_9 is 93, wine_stage_1 is 94
    /// and rice_stage_1 is 102.
    /// </summary>
    wheat_stage_1,
    wheat_stage_2,
    wheat_stage_3,
    wheat_stage_4,
    wheat_stage_5,
    wheat_stage_6,
    wheat_stage_7,
    wheat_stage_8,
    wheat_stage_9,
    wine_stage_1,
    wine_stage_2,
    wine_stage_3,
    wine_stage_4,
    wine_stage_5,
    wine_stage_6,
    wine_stage_7,
    wine_stage_8,
    rice_stage_1,
    rice_stage_2,
    rice_stage_3,
    rice_stage_4,
    rice_stage_5,
    rice_stage_6,
    rice_stage_7,
    rice_stage_8,
    rice_stage_9,
    rice_stage_10,
    Red_sign,
    stick,
    shipPlanks,
    /// <summary>
    /// buildStone_1 through buildStone_12 are 115 to 126, and buildStone_13 is 127. These are the
    /// same numbers ObjectIds uses for StonesStart, StonesEnd and StonesCrumbs.
    /// </summary>
    buildStone_1,
    buildStone_2,
    buildStone_3,
    buildStone_4,
    buildStone_5,
    buildStone_6,
    buildStone_7,
    buildStone_8,
    buildStone_9,
    buildStone_10,
    buildStone_11,
    buildStone_12,
    buildStone_13,
    /// <summary>
    /// Stumps run from 208 (stump1) to 214 (stump5).
    /// </summary>
    stump1 = 208,
    bigStump,
    stump2,
    stump3,
    stump4,
    palmStump,
    stump5,
    /// <summary>
    /// Signs run from 232 to 242, with each resource having a one-sign and a three-sign member in
    /// turn. For example, iron_one_sign is 235.
    /// </summary>
    normal_sign = 232,
    coal_one_sign ,
    coal_three_sign,
    iron_one_sign ,
    iron_three_sign,
    gold_one_sign , 
    gold_three_sign,
    gem_one_sign, 
    gem_three_sign ,
    sulfur_one_sign ,
    sulfur_three_sign ,
    burningTree1,
    burningTree2,
    burningTree3,
    burningTree4,
    honeyNoBees,
    honeyOneBees,
    honeyTwoBees,
    honeyTreeBees,
    honeyFourBees,
    honeyFiveBees,
    honeySixBees,
    borderStoneOfPlayer,
    /// <summary>
    /// flagOfPlayer works out to 255, the last value that fits a byte, so Keep at 256 sits just
    /// past it.
    /// </summary>
    flagOfPlayer ,
    Keep = 256
}

/// <summary>
/// The enum is byte-backed and laid out in blocks of 16 that start at the ResourceType bases. A
/// resource's value is its base plus its amount.
/// </summary>
public enum MapResource : byte
{
    Nothing = 0,
    /// <summary>
    /// Fish has no amount-0 member because 0 is Nothing. FISH_1 through FISH_15 are 1 to 15.
    /// </summary>
    FISH_1,
    FISH_2,
    FISH_3,
    FISH_4,
    FISH_5,
    FISH_6,
    FISH_7,
    FISH_8,
    FISH_9,
    FISH_10,
    FISH_11,
    FISH_12,
    FISH_13,
    FISH_14,
    FISH_15,
    COAL_0,
    COAL_1,
    COAL_2,
    COAL_3,
    COAL_4,
    COAL_5,
    COAL_6,
    COAL_7,
    COAL_8,
    COAL_9,
    COAL_10,
    COAL_11,
    COAL_12,
    COAL_13,
    COAL_14,
    COAL_15,
    /// <summary>
    /// IRON_0 is 32, which equals ResourceType.IRON. Likewise IRON_5 is 32 + 5 = 37.
    /// </summary>
    IRON_0,
    IRON_1,
    IRON_2,
    IRON_3,
    IRON_4,
    IRON_5,
    IRON_6,
    IRON_7,
    IRON_8,
    IRON_9,
    IRON_10,
    IRON_11,
    IRON_12,
    IRON_13,
    IRON_14,
    IRON_15,
    GOLD_0,
    GOLD_1,
    GOLD_2,
    GOLD_3,
    GOLD_4,
    GOLD_5,
    GOLD_6,
    GOLD_7,
    GOLD_8,
    GOLD_9,
    GOLD_10,
    GOLD_11,
    GOLD_12,
    GOLD_13,
    GOLD_14,
    GOLD_15,
    GEM_0,
    GEM_1,
    GEM_2,
    GEM_3,
    GEM_4,
    GEM_5,
    GEM_6,
    GEM_7,
    GEM_8,
    GEM_9,
    GEM_10,
    GEM_11,
    GEM_12,
    GEM_13,
    GEM_14,
    GEM_15,
    SULFUR_0,
    SULFUR_1,
    SULFUR_2,
    SULFUR_3,
    SULFUR_4,
    SULFUR_5,
    SULFUR_6,
    SULFUR_7,
    SULFUR_8,
    SULFUR_9,
    SULFUR_10,
    SULFUR_11,
    SULFUR_12,
    SULFUR_13,
    SULFUR_14,
    SULFUR_15,
    /// <summary>
    /// Keep is 255, at the top of the byte range and beyond the last block, which ends at SULFUR_15
    /// = 95.
    /// </summary>
    Keep = 255
}

/// <summary>
/// Movement modes numbered 0 to 5 by declaration order.
/// </summary>
public enum MoveMode
{
  DEFAULT,
  APPEND_WAYPOINT,
  PATROL_OR_PERFORM_ACTION_AT_TARGET,
  NO_ATTACKING,
  NO_ATTACKING_AT_FIRST_THEN_TRANSITION_TO_DEFAULT,
  MOVE_MODE_5
}

  /// <summary>
  /// Numeric ranges over MapObject values. TreesStart (68) is birchTree_1, and the stone range 115
  /// to 127 matches the buildStone members.
  /// </summary>
  public enum ObjectIds
  {
    TreesStart = 68,
    TreesEnd = 83,
    StonesStart = 115,
    StonesEnd = 126,
    StonesCrumbs = 127
  }

  public enum Objects
  {
    Stones,
    Wood
  }

  [StructLayout(LayoutKind.Explicit, Size = 14, Pack = 4)]
  public struct Pile
  {
      /// <summary>
      /// This raw byte is compared with ItemType by casting.
      /// </summary>
      [FieldOffset(0)]
      public byte itemType;
      [FieldOffset(1)]
      public byte itemCount;
      [FieldOffset(2)]
      public byte itemCountReservedForPickup;
      [FieldOffset(3)]
      public byte itemCountReservedForDelivery;
      /// <summary>
      /// This raw byte matches a PileType value. PileType is byte-backed, so a direct cast works.
      /// </summary>
      [FieldOffset(4)]
      public byte pileType;
      /// <summary>
      /// Byte 5 is not mapped by any field. coord starts at offset 6, inside the 14-byte Size.
      /// </summary>
      [FieldOffset(6)]
      public Coord coord;
  }

  /// <summary>
  /// This is byte-backed. STORAGE_SLOT is 0, and the other three kinds take 252 to 254.
  /// </summary>
  public enum PileType : byte
  {
      INPUT_SLOT_FOR_BUILDING = 253,
      PILE_ON_MAP = 254,
      INPUT_SLOT_FOR_TRADE = 252,
      STORAGE_SLOT = 0
  }

  public struct Piles
  {
      /// <summary>
      /// On marshalling, this reads 32000 consecutive Pile records inline. Because the field is a
      /// managed array, the struct is not blittable.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32000)]
      public Pile[] piles;
  }

  /// <summary>
  /// The explicit Size of 328 fixes the record length. Bytes not named by a field, such as 24 to
  /// 139, are not mapped.
  /// </summary>
  [StructLayout(LayoutKind.Explicit, Size = 328, Pack = 4)]
  public struct Player
  {
      /// <summary>
      /// This is read as a 4-byte unsigned value at offset 0. That fills bytes 0 to 3, so race can
      /// begin at 4.
      /// </summary>
      [FieldOffset(0)]
      [MarshalAs(UnmanagedType.U4)]
      public PlayerType type;
      /// <summary>
      /// This is a single byte at offset 4. team starts at 12, so bytes 5 to 11 are unmapped.
      /// </summary>
      [FieldOffset(4)]
      [MarshalAs(UnmanagedType.U1)]
      public Race race;
      [FieldOffset(12)]
      public uint team;
      [FieldOffset(16)]
      public int startX;
      [FieldOffset(20)]
      public int startY;
      [FieldOffset(140)]
      public int availableMana;
      /// <summary>
      /// Eight ints take 32 bytes, from 148 to 179. That ends right where the field at offset 180
      /// begins. Offsets, not declaration order, decide this, which is why the field at 144 can be
      /// declared after it.
      /// </summary>
      [FieldOffset(148)]
      public unsafe fixed int currentSpellCosts[8];
      [FieldOffset(144)]
      public int availableSoldierUpgradePoints;
      [FieldOffset(180)]
      public int requiredSoldierUpgradePointsForNextLevel;
      [FieldOffset(184)]
      public int madeSwordUpgrades;
      [FieldOffset(188)]
      public int madeBowUpgrades;
      [FieldOffset(192)]
      public int madeSpearUpgrades;
      /// <summary>
      /// 36 ushorts take 72 bytes, occupying offsets 220 to 291 inside the 328-byte record.
      /// </summary>
      [FieldOffset(220)]
      public unsafe fixed ushort goodCounts[36];

      /// <summary>
      /// The player's stock of an item type; 0 for a value outside the 36 counts.
      /// </summary>
      public unsafe int GetGoodCounts(ItemType itemType)
      {
          int index = (int)itemType;
          // Fixed buffers are not bounds-checked, so this test keeps reads inside the 36 slots.
          // For example, Honey (35) reads slot 35, while Any (255) returns 0. A cast 0 reads slot
          // 0, which no named ItemType uses.
          return index >= 0 && index < 36 ? goodCounts[index] : 0;
      }
  }

  /// <summary>
  /// Player.type reads this as a 4-byte unsigned value.
  /// </summary>
  public enum PlayerType
  {
      NONE = 0,
      HUMAN_PLAYER = 1,
      CPU_PLAYER = 2,
  }

  /// <summary>
  /// This is byte-backed to match Player.race, which is marshalled as U1. Random and Any take 255
  /// and 254.
  /// </summary>
  public enum Race : byte
  {
      Roman = 0,
      Egypt = 1,
      Asia = 2,
      Amazon = 3,
      Random = 255,
      Any = 254
  }

  /// <summary>
  /// These are the base values of the 16-wide MapResource blocks: add an amount from 0 to 15 to get
  /// a member.
  /// </summary>
  public enum ResourceType
  {
      FISH = 0,
      COAL = 16,
      IRON = 32,
      GOLD = 48,
      GEMS = 64,
      SULFUR = 80,
  }

  /// <summary>
  /// Eight Roman spells valued 0 to 7, matching the eight currentSpellCosts entries in Player.
  /// </summary>
  public enum RomanSpells
  {
      CONVERSION_OF_THE_BARBARIANS = 7,
      VANISHING_RESOURCES = 6,
      THE_MIDAS_TOUCH = 5,
      HEAVENLY_PRESENTS = 4,
      FESTERING_FEAR = 3,
      GORGEOUS_GROWTH = 2,
      GRASSLAND_GALORE = 1,
      THE_MAGIC_EYE = 0,
  }

/// <summary>
/// Byte-backed codes grouped by source item rather than numeric order, so for example IRON_TO_GONG
/// is 0x2F. Taken together, the members use every value from 0x01 to 0x32 exactly once.
/// </summary>
public enum SettingId : byte
{
    SETTING_ID_COAL_TO_IRON_SMELTER = 0x01,
    SETTING_ID_COAL_TO_GOLD_SMELTER = 0x02,
    SETTING_ID_COAL_TO_WEAPON_SMITH = 0x03,
    SETTING_ID_COAL_TO_TOOL_SMITH = 0x04,
    SETTING_ID_COAL_TO_DISTILLERY = 0x05,
    SETTING_ID_COAL_TO_POWDERHOUSE = 0x06,
    SETTING_ID_IRON_TO_WEAPON_SMITH = 0x07,
    SETTING_ID_IRON_TO_TOOL_SMITH = 0x08,
    SETTING_ID_IRON_TO_SHIPYARD = 0x09,
    SETTING_ID_IRON_TO_CATAPULT = 0x0A,
    SETTING_ID_IRON_TO_BALLISTA = 0x0B,
    SETTING_ID_IRON_TO_CANON = 0x0C,
    SETTING_ID_IRON_TO_GONG= 0x2F,
    SETTING_ID_WOOD_TO_CONSTRUCTION = 0x0D,
    SETTING_ID_WOOD_TO_SHIPYARD = 0x0E,
    SETTING_ID_WOOD_TO_CHARBURNER = 0x0F,
    SETTING_ID_WOOD_TO_CATAPULT = 0x2B,
    SETTING_ID_WOOD_TO_BALLISTA = 0x2C,
    SETTING_ID_WOOD_TO_CANON = 0x2D,
    SETTING_ID_WOOD_TO_GONG = 0x2E,
    SETTING_ID_LOG_TO_SAW = 0x12,
    SETTING_ID_LOG_TO_BALLISTA = 0x13,
    SETTING_ID_STONE_TO_CONSTRUCTION = 0x10,
    SETTING_ID_STONE_TO_CATAPULT = 0x11,
    SETTING_ID_HONEY_TO_SULFUR = 0x30,
    SETTING_ID_HONEY_TO_MEADMAKER = 0x31,
    SETTING_ID_RICE_TO_MINE = 0x14,
    SETTING_ID_RICE_TO_DESTILLERY = 0x15,
    SETTING_ID_GRAIN_TO_WINDMILL = 0x16,
    SETTING_ID_GRAIN_TO_PIGFARM = 0x17,
    SETTING_ID_GRAIN_TO_DONKEYFARM = 0x18,
    SETTING_ID_GRAIN_TO_BREWERY = 0x19,
    SETTING_ID_WATER_TO_BAKERY = 0x1A,
    SETTING_ID_WATER_TO_PIGFARM = 0x1B,
    SETTING_ID_WATER_TO_DONKEYFARM = 0x1C,
    SETTING_ID_WATER_TO_BREWERY = 0x1D,
    SETTING_ID_WATER_TO_HONEYFARM = 0x32,
    SETTING_ID_BREAD_TO_COAL = 0x1E,
    SETTING_ID_BREAD_TO_IRON = 0x1F,
    SETTING_ID_BREAD_TO_GOLD = 0x20,
    SETTING_ID_BREAD_TO_GEM = 0x21,
    SETTING_ID_BREAD_TO_SULFUR = 0x22,
    SETTING_ID_MEAT_TO_COAL = 0x23,
    SETTING_ID_MEAT_TO_IRON = 0x24,
    SETTING_ID_MEAT_TO_GOLD = 0x25,
    SETTING_ID_MEAT_TO_GEM = 0x26,
    SETTING_ID_FISH_TO_GOLD = 0x27,
    SETTING_ID_FISH_TO_COAL = 0x28,
    SETTING_ID_FISH_TO_IRON = 0x29,
    SETTING_ID_FISH_TO_GEM_MINE = 0x2A
}
}
