/*
 * Checks whether one map-script parameter value is acceptable, and maps script action and trigger
 * names to the ordered lists of parameter names they take. checkPossibleValuesForParam picks a
 * rule from the parameter's name. The rule is a fixed word list, an integer range, a member name
 * of one of the game enums, or a name that must already exist among the polygons, triggers or
 * conditions of the MapExtension passed in. The four neededParameters methods compare an action or
 * trigger name with entries of ScriptAction.listOfActions or Trigger.listOfTriggers and return a
 * semicolon-separated string of parameter names, many of which are keys that
 * checkPossibleValuesForParam tests. Every member is static and keeps no state, so calls may come
 * in any order, and results depend only on the arguments and the model's current lists.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.s3.api;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel
{
    /// <summary>
    /// Has only static members and no fields, so a changed rule or list takes effect on the very
    /// next call without any reset.
    /// </summary>
    public class Parameters
    {
        /// <summary>
        /// Returns true only when value fits the rule chosen by paramName. Every branch that does
        /// not return true drops to the final return false, so an unknown parameter name, a number
        /// outside its range, or text that fails to parse all give false rather than an exception.
        /// Comparisons use Equals or ==, which are ordinal and case-sensitive, so 'true' is
        /// rejected where 'True' passes. model is read only by the AREAName, PATHName, point-name,
        /// variable and ConditionNames branches, so other parameters can be checked against any
        /// model.
        /// </summary>
        public static bool checkPossibleValuesForParam(string paramName, string value, MapExtension model)
        {
            // Filename and Group share one rule and are tested before the else-if chain, so this
            // branch returns either way. value is dereferenced directly, so it must not be null
            // here.
            if (paramName == "Filename" || paramName == "Group")
            {
                // The value must be at most 200 characters and contain neither the '..' sequence
                // nor any of the listed characters. For example 'intro.wav' passes, while
                // 'sounds/intro.wav' fails on the slash and 'a..b' fails on the double dot.
                return value.Length <= 200 && !value.Contains("..") && !value.Contains("<") && !value.Contains(">") && !value.Contains(":") && !value.Contains("/") && !value.Contains("\\") && !value.Contains("|") && !value.Contains("?") && !value.Contains("*") && !value.Contains("\"");
            }
            // An area reference is matched by exact name against polygons whose type is TYPE_AREA
            // only, so a point or path with the same name does not satisfy it.
            if (paramName.Equals("AREAName"))
            {
                // The _NULL keyword is accepted before any polygon lookup, so it passes even when
                // the model holds no areas at all.
                if (value.Equals("_NULL"))
                {
                    return true;
                }
                // The loop returns on the first matching area. With no match it leaves the chain
                // and reaches the final return false.
                foreach (Polygon p in model.polygons)
                {
                    if (p.type == Polygon.TYPE_AREA)
                    {
                        if (p.name.Equals(value))
                        {
                            return true;
                        }
                        // A single leading '!' is accepted in front of an existing area name. With
                        // an area called Base, both 'Base' and '!Base' pass, while '!Other' fails
                        // unless an area named Other exists. Only one character is stripped, so
                        // '!!Base' compares '!Base' with each area name and fails unless an area
                        // is itself named '!Base'.
                        if (value.StartsWith("!") && p.name.Equals(value.Substring(1)))
                        {
                            return true;
                        }
                    }
                }
            }
            else if (paramName.Equals("loadAreaAtRuntime") || paramName.Equals("fixTerrain"))
            {
                // Both flags accept only the exact words True and False, the spelling that
                // bool.ToString produces, so 'true', 'FALSE' or '1' are rejected.
                if (value.Equals("True") || value.Equals("False"))
                {
                    return true;
                }
            }
            else if (paramName.Equals("PATHName"))
            {
                // Paths are matched by exact name among TYPE_PATH polygons. Unlike AREAName there
                // is no '!' form and no _NULL keyword, so an empty model rejects every path name.
                foreach (Polygon p in model.polygons)
                {
                    if (p.type == Polygon.TYPE_PATH)
                    {
                        if (p.name.Equals(value))
                        {
                            return true;
                        }
                    }
                }
            }
            else if (paramName.Equals("POINTName") || paramName.Equals("continentConnectPOINTName") || paramName.Equals("continentConnectPOINTName1") || paramName.Equals("continentConnectPOINTName2"))
            {
                // All four point parameter names share this rule: the value must exactly equal the
                // name of a TYPE_POINT polygon in the model.
                foreach (Polygon p in model.polygons)
                {
                    if (p.type == Polygon.TYPE_POINT)
                    {
                        if (p.name.Equals(value))
                        {
                            return true;
                        }
                    }
                }
            }
            else if (paramName.Equals("Language"))
            {
                try
                {
                    // Enum.Parse without an ignoreCase argument is case-sensitive and throws on an
                    // unknown name or a null value. The empty catch turns that into the final
                    // false. Only whether parsing succeeds matters, because the parsed value is
                    // never read. Most enum-backed parameters below follow this same pattern.
                    Language temp = (Language)Enum.Parse(typeof(Language), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("EnabledOrDisabled"))
            {
                // Only the exact words Enabled and Disabled are accepted, case-sensitive.
                if (value.Equals("Enabled") || value.Equals("Disabled"))
                {
                    return true;
                }
            }
            else if (paramName.Equals("Loop"))
            {
                // Same True/False rule as loadAreaAtRuntime and fixTerrain, kept as its own
                // branch.
                if (value.Equals("True") || value.Equals("False"))
                {
                    return true;
                }
            }
            else if (paramName.Equals("UnitsToSelectType"))
            {
                // Selection types are a fixed array of 15 names rather than an enum parse, so
                // adding a selectable type means extending this array. LINQ Contains matches
                // exactly, so 'sword' fails where 'Sword' passes.
                return new string[] { "Any", "CommandableUnit", "Sword", "SwordLevel2", "SwordLevel3", "Bow", "BowLevel2", "BowLevel3", "Spear", "SpearLevel2", "SpearLevel3", "Geologist", "Thief", "Pioneer", "Priest" }.Contains(value);
            }
            else if (paramName.Equals("Unit") || paramName.Equals("UnitType") || paramName.Equals("UnitTypes"))
            {
                try
                {
                    // Unit, UnitType and UnitTypes accept any SettlerType member name. Unlike the
                    // building parameters, there is no 'Any' keyword here.
                    SettlerType sts = (SettlerType)Enum.Parse(typeof(SettlerType), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("UnitTypeTo") || paramName.Equals("UnitTypeFrom"))
            {
                try
                {
                    SettlerType sts = (SettlerType)Enum.Parse(typeof(SettlerType), value);

                    // Conversion source and target accept every SettlerType name except TowerDoor.
                    // Parsing must succeed first, and then the text itself is compared with
                    // TowerDoor's name, so 'TowerDoor' parses and still returns false.
                    return !SettlerType.TowerDoor.ToString().Equals(value);
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("Good") || paramName.Equals("Goods"))
            {
                try
                {
                    // Good and Goods accept any ItemType member. WeaponOrTool further down narrows
                    // ItemType to a fixed subset.
                    ItemType bld = (ItemType)Enum.Parse(typeof(ItemType), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("VARIABLENames") || paramName.Equals("Variable") || paramName.Equals("Result") || paramName.Equals("VariableOrAmount"))
            {
                // Variable-style parameters must equal the name of an entry in model.triggers,
                // compared exactly. The first matching trigger returns true.
                foreach (Trigger t in model.triggers)
                {
                    if (t.name.Equals(value))
                    {
                        return true;
                    }
                }
                // VariableOrAmount alone also accepts a literal number once no trigger name
                // matched. A non-negative Int32 passes: '5' passes, '-1' parses but fails the
                // check, and '3000000000' overflows Int32, throws, and ends in false. Names are
                // checked first, so a trigger whose name is numeric matches by name before this
                // numeric path runs.
                if (paramName.Equals("VariableOrAmount"))
                {
                    try
                    {
                        if (Int32.Parse(value) >= 0)
                        {
                            return true;
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            else if (paramName.Equals("ConditionNames"))
            {
                // ConditionNames must equal the name of an entry in model.conditions. No literal
                // or keyword alternative exists.
                foreach (Condition t in model.conditions)
                {
                    if (t.name.Equals(value))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("MathOperator"))
            {
                // The value must be exactly one of the five arithmetic symbols, so spaced or
                // longer text such as ' +' or '**' fails.
                return value == "+" || value == "-" || value == "*" || value == "/" || value == "%";
            }
            else if (paramName.Equals("ConstructionState") || paramName.Equals("ConstructionStates"))
            {
                try
                {
                    // Any ConstructionState member name passes directly.
                    ConstructionState cs = (ConstructionState)Enum.Parse(typeof(ConstructionState), value);
                    return true;
                }
                catch (Exception e)
                {
                    // The three keywords Any, NotFinished and NotStarted are examined only after
                    // Enum.Parse threw, which happens when they are not enum members. If one of
                    // them is a member, it already passed in the try, so it is accepted either
                    // way. The null test is needed because a null value also lands in this catch.
                    if (value != null && (value.Equals("Any") || value.Equals("NotFinished") || value.Equals("NotStarted")))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("Player") || paramName.Equals("PlayerToAttack") || paramName.Equals("AIPlayer") || paramName.Equals("TargetPlayer"))
            {
                try
                {
                    // Player numbers must be between 1 and 20 inclusive. '1' and '20' pass, while
                    // '0' and '21' parse and then fall through to false.
                    int tmp = Int32.Parse(value);
                    if (tmp > 0 && tmp <= 20)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // 'Any' can be reached only here, because Int32.Parse throws on it.
                    // Int32.Parse throws for null as well, which is why value is null-checked
                    // before Equals.
                    if (value != null && value.Equals("Any"))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("Team"))
            {
                try
                {
                    // Team differs from Player only in also allowing 0, giving the range 0 to 20
                    // plus the 'Any' keyword.
                    int tmp = Int32.Parse(value);
                    if (tmp >= 0 && tmp <= 20)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    if (value != null && value.Equals("Any"))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("MinValue") || paramName.Equals("MaxValue") || paramName.Equals("BuildingPriority") || paramName.Equals("TextSize"))
            {
                try
                {
                    // These four share the range 1 to 65535 inclusive: '1' and '65535' pass, while
                    // '0' and '65536' fail.
                    int tmp = Int32.Parse(value);
                    if (tmp > 0 && tmp <= 65535)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("Amount") || paramName.Equals("Duration"))
            {
                try
                {
                    // Amount and Duration allow 1 to 999. The upper comparison is strict, so '999'
                    // passes and '1000' fails.
                    int tmp = Int32.Parse(value);
                    if (tmp > 0 && tmp < 1000)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("AmountWithZero"))
            {
                try
                {
                    // Same upper bound as Amount but starting at zero: '0' passes and '1000'
                    // fails.
                    int tmp = Int32.Parse(value);
                    if (tmp >= 0 && tmp < 1000)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("Health") || paramName.Equals("CurrentHealth"))
            {
                try
                {
                    // Health may be negative. Accepted values run from -65535 up to 65534 because
                    // the upper comparison is strict, so '-65535' passes and '65535' fails.
                    int tmp = Int32.Parse(value);
                    if (tmp >= -65535 && tmp < 65535)
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("CurrentHealthOperator"))
            {
                // The value must be exactly one of the five comparison tokens. '!=' and a single
                // '=' are not among them.
                return value == ">" || value == ">=" || value == "==" || value == "<" || value == "<=";
            }
            else if (paramName.Equals("HealthSetMode"))
            {
                // Only the exact words Absolute or Relative are accepted.
                return value == "Absolute" || value == "Relative";
            }
            else if (paramName.Equals("Spell"))
            {
                try
                {
                    // A spell name is tried against four spell enums in turn, AmazonSpells, then
                    // RomanSpells, then AsiaSpells, then EgyptSpells. Each later attempt sits in
                    // the previous attempt's catch. The first enum that parses the name returns
                    // true, and only a name that none of the four knows reaches the final false.
                    AmazonSpells temp = (AmazonSpells)Enum.Parse(typeof(AmazonSpells), value);
                    return true;
                }
                catch (Exception e)
                {
                    try
                    {
                        RomanSpells temp = (RomanSpells)Enum.Parse(typeof(RomanSpells), value);
                        return true;
                    }
                    catch (Exception e1)
                    {
                        try
                        {
                            AsiaSpells temp = (AsiaSpells)Enum.Parse(typeof(AsiaSpells), value);
                            return true;
                        }
                        catch (Exception e2)
                        {
                            try
                            {
                                EgyptSpells temp = (EgyptSpells)Enum.Parse(typeof(EgyptSpells), value);
                                return true;
                            }
                            catch (Exception e3)
                            {
                            }
                        }
                    }
                }
            }
            else if (paramName.Equals("Building") || paramName.Equals("OtherBuilding") || paramName.Equals("TargetBuilding") || paramName.Equals("Buildings") || paramName.Equals("AnyOtherBuilding"))
            {
                try
                {
                    // All five building parameter names accept any BuildingType member or the
                    // keyword 'Any'. The keyword is examined only after parsing failed, and the
                    // null test covers a null value that also lands in the catch.
                    BuildingType bld = (BuildingType)Enum.Parse(typeof(BuildingType), value);
                    return true;
                }
                catch (Exception e)
                {
                    if (value != null && value.Equals("Any"))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("ShipyardBuildings"))
            {
                try
                {
                    BuildingType bld = (BuildingType)Enum.Parse(typeof(BuildingType), value);
                    // Only Shipyard and LandingPlace pass. Any other valid building name parses
                    // and then returns false.
                    return bld == BuildingType.Shipyard || bld == BuildingType.LandingPlace;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("TradeBuildings"))
            {
                try
                {
                    BuildingType bld = (BuildingType)Enum.Parse(typeof(BuildingType), value);
                    // Only Market or LandingPlace pass, so LandingPlace is valid for both
                    // ShipyardBuildings and TradeBuildings.
                    return bld == BuildingType.Market || bld == BuildingType.LandingPlace;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("SoldierType"))
            {
                try
                {
                    // Any SoldierType member passes, with no keyword alternative.
                    SoldierType bld = (SoldierType)Enum.Parse(typeof(SoldierType), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("TowerBuilding"))
            {
                try
                {
                    BuildingType bld = (BuildingType)Enum.Parse(typeof(BuildingType), value);
                    // Only the three towers Fortress, BigTower and SmallTower pass. Any other
                    // BuildingType parses and returns false.
                    return bld == BuildingType.Fortress || bld == BuildingType.BigTower || bld == BuildingType.SmallTower;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("WeaponOrTool"))
            {
                try
                {
                    ItemType bld = (ItemType)Enum.Parse(typeof(ItemType), value);
                    // Ten ItemType members count here. Any other valid item parses and then
                    // returns false, so Good accepts a wider set than WeaponOrTool.
                    return bld == ItemType.Ax || bld == ItemType.Hammer || bld == ItemType.Pickaxe
                              || bld == ItemType.Saw || bld == ItemType.FishingRod || bld == ItemType.Scythe
                              || bld == ItemType.Shovel || bld == ItemType.Swords || bld == ItemType.Bows
                              || bld == ItemType.Spears;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("Faction"))
            {
                try
                {
                    Race fct = (Race)Enum.Parse(typeof(Race), value);
                    // Faction rejects both Race.Any and Race.Random, so only a concrete race
                    // passes.
                    return fct != Race.Any && fct != Race.Random;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("AnyFaction"))
            {
                try
                {
                    Race fct = (Race)Enum.Parse(typeof(Race), value);
                    // AnyFaction keeps Race.Any and rejects only Race.Random.
                    return fct != Race.Random;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("SettlerState"))
            {
                try
                {
                    // Any SettlerState member passes.
                    SettlerState stt = (SettlerState)Enum.Parse(typeof(SettlerState), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("ProductionPercent"))
            {
                try
                {
                    // Reassigning value changes only this method's local reference. The caller's
                    // string is untouched, since Replace returns a new string.
                    value = value.Replace("%", "");
                    // The percentage is scaled to a step from 0 to 16 as value/100*16, truncated
                    // toward zero by the int cast. '50%' gives 8 and passes, '100' gives 16 and
                    // passes, and '110' gives 17.6, which truncates to 17 and fails. '-5' gives
                    // -0.8, which truncates to 0 and passes.
                    int tmp = (int)((float.Parse(value) / 100f) * 16f);
                    return tmp >= 0 && tmp <= 16;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("ProductionAmount"))
            {
                try
                {
                    int tmp = Int32.Parse(value);
                    // Only the upper bound of 20 is checked, so any Int32 at or below 20,
                    // negatives included, passes. Text that does not parse gives false.
                    return tmp <= 20;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("MoveMode"))
            {
                try
                {
                    // Any MoveMode member passes.
                    MoveMode mMode = (MoveMode)Enum.Parse(typeof(MoveMode), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("Number") || paramName.Equals("AmountPercent"))
            {
                try
                {
                    int tmp = Int32.Parse(value);
                    // Number and AmountPercent both allow 0 to 100 inclusive.
                    return tmp >= 0 && tmp <= 100;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("xOffset") || paramName.Equals("yOffset") || paramName.Equals("ThreatDistance"))
            {
                try
                {
                    int tmp = Int32.Parse(value);
                    // Offsets and ThreatDistance range from -768 to 768 inclusive: '-768' passes
                    // and '769' fails.
                    return tmp >= -768 && tmp <= 768;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("Strategy"))
            {
                // Only the exact words Closest or Random are accepted.
                return value == "Closest" || value == "Random";
            }
            else if (paramName.Equals("MaxDistance") || paramName.Equals("MinDistanceToSameBuilding"))
            {
                try
                {
                    int tmp = Int32.Parse(value);
                    // Distances are non-negative, from 0 to 768 inclusive, the same magnitude as
                    // the offset bound above.
                    return tmp >= 0 && tmp <= 768;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("PointPreference"))
            {
                // Fifteen fixed preference names are matched exactly rather than parsed from an
                // enum, so a new preference must be added to this expression.
                return value == "FieldsWithTree"
                || value == "FieldsWithStone"
                || value == "FieldsWithRiver"
                || value == "SupportsPlanting"
                || value == "SupportsFishing"
                || value == "SupportsGrain"
                || value == "SupportsRice"
                || value == "SupportsWine"
                || value == "SupportsTrees"
                || value == "SupportsPlank"
                || value == "ResourceTypeCOAL"
                || value == "ResourceTypeGEMS"
                || value == "ResourceTypeGOLD"
                || value == "ResourceTypeIRON"
                || value == "ResourceTypeSULFUR";
            }
            else if (paramName.Equals("MaxDiggingEffort"))
            {
                try
                {
                    // Digging effort allows 0 to 100 inclusive.
                    int tmp = Int32.Parse(value);
                    return tmp >= 0 && tmp <= 100;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("ResourceTarget"))
            {
                try
                {
                    // Any ImportantResources member passes.
                    ImportantResources ir = (ImportantResources)Enum.Parse(typeof(ImportantResources), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("newTerrain"))
            {
                try
                {
                    // Any TerrainType member passes.
                    TerrainType t = (TerrainType)Enum.Parse(typeof(TerrainType), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("newObject"))
            {
                try
                {
                    // Any MapObject member passes.
                    MapObject mo = (MapObject)Enum.Parse(typeof(MapObject), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            else if (paramName.Equals("newContinent"))
            {
                try
                {
                    // Any Int32 passes with no range check. Text that is not a number falls
                    // through to the keyword test in the catch.
                    int c = Int32.Parse(value);
                    return true;
                }
                catch (Exception e)
                {
                    // 'keep' and 'use' are compared after ToLower, so 'Keep' or 'USE' also pass.
                    // This branch and newHeight are the only case-insensitive checks in the
                    // method. ToLower runs inside the catch, so value must not be null here,
                    // because an exception from it would leave the method.
                    if (value.ToLower().Equals("keep") || value.ToLower().Equals("use"))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("newHeight"))
            {
                try
                {
                    // Any Int32 height passes. Otherwise only 'keep', in any letter case, is
                    // accepted.
                    int c = Int32.Parse(value);
                    return true;
                }
                catch (Exception e)
                {
                    if (value.ToLower().Equals("keep"))
                    {
                        return true;
                    }
                }
            }
            else if (paramName.Equals("newResource"))
            {
                try
                {
                    // Any MapResource member passes.
                    MapResource r = (MapResource)Enum.Parse(typeof(MapResource), value);
                    return true;
                }
                catch (Exception e)
                {
                }
            }
            // Reached by every check that did not return true and by any paramName with no branch
            // above.
            return false;
        }

        /// <summary>
        /// Returns a shorter parameter list for eight actions and an empty string for any other
        /// action. Seven of the lists are leading prefixes of what neededParametersForAction
        /// returns for the same action. For example, DEFEND gives
        /// Player;Player;AmountPercent;SoldierType here, while the full list continues with three
        /// ThreatDistance entries and Group. REMOVE_BUILDING is the exception: it uses Building
        /// instead of Buildings and omits the trailing VariableOrAmount.
        /// </summary>
        public static string neededParametersForActionCompat(string actionName)
        {
            // Actions are identified by ordinal, case-sensitive comparison with the string stored
            // at a ScriptAction index in listOfActions, so results depend on that list's contents.
            // Branches are tested top to bottom and the first match wins.
            if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.REMOVE_BUILDING]))
                return "Player;Building;AREAName;ConstructionState";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DEFEND]))
                return "Player;Player;AmountPercent;SoldierType";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_IN_AREA]))
                return "Player;UnitTypes;PATHName;Amount;MoveMode;AREAName;SettlerState";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS]))
                return "Player;UnitTypes;PATHName;Amount;MoveMode;SettlerState";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_TO_POINT]))
                return "Player;UnitTypes;POINTName;Amount;MoveMode;SettlerState";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_IN_AREA_TO_POINT]))
                return "Player;UnitTypes;POINTName;Amount;MoveMode;AREAName;SettlerState";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CREATE_POINT_FROM_UNIT_IN_AREA]))
                return "Player;UnitType;SettlerState;VariableOrAmount;AREAName;xOffset;yOffset;POINTName";
            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHAT_TEXT]))
                return "Player;Language;Text";
            // An action without an entry here yields an empty string, the same value
            // neededParametersForAction gives for parameterless actions such as STOP_AUDIO, so the
            // return alone does not separate the two cases.
            return "";
        }

            /// <summary>
            /// Returns the full, ordered parameter-name list for an action as one
            /// semicolon-separated string, and an empty string for an unknown action. A name's
            /// position is the parameter's position, and a name may repeat when an action takes
            /// several values of one kind. Player appears first and last for ATTACK_BY_DISTANCE,
            /// Variable three times for CHAT_TEXT, and POINTName twice for CHANGE_WORK_CENTER and
            /// CHANGE_TRADE_TARGET. Each repeated entry is validated independently by the same
            /// rule.
            /// </summary>
            public static string neededParametersForAction(string actionName)
        {
            // Each ScriptAction constant is tested once, top to bottom, by comparing actionName
            // with its listOfActions string. Several unit-moving and unit-selecting actions end
            // with the pair CurrentHealthOperator and CurrentHealth, so a health filter comes as
            // two adjacent parameters.
            if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SPAWN_UNIT]))
                return "Player;UnitType;POINTName;VariableOrAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SPAWN_GOOD]))
                return "Good;POINTName;VariableOrAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.PLACE_BUILDING]))
                return "Player;Building;POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.REMOVE_UNIT]))
                return "Player;UnitTypes;VariableOrAmount;AREAName;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.REMOVE_GOOD]))
                return "Player;Goods;VariableOrAmount;AREAName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.REMOVE_BUILDING]))
                return "Player;Buildings;AREAName;ConstructionState;VariableOrAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_BUILDING_FOR_PLAYER]))
                return "Player;Buildings";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_SPELL]))
                return "Player;Spell";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_UNIT]))
                return "Player;UnitTypes";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_BUILDING_FOR_PLAYER]))
                return "Player;Buildings";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_SPELL]))
                return "Player;Spell";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_UNIT]))
                return "Player;UnitTypes";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.GAME_LOOSE_FOR_TEAM]))
                return "Team";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.GAME_WIN_FOR_TEAM]))
                return "Team";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.REMOVE_CONDITION]))
                return "ConditionNames";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_VARIABLE]))
                return "VariableName;NewValue";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SPAWN_UNIT_MOVE_ON_PATH]))
                return "Player;UnitTypes;PATHName;Amount;MoveMode";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_IN_AREA]))
                return "Player;UnitTypes;PATHName;Amount;MoveMode;AREAName;SettlerState;CurrentHealthOperator;CurrentHealth";
            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHAT_TEXT]))
                return "Player;Language;Text;Variable;Variable;Variable";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_AI]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_AI]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ATTACK_BY_DISTANCE]))
                return "Player;UnitsToSelectType;Amount;Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ATTACK_BY_THREAT]))
                return "Player;Player;AmountPercent;SoldierType;ThreatDistance;ThreatDistance;ThreatDistance;Group";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DEFEND]))
                return "Player;Player;AmountPercent;SoldierType;ThreatDistance;ThreatDistance;ThreatDistance;Group";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.GAME_LOOSE_FOR_PLAYER]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.GAME_WIN_FOR_PLAYER]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS]))
                return "Player;UnitTypes;PATHName;Amount;MoveMode;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.TALK_TEXT]))
                return "Language;Text";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_BUILDING_FOR_TEAM]))
                return "Team;Building";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_BUILDING_FOR_TEAM]))
                return "Team;Building";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.GO_TO]))
                return "Condition;ActionNumber";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_GOOD_FOR_PLAYER]))
                return "Player;Goods";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_GOOD_FOR_PLAYER]))
                return "Player;Goods";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_GOOD_FOR_TEAM]))
                return "Team;Goods";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_GOOD_FOR_TEAM]))
                return "Team;Goods";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.PLAY_AUDIO]))
                return "Loop;Filename";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SHOW_PICTURE]))
                return "Duration;Filename";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.PLAY_VIDEO]))
                return "Filename";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SLEEP]))
                return "Duration";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.STOP_AUDIO]))
                return "";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.HIDE_PICTURE]))
                return "";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.STOP_VIDEO]))
                return "";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_HEALTH]))
                return "Player;UnitType;AREAName;Health;HealthSetMode;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DEFINE_PLAYER_ON_SPOT_AS_PLAYER]))
                return "POINTName;Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_TOWER_STAFFING]))
                return "Player;TowerBuilding;SoldierType;AmountWithZero";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_PRODUCTION_PERCENTAGE]))
                return "Player;WeaponOrTool;ProductionPercent";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_PRODUCTION_COUNT]))
                return "Player;WeaponOrTool;ProductionAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_STATUS]))
                return "POINTName;BuildingStatus";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_CONSTRUCTION_PRIORITY]))
                return "POINTName;BuildingPriority";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_WORK_CENTER]))
                return "POINTName;POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.RESET_WORK_RADIUS]))
                return "POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CONVERT_SETTLERS]))
                return "AREAName;Player;UnitTypeFrom;UnitTypeTo;VariableOrAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.UPDATE_STORAGE_SETTING]))
                return "Player;Good;EnabledOrDisabled";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.UPDATE_GOOD_DISTRIBUTION_SETTING]))
                return "Player;SettingID;ProductionPercent";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_TARGET]))
                return "POINTName;POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_STATUS]))
                return "NOTIMPLEMENTED";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_SOURCE]))
                return "POINTName;TradeSource";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_TRADE_COUNT]))
                return "POINTName;Good;TradeAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MAKE_SOLDIER_UPGRADE]))
                return "Player;SoldierType";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.UPDATE_AUTOMATIC_RECRUITING]))
                return "Player;EnabledOrDisabled";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.UPDATE_FIXED_RECRUITING]))
                return "Player;SoldierType;Amount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CAST_SPELL]))
                return "AREAName;POINTName;Spell";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_MAX_CONCURRENT_CONSTRUCTIONS]))
                return "Player;AnyFaction;Amount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_POINT]))
                return "Player;AnyFaction;Building;POINTName;MaxDistance";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_PREFERENCE]))
                return "Player;AnyFaction;Building;PointPreference;MaxDistance;MaxDiggingEffort;MinDistanceToSameBuilding";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_OTHER_BUILDING]))
                return "Player;AnyFaction;Building;OtherBuilding;MaxDistance;MaxDiggingEffort;MinDistanceToSameBuilding";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_EXPANSION_RESOURCE]))
                return "Player;AnyFaction;Building;MaxDistance;ResourceTarget";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.WAIT_FOR_BUILDING_QUEUE_TO_FINISH]))
                return "Player;AnyFaction;Building";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CRUSH_TOWERS_NOT_NEEDED]))
                return "Player;MaxDistance";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CRUSH_HOUSES_NOT_NEEDED]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MAYBE_REPLACE_WOODCUTTER]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MAYBE_REPLACE_STONE_CUTTER]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CAPTURE_AREA_WITH_PIOS])) 
                return "Player;AREAName;Amount;Variable;Strategy";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_RANDOM_NUMBER]))
                return "Variable;MinValue;MaxValue";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_TO_POINT]))
                return "Player;UnitTypes;POINTName;Amount;MoveMode;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_IN_AREA_TO_POINT]))
                return "Player;UnitTypes;POINTName;Amount;MoveMode;AREAName;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_STATUS_IN_AREA]))
                return "Player;AREAName;Buildings;ConstructionState;Amount;BuildingStatus";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_CONSTRUCTION_PRIORITY_IN_AREA]))
                return "Player;AREAName;Buildings;ConstructionState;Amount;BuildingPriority";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_WORKCENTER_IN_AREA]))
                return "Player;AREAName;Buildings;ConstructionState;Amount;PointPreference";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.RESET_WORK_RADIUS_IN_AREA]))
                return "Player;AREAName;Buildings;ConstructionState;Amount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_TARGET_IN_AREA_TO_BUILDING]))
                return "Player;AREAName;TradeBuildings;ConstructionState;Amount;TargetPlayer;TargetBuilding;xOffset;yOffset";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_TARGET_IN_AREA_TO_PREFERENCE]))
                return "Player;AREAName;TradeBuildings;ConstructionState;Amount;TargetPlayer;PointPreference;xOffset;yOffset";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGETRADESTATUSINAREA]))
                return "notimplemented";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_SOURCE_IN_AREA]))
                return "Player;AREAName;TradeBuildings;ConstructionState;VariableOrAmount;TradeSource";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_TRADE_COUNT_IN_AREA]))
                return "Player;AREAName;TradeBuildings;ConstructionState;Goods;TradeAmount";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_VARIABLE_MATH]))
                return "VariableOrAmount;VariableOrAmount;MathOperator;Result";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TEAM]))
                return "Player;Team";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SPAWN_UNIT_NEAR_BUILDING_IN_AREA]))
                return "Player;UnitType;VariableOrAmount;Building;ConstructionState;AnyOtherBuilding;MaxDistance;AREAName;xOffset;yOffset";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CREATE_POINT_FROM_BUILDING_IN_AREA]))
                return "Player;Building;ConstructionState;AnyOtherBuilding;MaxDistance;AREAName;xOffset;yOffset;POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CREATE_POINT_FROM_UNIT_IN_AREA]))
                return "Player;UnitType;SettlerState;VariableOrAmount;AREAName;xOffset;yOffset;POINTName;CurrentHealthOperator;CurrentHealth";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DEFEND_GROUP_RESET]))
                return "Player;Group";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_UNIT_OWNER]))
                return "Player;VariableOrAmount;AREAName;SettlerState;UnitTypes;CurrentHealthOperator;CurrentHealth;Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_UNIT_TYPE]))
                return "Player;VariableOrAmount;AREAName;SettlerState;UnitTypes;CurrentHealthOperator;CurrentHealth;UnitType";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING]))
                return "Player;VariableOrAmount;AREAName;ConstructionStates;Buildings;ConstructionState;Building";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.SET_ANTI_STUCK_SERVICE]))
                return "Player;EnabledOrDisabled";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.WRITE_TEXT_IN_AREA_WITH_OBJECTS]))
                return "Player;AREAName;Language;Text;Variable;Variable;Variable;newObject;TextSize;loadAreaAtRuntime";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CREATE_AREA_AROUND_POINT]))
                return "POINTName;AREAName;xOffset;yOffset";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TERRAIN_IN_AREA]))
                return "AREAName;newTerrain;newObject;newContinent;newResource;newHeight;continentConnectPOINTName1;continentConnectPOINTName2;fixTerrain";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.CHANGE_TERRAIN_AT_POINT]))
                return "POINTName;newTerrain;newObject;newContinent;newResource;newHeight;continentConnectPOINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.TELEPORT_UNITS_IN_AREA_TO_POINT]))
                return "AREAName;Player;UnitType;CurrentHealthOperator;CurrentHealth;SettlerState;VariableOrAmount;POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_AI_MILITARY_MANAGER]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_AI_MILITARY_MANAGER]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ENABLE_AI_TOWER_CRUSHING]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.DISABLE_AI_TOWER_CRUSHING]))
                return "Player";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.PLACE_PLANKS]))
                return "Player;AREAName;VariableOrAmount;ShipyardBuildings";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.TELEPORT_GOODS]))
                return "Player;AREAName;Goods;VariableOrAmount;POINTName";

            else if (actionName.Equals(ScriptAction.listOfActions[ScriptAction.ADD_UNITS_TO_SHIP_FROM_AREA]))
                return "AREAName;Player;UnitType;CurrentHealthOperator;CurrentHealth;SettlerState;VariableOrAmount";

            // Reached only when no action string matched. STOP_AUDIO, HIDE_PICTURE and STOP_VIDEO
            // also return an empty string, but through their own branches.
            return "";
        }

        /// <summary>
        /// Returns a shorter parameter list for six triggers and an empty string for any other.
        /// Each list is a leading prefix of what neededParametersForVariable gives for the same
        /// trigger. For example, HASBUILDINGS yields Player;Building;Amount here and
        /// Player;Building;Amount;ConstructionState there, and HASUNITS here lacks the trailing
        /// CurrentHealthOperator and CurrentHealth pair.
        /// </summary>
        public static string neededParametersForVariableCompat(string conditionVariable)
        {
            // A trigger is identified by ordinal comparison with the string stored at its index in
            // Trigger.listOfTriggers, and the first match wins.
            if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASUNITS]))
                return "Player;UnitType;Amount;SettlerState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASUNITSINAREA]))
                return "Player;UnitType;Amount;AREAName;SettlerState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETUNITS]))
                return "Player;UnitType;SettlerState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETUNITSINAREA]))
                return "Player;UnitType;AREAName;SettlerState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBUILDINGS]))
                return "Player;Building;Amount";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBUILDINGSINAREA]))
                return "Player;Building;Amount;AREAName";

            // Any trigger not listed above gives an empty string.
            return "";
        }

        /// <summary>
        /// Returns the semicolon-separated parameter names for a trigger. GAMETIMEINSECONDS,
        /// GAMETIMEINMINUTES, GETPEACETIME, GETPLAYERCOUNTINGAME and GETTEAMCOUNTINGAME return an
        /// empty string through their own branches, the same value an unknown trigger gets at the
        /// end.
        /// </summary>
        public static string neededParametersForVariable(string conditionVariable)
        {
            // Player alone is the most common list. The four unit-counting triggers, HASUNITS,
            // HASUNITSINAREA, GETUNITS and GETUNITSINAREA, each end with SettlerState followed by
            // the CurrentHealthOperator and CurrentHealth pair. The building triggers end with
            // ConstructionState.
            if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GAMETIMEINSECONDS]))
                return "";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASGOODS]))
                return "Player;Good;Amount";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASUNITS]))
                return "Player;UnitType;Amount;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASUNITSINAREA]))
                return "Player;UnitType;Amount;AREAName;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETUNITS]))
                return "Player;UnitType;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETUNITSINAREA]))
                return "Player;UnitType;AREAName;SettlerState;CurrentHealthOperator;CurrentHealth";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASGOODSINAREA]))
                return "Player;Good;Amount;AREAName";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBUILDINGS]))
                return "Player;Building;Amount;ConstructionState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBUILDINGSINAREA]))
                return "Player;Building;Amount;AREAName;ConstructionState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERNUMBERONPOINT]))
                return "POINTName";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERCOUNTONTEAM]))
                return "Team";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GAMETIMEINMINUTES]))
                return "";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.PLAYERISAI]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.PLAYERISHUMAN]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASSWORDL1]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBOWL1]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASSPEARL1]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASSWORDL2]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBOWL2]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASSPEARL2]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASSWORDL3]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASBOWL3]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.HASSPEARL3]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERFACTION]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERMANA]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETPEACETIME]))
                return "";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLESTONES]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLETREES]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLERIVER]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLEFISH]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLECOAL]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLEIRON]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLEGOLD]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLEGEMS]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLESULFUR]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAREACAPTUREDBYPLAYERINPERCENT]))
                return "Player;AREAName";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLESOLDIERUPGRADEPOINTS]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETREQUIREDSOLDIERUPGRADEPOINTSFORNEXTLEVEL]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.MADESWORDUPGRADES]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.MADEBOWUPGRADES]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.MADESPEARUPGRADES]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETCURRENTSPELLCOSTS]))
                return "Player;Spell";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERCOUNTINGAME]))
                return "";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETTEAMCOUNTINGAME]))
                return "";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETCOMBATPOWEROFPLAYER]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETCOMBATPOWERTEAM]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETTEAMOFPLAYER]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETBUILDINGSINAREA]))
                return "Player;Building;AREAName;ConstructionState";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.PLAYERISALIVE]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.PLAYERWASALIVE]))
                return "Player";

            else if (conditionVariable.Equals(Trigger.listOfTriggers[Trigger.GETGOODS]))
                return "Player;Good;VariableOrAmount;AREAName";

            // Unmatched trigger names return an empty string.
            return "";
        }
    }
}
