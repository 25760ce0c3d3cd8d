/*
 * Evaluates script conditions against the live game state. evaluateCondition splits a condition
 * string into OR groups of AND terms and looks each term up as a named trigger. It then compares
 * the trigger's game value with the trigger's comparison value using the trigger's operator, and a
 * leading "!" swaps that operator for its complement. String-valued triggers are answered by
 * checkConditionString, which dispatches on the command to unit, pile, building and player queries
 * and returns "True", "False" or a text value. The wrapper methods store every fetched value in
 * ScriptService's number and string variable maps. Later amount parameters and unmatched commands
 * read those maps back, so results depend on which conditions were evaluated earlier.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.common;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.functions
{
    public partial class EvaluationFunctions
    {
        // returns the number of resources for all fields owned by the given player for the given resource
        private static int getRessourceByPlayer(sbyte playerIndex, ImportantResources ressource)
        {
            // Walks each field the map view reports as owned by the player and adds that field's
            // share of the one requested resource. A resource value that matches none of the
            // branches adds nothing, so the result is 0.
            var ownedFields = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex);
            var count = 0;
            foreach (var mapField in ownedFields)
            {
                if (ressource == ImportantResources.STONES)
                {
                    count += mapField.numStones;
                }
                else if (ressource == ImportantResources.WOOD)
                {
                    count += mapField.numTrees;
                }
                else if (ressource == ImportantResources.RIVER)
                {
                    // RIVER counts fields, not amounts: each owned field with water adds exactly
                    // one, so 5 watery fields give 5.
                    if (mapField.hasWater)
                    {
                        count++;
                    }
                }
                else if (ressource == ImportantResources.FISH)
                {
                    // TryGetValue leaves numResource at 0 when the field has no entry for the
                    // type, so such fields add nothing instead of throwing. The uint is cast to
                    // int before it is summed.
                    mapField.numResources.TryGetValue(ResourceType.FISH, out uint numResource);
                    count += (int)numResource;
                }
                else if (ressource == ImportantResources.COAL)
                {
                    mapField.numResources.TryGetValue(ResourceType.COAL, out uint numResource);
                    count += (int)numResource;
                }
                else if (ressource == ImportantResources.IRON)
                {
                    mapField.numResources.TryGetValue(ResourceType.IRON, out uint numResource);
                    count += (int)numResource;
                }
                else if (ressource == ImportantResources.GOLD)
                {
                    mapField.numResources.TryGetValue(ResourceType.GOLD, out uint numResource);
                    count += (int)numResource;
                }
                else if (ressource == ImportantResources.GEMS)
                {
                    mapField.numResources.TryGetValue(ResourceType.GEMS, out uint numResource);
                    count += (int)numResource;
                }
                else if (ressource == ImportantResources.SULFUR)
                {
                    mapField.numResources.TryGetValue(ResourceType.SULFUR, out uint numResource);
                    count += (int)numResource;
                }
            }
            // The plain sum over all owned fields, e.g. two fields holding 3 and 4 stones give 7
            // for STONES.
            return count;
        }

        /// <summary>
        /// Fetches a numeric trigger value and caches it in variableMapFromGameNumber under the
        /// trigger name. That map is where the amount parameters of HASGOODS, HASGOODSINAREA,
        /// HASBUILDINGS and HASBUILDINGSINAREA look up names that are not integers.
        /// </summary>
        private static int? checkConditionNumberWrapper(string name, string command, string parameters)
        {
            int? ret = checkConditionNumber(command, parameters);
            GameData.Instance.logger.Log(-1, ScriptService.className, "set variableNumber: " + name + " to " + ret);
            // A null result is logged but not stored, so the map keeps whatever value the name
            // held from an earlier evaluation, or still lacks the key.
            if (ret != null)
            {
                ScriptService.variableMapFromGameNumber[name] = (int)ret;
            }
            return ret;
        }

        /// <summary>
        /// String counterpart of the number wrapper: it stores every result, including the default
        /// "False", under the trigger name. checkConditionString returns that stored value when it
        /// is later given the name as a command that matches no trigger.
        /// </summary>
        private static string checkConditionStringWrapper(string name, string command, string parameters)
        {
            string ret = checkConditionString(command, parameters);
            ScriptService.variableMapFromGameString[name] = ret;
            return ret;
        }
        /// <summary>
        /// The construction states named '|'-separated in para[index]; finished buildings only when
        /// there is no such parameter. BuildingInProgress pulls in every intermediate stage. If a
        /// name fails to parse, only the states parsed before it are kept.
        /// </summary>
        private static List<ConstructionState> parseConstructionStates(string[] para, int index)
        {
            // With para of length 4 and index 4, only Completed is returned.
            List<ConstructionState> constructionStates = new List<ConstructionState> { ConstructionState.Completed };
            if (para.Length > index)
            {
                try
                {
                    // The default is dropped before parsing, so if the very first name fails the
                    // method returns an empty list rather than Completed.
                    constructionStates.Clear();
                    foreach (string constructionStateString in para[index].Split('|'))
                    {
                        ConstructionState cs = (ConstructionState)Enum.Parse(typeof(ConstructionState), constructionStateString);
                        if (cs == ConstructionState.BuildingInProgress)
                        {
                            // The intermediate stages are added before BuildingInProgress itself,
                            // e.g. "Completed|BuildingInProgress" yields Completed, then _3 to
                            // _100, then BuildingInProgress. A name that is repeated is added
                            // again, because nothing removes duplicates.
                            constructionStates = addAllBuildingConstructionStates(constructionStates);
                        }
                        constructionStates.Add(cs);
                    }
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "couldnt parse states");
                }
            }
            return constructionStates;
        }

        /// <summary>
        /// Appends the intermediate stage values to the given list in place and returns that same
        /// list. It adds _3 and then _5 through _100, 97 values in all, but not BuildingInProgress
        /// itself, which callers add next.
        /// </summary>
        public static List<ConstructionState> addAllBuildingConstructionStates(List<ConstructionState> list)
        {
            list.Add(ConstructionState.BuildingInProgress_3); //3
            list.Add(ConstructionState.BuildingInProgress_5); //5
            list.Add(ConstructionState.BuildingInProgress_6); //6
            list.Add(ConstructionState.BuildingInProgress_7); //7
            list.Add(ConstructionState.BuildingInProgress_8); //8
            list.Add(ConstructionState.BuildingInProgress_9); //9
            list.Add(ConstructionState.BuildingInProgress_10); //10
            list.Add(ConstructionState.BuildingInProgress_11); //11
            list.Add(ConstructionState.BuildingInProgress_12); //12
            list.Add(ConstructionState.BuildingInProgress_13); //13
            list.Add(ConstructionState.BuildingInProgress_14); //14
            list.Add(ConstructionState.BuildingInProgress_15); //15
            list.Add(ConstructionState.BuildingInProgress_16); //16
            list.Add(ConstructionState.BuildingInProgress_17); //17
            list.Add(ConstructionState.BuildingInProgress_18); //18
            list.Add(ConstructionState.BuildingInProgress_19); //19
            list.Add(ConstructionState.BuildingInProgress_20); //20
            list.Add(ConstructionState.BuildingInProgress_21); //21
            list.Add(ConstructionState.BuildingInProgress_22); //22
            list.Add(ConstructionState.BuildingInProgress_23); //23
            list.Add(ConstructionState.BuildingInProgress_24); //24
            list.Add(ConstructionState.BuildingInProgress_25); //25
            list.Add(ConstructionState.BuildingInProgress_26); //26
            list.Add(ConstructionState.BuildingInProgress_27); //27
            list.Add(ConstructionState.BuildingInProgress_28); //28
            list.Add(ConstructionState.BuildingInProgress_29); //29
            list.Add(ConstructionState.BuildingInProgress_30); //30
            list.Add(ConstructionState.BuildingInProgress_31); //31
            list.Add(ConstructionState.BuildingInProgress_32); //32
            list.Add(ConstructionState.BuildingInProgress_33); //33
            list.Add(ConstructionState.BuildingInProgress_34); //34
            list.Add(ConstructionState.BuildingInProgress_35); //35
            list.Add(ConstructionState.BuildingInProgress_36); //36
            list.Add(ConstructionState.BuildingInProgress_37); //37
            list.Add(ConstructionState.BuildingInProgress_38); //38
            list.Add(ConstructionState.BuildingInProgress_39); //39
            list.Add(ConstructionState.BuildingInProgress_40); //40
            list.Add(ConstructionState.BuildingInProgress_41); //41
            list.Add(ConstructionState.BuildingInProgress_42); //42
            list.Add(ConstructionState.BuildingInProgress_43); //43
            list.Add(ConstructionState.BuildingInProgress_44); //44
            list.Add(ConstructionState.BuildingInProgress_45); //45
            list.Add(ConstructionState.BuildingInProgress_46); //46
            list.Add(ConstructionState.BuildingInProgress_47); //47
            list.Add(ConstructionState.BuildingInProgress_48); //48
            list.Add(ConstructionState.BuildingInProgress_49); //49
            list.Add(ConstructionState.BuildingInProgress_50); //50
            list.Add(ConstructionState.BuildingInProgress_51); //51
            list.Add(ConstructionState.BuildingInProgress_52); //52
            list.Add(ConstructionState.BuildingInProgress_53); //53
            list.Add(ConstructionState.BuildingInProgress_54); //54
            list.Add(ConstructionState.BuildingInProgress_55); //55
            list.Add(ConstructionState.BuildingInProgress_56); //56
            list.Add(ConstructionState.BuildingInProgress_57); //57
            list.Add(ConstructionState.BuildingInProgress_58); //58
            list.Add(ConstructionState.BuildingInProgress_59); //59
            list.Add(ConstructionState.BuildingInProgress_60); //60
            list.Add(ConstructionState.BuildingInProgress_61); //61
            list.Add(ConstructionState.BuildingInProgress_62); //62
            list.Add(ConstructionState.BuildingInProgress_63); //63
            list.Add(ConstructionState.BuildingInProgress_64); //64
            list.Add(ConstructionState.BuildingInProgress_65); //65
            list.Add(ConstructionState.BuildingInProgress_66); //66
            list.Add(ConstructionState.BuildingInProgress_67); //67
            list.Add(ConstructionState.BuildingInProgress_68); //68
            list.Add(ConstructionState.BuildingInProgress_69); //69
            list.Add(ConstructionState.BuildingInProgress_70); //70
            list.Add(ConstructionState.BuildingInProgress_71); //71
            list.Add(ConstructionState.BuildingInProgress_72); //72
            list.Add(ConstructionState.BuildingInProgress_73); //73
            list.Add(ConstructionState.BuildingInProgress_74); //74
            list.Add(ConstructionState.BuildingInProgress_75); //75
            list.Add(ConstructionState.BuildingInProgress_76); //76
            list.Add(ConstructionState.BuildingInProgress_77); //77
            list.Add(ConstructionState.BuildingInProgress_78); //78
            list.Add(ConstructionState.BuildingInProgress_79); //79
            list.Add(ConstructionState.BuildingInProgress_80); //80
            list.Add(ConstructionState.BuildingInProgress_81); //81
            list.Add(ConstructionState.BuildingInProgress_82); //82
            list.Add(ConstructionState.BuildingInProgress_83); //83
            list.Add(ConstructionState.BuildingInProgress_84); //84
            list.Add(ConstructionState.BuildingInProgress_85); //85
            list.Add(ConstructionState.BuildingInProgress_86); //86
            list.Add(ConstructionState.BuildingInProgress_87); //87
            list.Add(ConstructionState.BuildingInProgress_88); //88
            list.Add(ConstructionState.BuildingInProgress_89); //89
            list.Add(ConstructionState.BuildingInProgress_90); //90
            list.Add(ConstructionState.BuildingInProgress_91); //91
            list.Add(ConstructionState.BuildingInProgress_92); //92
            list.Add(ConstructionState.BuildingInProgress_93); //93
            list.Add(ConstructionState.BuildingInProgress_94); //94
            list.Add(ConstructionState.BuildingInProgress_95); //95
            list.Add(ConstructionState.BuildingInProgress_96); //96
            list.Add(ConstructionState.BuildingInProgress_97); //97
            list.Add(ConstructionState.BuildingInProgress_98); //98
            list.Add(ConstructionState.BuildingInProgress_99); //99
            list.Add(ConstructionState.BuildingInProgress_100); //100
            return list;
        }

        /// <summary>
        /// Answers one trigger command with a string: query triggers yield bool.ToString(), that is
        /// "True" or "False", while the faction and peace-time triggers yield text. Commands are
        /// checked in order against Trigger.listOfTriggers entries, and only when none matches is
        /// the command read as a stored string variable. Parameters are positional after
        /// ScriptFunctions.getParameters splits them. An index read outside the try blocks, or an
        /// unknown enum name, throws out to the caller, and in evaluateCondition that makes the
        /// condition false.
        /// </summary>
        public static string checkConditionString(string command, string parameters)
        {
            string[] para = ScriptFunctions.getParameters(parameters);

            if (command.Equals(Trigger.listOfTriggers[Trigger.HASUNITSINAREA]))
            {
                Polygon polygon = null;
                bool evaluateNotArea = false;
                try
                {
                    // para[3] names an area in ScriptService.areaMap, and a leading "!" is
                    // stripped for the lookup and passed on as evaluateNotArea. An unknown name
                    // leaves polygon null, is logged, and the query then runs with a null polygon.
                    evaluateNotArea = para[3].StartsWith("!");
                    if (evaluateNotArea)
                    {
                        polygon = ScriptService.areaMap[para[3].Substring(1)];
                    }
                    else
                    {
                        polygon = ScriptService.areaMap[para[3]];
                    }
                }
                catch (Exception e)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, para[3] + " area does not exist. assume whole map" + e.Message + " " + e.StackTrace);
                }
                // Without an explicit comparison the query uses ">=" against 0. para[5] gives the
                // operator and para[6] the integer value, e.g. "<" and "3".
                int comparedToValue = 0;
                string oper = ">=";
                if (para.Length > 5)
                {
                    oper = para[5];
                    comparedToValue = int.Parse(para[6]);
                }
                return GameData.Instance.settlerFunctions.HasUnitsInArea(para[0], para[1], para[2], para[4], polygon, evaluateNotArea, oper, comparedToValue).ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASUNITS]))
            {
                // Same defaults as above, but the operator and value sit one position earlier at
                // para[4] and para[5] because there is no area parameter. A null polygon and a
                // false flag are passed instead.
                int comparedToValue = 0;
                string oper = ">=";
                if (para.Length > 4)
                {
                    oper = para[4];
                    comparedToValue = int.Parse(para[5]);
                }
                return GameData.Instance.settlerFunctions.HasUnitsInArea(para[0], para[1], para[2], para[3], null, false, oper, comparedToValue).ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASGOODS]))
            {
                // para[1] may list several item types separated by '|', e.g. "A|B" gives two
                // ItemType values. An unknown name makes Enum.Parse throw out of this method.
                string[] itemNames = para[1].Split('|');
                ItemType[] itemTypes = new ItemType[itemNames.Length];
                for (int i = 0; i < itemNames.Length; i++)
                {
                    itemTypes[i] = (ItemType)Enum.Parse(typeof(ItemType), itemNames[i]);
                }
                int amount = 0;
                // The amount is either a literal integer or the name of a number stored earlier by
                // checkConditionNumberWrapper. If neither works, it stays 0 after a log entry.
                try
                {
                    amount = int.Parse(para[2]);
                }
                catch (Exception)
                {
                    try
                    {
                        amount = ScriptService.variableMapFromGameNumber[para[2]];
                    }

                    catch (Exception)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + para[2] + " no integer and nothing stored in variables");
                    }
                }
                return GameData.Instance.pileFunctions.HasPilesInArea(para[0], itemTypes, amount, null, false).ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASGOODSINAREA]))
            {
                // Same area rules as HASUNITSINAREA: a '!' prefix sets the flag, and an unknown
                // name leaves polygon null.
                Polygon polygon = null;
                bool evaluateNotArea = false;
                try
                {
                    evaluateNotArea = para[3].StartsWith("!");
                    if (evaluateNotArea)
                    {
                        polygon = ScriptService.areaMap[para[3].Substring(1)];
                    }
                    else
                    {
                        polygon = ScriptService.areaMap[para[3]];
                    }
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, para[3] + " area does not exist. assume whole map");
                }
                int amount = 0;
                try
                {
                    amount = int.Parse(para[2]);
                }
                catch (Exception)
                {
                    try
                    {
                        amount = ScriptService.variableMapFromGameNumber[para[2]];
                    }

                    catch (Exception)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + para[2] + " no integer and nothing stored in variables");
                    }
                }
                // Item names are parsed after the amount here, and unlike the amount, a bad name
                // is not caught.
                string[] itemNames = para[1].Split('|');
                ItemType[] itemTypes = new ItemType[itemNames.Length];
                for (int i = 0; i < itemNames.Length; i++)
                {
                    itemTypes[i] = (ItemType)Enum.Parse(typeof(ItemType), itemNames[i]);
                }
                return GameData.Instance.pileFunctions.HasPilesInArea(para[0], itemTypes, amount, polygon, evaluateNotArea).ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASBUILDINGS]))
            {
                // Inline form of parseConstructionStates at position 3, except that a parse
                // failure is swallowed without a log entry and the partial list is kept.
                PlayerNumber player = new PlayerNumber(para[0]);
                BuildingType building = (BuildingType)Enum.Parse(typeof(BuildingType), para[1]);
                List<ConstructionState> constructionStates = new List<ConstructionState> { ConstructionState.Completed };
                if (para.Length > 3)
                {
                    try
                    {
                        constructionStates.Clear();
                        foreach (string constructionStateString in para[3].Split('|'))
                        {
                            ConstructionState cs = (ConstructionState)Enum.Parse(typeof(ConstructionState), constructionStateString);
                            if (cs == ConstructionState.BuildingInProgress)
                            {
                                constructionStates = addAllBuildingConstructionStates(constructionStates);
                            }
                            constructionStates.Add(cs);
                        }
                    }
                    catch (Exception) { }
                }
                int amount = 0;
                try
                {
                    amount = int.Parse(para[2]);
                }
                catch (Exception)
                {
                    try
                    {
                        amount = ScriptService.variableMapFromGameNumber[para[2]];
                    }

                    catch (Exception)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + para[2] + " no integer and nothing stored in variables");
                    }
                }
                // Compares the count with the amount, e.g. amount 2 and three matching building
                // indexes give "True". With the amount left at 0, the test passes even when there
                // are no buildings.
                bool ret = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(null, player, new BuildingType[] { building }, constructionStates.ToArray(), false).Count >= amount;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.PLAYERISALIVE]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                // Alive means owning at least one SmallTower, BigTower or Fortress. The
                // construction-state filter is a one-element array holding the enum's default
                // value.
                bool ret = GameData.Instance.buildingFunctions.GetBuildingsInArea(null, player,
                    new BuildingType[] { BuildingType.SmallTower, BuildingType.BigTower, BuildingType.Fortress },
                    new ConstructionState[1], false).Count > 0;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.PLAYERWASALIVE]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                // Only compares the player's number with the player count, e.g. player 3 in a
                // 4-player game gives "True". No buildings are inspected.
                bool ret = ScriptService.playerCountInGame >= player.playerNumber;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASBUILDINGSINAREA]))
            {
                GameData.Instance.logger.Log(-1, "ScriptService", "exec has buildings in area");
                PlayerNumber player = new PlayerNumber(para[0]);
                BuildingType building = (BuildingType)Enum.Parse(typeof(BuildingType), para[1]);
                // Here notArea is read outside the try, so a missing para[3] throws out of the
                // method instead of being logged. Only the area lookup itself is caught.
                bool notArea = para[3].StartsWith("!");
                Polygon polygon = null;
                try
                {
                    if (notArea)
                    {
                        polygon = ScriptService.areaMap[para[3].Substring(1)];
                    }
                    else
                    {
                        polygon = ScriptService.areaMap[para[3]];
                    }
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "area null");
                }
                // Construction states come from para[4] through the shared parser, which defaults
                // to Completed.
                List<ConstructionState> constructionStates = parseConstructionStates(para, 4);
                int amount = 0;
                try
                {
                    amount = int.Parse(para[2]);
                }
                catch (Exception)
                {

                    try
                    {
                        amount = ScriptService.variableMapFromGameNumber[para[2]];
                    }
                    catch (Exception)
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + para[2] + " no integer and nothing stored in variables");
                    }
                }
                // The construction states parsed above are passed to the query.
                bool ret = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(polygon, player, new BuildingType[] { building }, constructionStates.ToArray(), notArea).Count >= amount;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.PLAYERISAI]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                // playerIndex is narrowed to sbyte for the player queries. IsCpuPlayer's answer is
                // used as is for PLAYERISAI and inverted for PLAYERISHUMAN.
                bool ret = GameData.Instance.playerFunctions.IsCpuPlayer((sbyte)player.playerIndex);
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.PLAYERISHUMAN]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = !GameData.Instance.playerFunctions.IsCpuPlayer((sbyte)player.playerIndex);
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASSWORDL1]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                // Weapon-level triggers test the state exactly: level 1 is state 0, level 2 is
                // state 1 and level 3 is state 2. A player at state 2 therefore reads "False" for
                // level 1.
                bool ret = GameData.Instance.playerFunctions.GetPlayerSwordStateBy((sbyte)player.playerIndex) == 0;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASBOWL1]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerBowStateBy((sbyte)player.playerIndex) == 0;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASSPEARL1]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerSpearStateBy((sbyte)player.playerIndex) == 0;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASSWORDL2]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerSwordStateBy((sbyte)player.playerIndex) == 1;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASBOWL2]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerBowStateBy((sbyte)player.playerIndex) == 1;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASSPEARL2]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerSpearStateBy((sbyte)player.playerIndex) == 1;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASSWORDL3]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerSwordStateBy((sbyte)player.playerIndex) == 2;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASBOWL3]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerBowStateBy((sbyte)player.playerIndex) == 2;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.HASSPEARL3]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                bool ret = GameData.Instance.playerFunctions.GetPlayerSpearStateBy((sbyte)player.playerIndex) == 2;
                return ret.ToString();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERFACTION]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                // Returns the faction as text, which evaluateCondition compares by exact string
                // equality with the trigger's value.
                return GameData.Instance.playerFunctions.GetPlayerFactionString((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETPEACETIME]))
            {
                // The peace-time setting is returned as text and is compared as a string in
                // evaluateCondition.
                return ScriptFunctions.getPeaceTimeSetting();
            }
            else if (ScriptService.variableMapFromGameString.ContainsKey(command))
            {
                // Fallback for commands that match no trigger: returns the last value
                // checkConditionStringWrapper saved under that name, which lets one trigger read
                // another trigger's latest result.
                return ScriptService.variableMapFromGameString[command];
            }
            // A command that matches no trigger and has no stored value reads as false.
            return "False";
        }

        /// <summary>
        /// Returns true if any OR group has all of its AND terms passing. There are no parentheses,
        /// so "a&amp;&amp;b||!c" means (a and b) or not c. A condition marked evalAtActionOnly can
        /// pass only when insideAction is true, and otherwise it is false.
        /// </summary>
        public static bool evaluateCondition(Condition c, bool insideAction = false)
        {
            try
            {
                // A missing condition or condition string counts as satisfied, so null conditions
                // never block.
                if (c == null || c.conditionString == null)
                {
                    return true;
                }
                if (c.evalAtActionOnly && !insideAction)
                {
                    return false;
                }

                // Empty pieces from doubled or trailing separators are dropped. Whitespace is not
                // trimmed, so "a && b" looks up "a " and " b".
                string[] orCons = c.conditionString.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string andCons in orCons)
                {
                    string[] andConList = andCons.Split(new string[] { "&&" }, StringSplitOptions.RemoveEmptyEntries);
                    bool allInAndConTrue = true;
                    foreach (string cond in andConList)
                    {
                        // Once a term fails, the rest of this group is skipped. Those terms'
                        // wrappers do not run, so their stored variables keep older values.
                        if (!allInAndConTrue)
                        {
                            break;
                        }
                        string evalCond = cond;
                        bool evalNegation = false;
                        // "!" negates a term by swapping its operator for the complement, not by
                        // inverting the result afterwards, e.g. "!t" with ">" is evaluated as
                        // "<=".
                        if (evalCond.StartsWith("!"))
                        {
                            evalCond = evalCond.Substring(1);
                            evalNegation = true;
                        }
                        // A term that names no registered trigger fails the whole condition at
                        // once, even if a later OR group would pass.
                        if (!ScriptService.variableMap.ContainsKey(evalCond))
                        {
                            return false;
                        }
                        Trigger t = ScriptService.variableMap[evalCond];
                        try
                        {
                            // An integer comparingValue selects the numeric path. Any exception in
                            // this block, including a failed parse or a throw from the number
                            // query, continues in the catch on the string path.
                            int comparedToValue = int.Parse(t.comparingValue);
                            // Each branch pairs an operator with its complement under negation.
                            // The value is fetched again for each term, so every evaluation
                            // re-reads the game and updates the stored number. The single & is a
                            // non-short-circuit bool AND and gives the same result as &&.
                            if ((t.operatorSign.Equals("==") && !evalNegation) || (t.operatorSign.Equals("!=") & evalNegation))
                            {
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) != comparedToValue)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if ((t.operatorSign.Equals(">") && !evalNegation) || (t.operatorSign.Equals("<=") & evalNegation))
                            {
                                // ">" fails when the value is at most the target, e.g. value 5
                                // against 5 fails and 6 passes.
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) <= comparedToValue)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if ((t.operatorSign.Equals("<") && !evalNegation) || (t.operatorSign.Equals(">=") & evalNegation))
                            {
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) >= comparedToValue)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if ((t.operatorSign.Equals(">=") && !evalNegation) || (t.operatorSign.Equals("<") & evalNegation))
                            {
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) < comparedToValue)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if ((t.operatorSign.Equals("<=") && !evalNegation) || (t.operatorSign.Equals(">") & evalNegation))
                            {
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) > comparedToValue)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if ((t.operatorSign.Equals("!=") && !evalNegation) || (t.operatorSign.Equals("==") & evalNegation))
                            {
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) == comparedToValue)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if (t.operatorSign.Equals("%") && !evalNegation)
                            {
                                // "%" tests divisibility: with comparingValue 10, a value of 30
                                // passes and 25 fails. Negated, 25 passes and 30 fails.
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) % comparedToValue != 0)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else if (t.operatorSign.Equals("%") & evalNegation)
                            {
                                if (checkConditionNumberWrapper(t.name, t.conditionVariable, t.parameters) % comparedToValue == 0)
                                {
                                    allInAndConTrue = false;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // The values "True" and "False" compare booleans. A result counts as
                            // true only when it is exactly "True", so any other text, such as a
                            // faction name, counts as false.
                            if (t.comparingValue.Equals("True"))
                            {
                                bool toCompare = checkConditionStringWrapper(t.name, t.conditionVariable, t.parameters).Equals("True");
                                if ((t.operatorSign.Equals("==") && !evalNegation) || (t.operatorSign.Equals("!=") & evalNegation))
                                {
                                    if (!toCompare.Equals(true))
                                    {
                                        allInAndConTrue = false;
                                    }
                                }
                                else if ((t.operatorSign.Equals("!=") && !evalNegation) || (t.operatorSign.Equals("==") & evalNegation))
                                {
                                    if (toCompare.Equals(true))
                                    {
                                        allInAndConTrue = false;
                                    }
                                }
                            }
                            else if (t.comparingValue.Equals("False"))
                            {
                                // For "False", "==" passes whenever the result is anything but
                                // "True", e.g. a result of "False" passes and "True" fails.
                                bool toCompare = checkConditionStringWrapper(t.name, t.conditionVariable, t.parameters).Equals("True");
                                if ((t.operatorSign.Equals("==") && !evalNegation) || (t.operatorSign.Equals("!=") & evalNegation))
                                {
                                    if (!toCompare.Equals(false))
                                    {
                                        allInAndConTrue = false;
                                    }
                                }
                                else if ((t.operatorSign.Equals("!=") && !evalNegation) || (t.operatorSign.Equals("==") & evalNegation))
                                {
                                    if (toCompare.Equals(false))
                                    {
                                        allInAndConTrue = false;
                                    }
                                }
                            }
                            else if ((t.operatorSign.Equals("==") && !evalNegation) || (t.operatorSign.Equals("!=") & evalNegation))
                            {
                                // Any other comparingValue is compared as an exact, case-sensitive
                                // string, e.g. a faction name against GETPLAYERFACTION's result.
                                if (!checkConditionStringWrapper(t.name, t.conditionVariable, t.parameters).Equals(t.comparingValue))
                                {

                                    allInAndConTrue = false;
                                }
                            }
                            else if ((t.operatorSign.Equals("!=") && !evalNegation) || (t.operatorSign.Equals("==") & evalNegation))
                            {

                                if (checkConditionStringWrapper(t.name, t.conditionVariable, t.parameters).Equals(t.comparingValue))
                                {
                                    allInAndConTrue = false;
                                }
                            }
                            else
                            {
                                // An operator other than "==" or "!=" on the string path fails the
                                // term after a log entry.
                                GameData.Instance.logger.Log(-1, ScriptService.className, " ERROR unknown string operator:" + t.operatorSign);
                                allInAndConTrue = false;
                            }
                        }
                    }
                    // The first group whose terms all pass returns true, and later groups are not
                    // evaluated.
                    if (allInAndConTrue)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception that escapes a term, such as a throw from checkConditionString, is
                // logged and makes the condition false.
                GameData.Instance.logger.Log(-1, ScriptService.className, " ERROR eval condition:" + e.Message + "\n" + e.StackTrace);
            }
            return false;
        }


    }
}
