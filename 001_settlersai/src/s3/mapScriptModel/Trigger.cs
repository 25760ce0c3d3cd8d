/*
 * Describes one script trigger as strings: a condition variable with parameters, a comparison
 * operator and a value to compare against. The static tables list the recognized operators and
 * trigger function names, and the integer fields name positions in listOfTriggers, so GETMAPSIZE,
 * 47, selects "getMapSize()". Nothing links the table to the numbers except their order.
 */
namespace settlers_ai.s3.mapScriptModel
{
    public class Trigger
    {
        public int id;
        public string name;
        public string conditionVariable;
        public string parameters;
        public string operatorSign;
        public string comparingValue;
        /// <summary>
        /// Each two-character operator comes before its one-character prefix, so a search that
        /// stops at the first entry found in a string meets &gt;= before &gt;.
        /// </summary>
        public static string[] listOfOperators = new[] {"==",">=","<=", "!=", ">", "<","%"};
        /// <summary>
        /// Holds 53 names at positions 0 to 52, each matching a constant below; inserting or
        /// removing an entry shifts every later position, and all later constants must then be
        /// renumbered to match.
        /// </summary>
        public static string[] listOfTriggers = new[] { "gameTimeInSeconds()",
                                                            "hasGoods()",
                                                            "hasUnits()",
                                                            "hasUnitsInArea()" ,
                                                            "hasGoodsInArea()" ,
                                                            "hasBuilding()",
                                                            "hasBuildingInArea()",
                                                            "getPlayerOnPoint()" ,
                                                            "getPlayerCountOnTeam()" ,
                                                            "gameTimeInMinutes()" ,
                                                            "playerIsAI()" ,
                                                            "playerIsHuman()" ,
                                                            "hasSwordL1()" ,
                                                            "hasBowL1()" ,
                                                            "hasSpearL1()" ,
                                                            "hasSwordL2()" ,
                                                            "hasBowL2()" ,
                                                            "hasSpearL2()" ,
                                                            "hasSwordL3()" ,
                                                            "hasBowL3()",
                                                            "hasSpearL3()" ,
                                                            "getPlayerFaction()" ,
                                                            "getPlayerMana()" ,
                                                            "getPeaceTime()" ,
                                                            "availableStones()" ,
                                                            "availableTrees()" ,
                                                            "availableRiver()",
                                                            "availableFish()",
                                                            "availableCoal()" ,
                                                            "availableIron()" ,
                                                            "availableGold()" ,
                                                            "availableGems()" ,
                                                            "availableSulfur()" ,
                                                            "getUnits()" ,
                                                            "getUnitsInArea()" ,
                                                            "getAreaCapturedByPlayerInPercent()" ,
                                                            "getAvailableSoldierUpgradePoints()" ,
                                                            "getRequiredSoldierUpgradePointsForNextLevel()",
                                                            "madeSwordUpgrades()" ,
                                                            "madeBowUpgrades()" ,
                                                            "madeSpearUpgrades()" ,
                                                            "getCurrentSpellCosts()" ,
                                                            "getPlayerCountInGame()" ,
                                                            "getTeamCountInGame()" ,
                                                            "getCombatPowerOfPlayer()" ,
                                                            "getCombatPowerTeam()" ,
                                                            "getTeamOfPlayer()" ,
                                                            "getMapSize()" ,
                                                            "" ,
                                                            "getBuildingsInArea()" ,
                                                            "playerIsAlive()",
                                                            "playerWasAlive()",
                                                            "getGoods()",};

        /// <summary>
        /// These are static readonly rather than const, so they are not constant expressions and
        /// cannot serve as case labels in a switch; they can be compared in if chains.
        /// </summary>
        public static readonly int GAMETIMEINSECONDS = 0;
        public static readonly int HASGOODS = 1;
        public static readonly int HASUNITS = 2;
        public static readonly int HASUNITSINAREA = 3;
        public static readonly int HASGOODSINAREA = 4;
        /// <summary>
        /// Constant names do not always repeat the table text: HASBUILDINGS is position 5,
        /// "hasBuilding()", and HASBUILDINGSINAREA is "hasBuildingInArea()".
        /// </summary>
        public static readonly int HASBUILDINGS = 5;
        public static readonly int HASBUILDINGSINAREA = 6;
        /// <summary>
        /// GETPLAYERNUMBERONPOINT points at "getPlayerOnPoint()".
        /// </summary>
        public static readonly int GETPLAYERNUMBERONPOINT = 7;
        public static readonly int GETPLAYERCOUNTONTEAM = 8;
        public static readonly int GAMETIMEINMINUTES = 9;
        public static readonly int PLAYERISAI = 10;
        public static readonly int PLAYERISHUMAN = 11;
        /// <summary>
        /// Positions 12 to 20 run in sword, bow, spear order for each level 1 to 3, so the sword
        /// for level n sits at 12 + 3·(n−1); level 3 gives 18.
        /// </summary>
        public static readonly int HASSWORDL1 = 12;
        public static readonly int HASBOWL1 = 13;
        public static readonly int HASSPEARL1 = 14;
        public static readonly int HASSWORDL2 = 15;
        public static readonly int HASBOWL2 = 16;
        public static readonly int HASSPEARL2 = 17;
        public static readonly int HASSWORDL3 = 18;
        public static readonly int HASBOWL3 = 19;
        public static readonly int HASSPEARL3 = 20;
        public static readonly int GETPLAYERFACTION = 21;
        public static readonly int GETPLAYERMANA = 22;
        public static readonly int GETPEACETIME = 23;
        /// <summary>
        /// The GETAVAILABLE constants map to table entries without the get prefix; for example,
        /// GETAVAILABLESTONES is "availableStones()".
        /// </summary>
        public static readonly int GETAVAILABLESTONES = 24;
        public static readonly int GETAVAILABLETREES = 25;
        public static readonly int GETAVAILABLERIVER = 26;
        public static readonly int GETAVAILABLEFISH = 27;
        public static readonly int GETAVAILABLECOAL = 28;
        public static readonly int GETAVAILABLEIRON = 29;
        public static readonly int GETAVAILABLEGOLD = 30;
        public static readonly int GETAVAILABLEGEMS = 31;
        public static readonly int GETAVAILABLESULFUR = 32;
        public static readonly int GETUNITS = 33;
        public static readonly int GETUNITSINAREA = 34;
        public static readonly int GETAREACAPTUREDBYPLAYERINPERCENT = 35;
        public static readonly int GETAVAILABLESOLDIERUPGRADEPOINTS = 36;
        public static readonly int GETREQUIREDSOLDIERUPGRADEPOINTSFORNEXTLEVEL = 37;
        /// <summary>
        /// Positions 38 to 40 follow the same sword, bow, spear order as 12 to 20.
        /// </summary>
        public static readonly int MADESWORDUPGRADES = 38;
        public static readonly int MADEBOWUPGRADES = 39;
        public static readonly int MADESPEARUPGRADES = 40;
        public static readonly int GETCURRENTSPELLCOSTS = 41;
        public static readonly int GETPLAYERCOUNTINGAME = 42;
        public static readonly int GETTEAMCOUNTINGAME = 43;
        public static readonly int GETCOMBATPOWEROFPLAYER = 44;
        public static readonly int GETCOMBATPOWERTEAM = 45;
        public static readonly int GETTEAMOFPLAYER = 46;
        public static readonly int GETMAPSIZE = 47;
        public static readonly int HASBEACONINAREA = 48;
        public static readonly int GETBUILDINGSINAREA = 49;
        public static readonly int PLAYERISALIVE = 50;
        public static readonly int PLAYERWASALIVE = 51;
        /// <summary>
        /// This is the last entry; its value 52 equals listOfTriggers.Length - 1.
        /// </summary>
        public static readonly int GETGOODS = 52;
    }
}
