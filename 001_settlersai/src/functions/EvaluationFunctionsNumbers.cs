using settlers_ai.aiBehavior.s3.economy;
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
        /// <summary>
        /// The triggers of Trigger.listOfTriggers that yield a number. All others yield a string
        /// through checkConditionString. The empty entry 48 is left out, so an empty command is no
        /// numeric trigger.
        /// </summary>
        private static readonly int[] numberTriggers = new[] {
            Trigger.GAMETIMEINSECONDS, Trigger.GETPLAYERNUMBERONPOINT, Trigger.GETPLAYERCOUNTONTEAM, Trigger.GAMETIMEINMINUTES,
            Trigger.GETPLAYERMANA, Trigger.GETAVAILABLESTONES, Trigger.GETAVAILABLETREES, Trigger.GETAVAILABLERIVER,
            Trigger.GETAVAILABLEFISH, Trigger.GETAVAILABLECOAL, Trigger.GETAVAILABLEIRON, Trigger.GETAVAILABLEGOLD,
            Trigger.GETAVAILABLEGEMS, Trigger.GETAVAILABLESULFUR, Trigger.GETUNITS, Trigger.GETUNITSINAREA,
            Trigger.GETAREACAPTUREDBYPLAYERINPERCENT, Trigger.GETAVAILABLESOLDIERUPGRADEPOINTS,
            Trigger.GETREQUIREDSOLDIERUPGRADEPOINTSFORNEXTLEVEL, Trigger.MADESWORDUPGRADES, Trigger.MADEBOWUPGRADES,
            Trigger.MADESPEARUPGRADES, Trigger.GETCURRENTSPELLCOSTS, Trigger.GETPLAYERCOUNTINGAME, Trigger.GETTEAMCOUNTINGAME,
            Trigger.GETCOMBATPOWEROFPLAYER, Trigger.GETCOMBATPOWERTEAM, Trigger.GETTEAMOFPLAYER, Trigger.GETMAPSIZE,
            Trigger.GETBUILDINGSINAREA, Trigger.GETGOODS };

        /// <summary>
        /// The available...() triggers and the resource each one counts on the player's land.
        /// </summary>
        private static readonly Dictionary<string, ImportantResources> resourceTriggers = new Dictionary<string, ImportantResources> {
            { Trigger.listOfTriggers[Trigger.GETAVAILABLESTONES], ImportantResources.STONES }, { Trigger.listOfTriggers[Trigger.GETAVAILABLETREES], ImportantResources.WOOD },
            { Trigger.listOfTriggers[Trigger.GETAVAILABLERIVER], ImportantResources.RIVER }, { Trigger.listOfTriggers[Trigger.GETAVAILABLEFISH], ImportantResources.FISH },
            { Trigger.listOfTriggers[Trigger.GETAVAILABLECOAL], ImportantResources.COAL }, { Trigger.listOfTriggers[Trigger.GETAVAILABLEIRON], ImportantResources.IRON },
            { Trigger.listOfTriggers[Trigger.GETAVAILABLEGOLD], ImportantResources.GOLD }, { Trigger.listOfTriggers[Trigger.GETAVAILABLEGEMS], ImportantResources.GEMS },
            { Trigger.listOfTriggers[Trigger.GETAVAILABLESULFUR], ImportantResources.SULFUR } };

        /// <summary>
        /// Dispatches one trigger command to the matching game query and returns its result as a
        /// number. A stored numeric variable of that name wins over everything else. Null means the
        /// command is no numeric trigger, so the caller tries the string path. Parameter positions
        /// follow Parameters.neededParametersForVariable; missing or unparsable parameters throw,
        /// which is left for the caller to handle.
        /// </summary>
        public static int? checkConditionNumber(string command, string parameters)
        {
            // Checked before getParameters, because getParameters resolves "name()" entries by
            // calling this method again with the whole parameter string.
            if (ScriptService.variableMapFromGameNumber.ContainsKey(command))
            {
                return ScriptService.variableMapFromGameNumber[command];
            }
            if (!numberTriggers.Any(t => command.Equals(Trigger.listOfTriggers[t])))
            {
                return null;
            }

            string[] para = ScriptFunctions.getParameters(parameters);

            if (command.Equals(Trigger.listOfTriggers[Trigger.GAMETIMEINSECONDS]))
            {
                return GameData.Instance.playerFunctions.GetGameTimeSeconds();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GAMETIMEINMINUTES]))
            {
                return GameData.Instance.playerFunctions.GetGameTime();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERNUMBERONPOINT]))
            {
                // Only the point's first coordinate counts. The result is the 1-based player
                // number, or -1 for unowned ground.
                Polygon point = ScriptService.pointMap[para[0]];
                return GameData.Instance.playerFunctions.getPlayerNumberOnPoint((ushort)point.points[0].x, (ushort)point.points[0].y);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERCOUNTONTEAM]))
            {
                // As in the team actions, "Any" leaves teamNumber at -1, which matches no team.
                TeamNumber team = new TeamNumber(para[0], GameData.Instance.playerFunctions);
                return GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam((uint)team.teamNumber).Count();
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERMANA]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.GetMana((sbyte)player.playerIndex);
            }
            else if (resourceTriggers.TryGetValue(command, out ImportantResources resource))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return getRessourceByPlayer((sbyte)player.playerIndex, resource);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETUNITS]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                SettlerType[] settlerTypes = numberTriggerEnums<SettlerType>(para[1]);
                List<int> states = numberTriggerSettlerStates(para[2]);
                // The health filter is an optional trailing pair; without it every unit passes.
                string hpOperator = ">=";
                int hp = 0;
                if (para.Length > 3)
                {
                    hpOperator = para[3];
                    hp = int.Parse(para[4]);
                }
                return GameData.Instance.settlerFunctions.GetUnitsInArea(player, settlerTypes, null, -1, states, false, hpOperator, hp).Count;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETUNITSINAREA]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                SettlerType[] settlerTypes = numberTriggerEnums<SettlerType>(para[1]);
                Polygon polygon = numberTriggerArea(para[2], out bool evaluateNotArea);
                List<int> states = numberTriggerSettlerStates(para[3]);
                string hpOperator = ">=";
                int hp = 0;
                if (para.Length > 4)
                {
                    hpOperator = para[4];
                    hp = int.Parse(para[5]);
                }
                return GameData.Instance.settlerFunctions.GetUnitsInArea(player, settlerTypes, polygon, -1, states, evaluateNotArea, hpOperator, hp).Count;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETAREACAPTUREDBYPLAYERINPERCENT]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                Polygon polygon = numberTriggerArea(para[1], out bool evaluateNotArea);
                // Share of the area's tiles owned by the player, in whole percent. With "!" the
                // tiles outside the area are taken, and an unknown area means the whole map.
                int tilesInArea = 0;
                int tilesOfPlayer = 0;
                for (ushort x = 0; x < GameData.Instance.mapSize; x++)
                {
                    for (ushort y = 0; y < GameData.Instance.mapSize; y++)
                    {
                        if (polygon == null || evaluateNotArea != Utilities.IsPointInPolygon(new Coord(x, y), polygon.points))
                        {
                            tilesInArea++;
                            sbyte owner = GameData.Instance.mapView.GetTile(x, y).owningPlayerIndex;
                            if ((player.anyPlayer && owner != -1) || owner == player.playerIndex)
                            {
                                tilesOfPlayer++;
                            }
                        }
                    }
                }
                if (tilesInArea == 0)
                {
                    return 0;
                }
                return tilesOfPlayer * 100 / tilesInArea;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETAVAILABLESOLDIERUPGRADEPOINTS]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.GetAvailableSoldierUpgradePoints((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETREQUIREDSOLDIERUPGRADEPOINTSFORNEXTLEVEL]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.GetRequiredSoldierUpgradePointsForNextLevel((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.MADESWORDUPGRADES]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.GetPlayerSwordStateBy((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.MADEBOWUPGRADES]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.GetPlayerBowStateBy((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.MADESPEARUPGRADES]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.GetPlayerSpearStateBy((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETCURRENTSPELLCOSTS]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                // As in castSpell, the four spell enums are tried in turn and the first match
                // gives the cost slot. A name no enum knows makes the last Enum.Parse throw.
                int spellNumber;
                if (Enum.TryParse(para[1], out AmazonSpells amazonSpell))
                {
                    spellNumber = (int)amazonSpell;
                }
                else if (Enum.TryParse(para[1], out RomanSpells romanSpell))
                {
                    spellNumber = (int)romanSpell;
                }
                else if (Enum.TryParse(para[1], out AsiaSpells asiaSpell))
                {
                    spellNumber = (int)asiaSpell;
                }
                else
                {
                    spellNumber = (int)(EgyptSpells)Enum.Parse(typeof(EgyptSpells), para[1]);
                }
                Player playerData = GameData.Instance.playerFunctions.GetPlayer(player.playerIndex);
                unsafe
                {
                    return playerData.currentSpellCosts[spellNumber];
                }
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETPLAYERCOUNTINGAME]))
            {
                return ScriptService.playerCountInGame;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETTEAMCOUNTINGAME]))
            {
                return ScriptService.teamCountInGame;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETCOMBATPOWEROFPLAYER]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.CalculateCombatPower(player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETCOMBATPOWERTEAM]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return GameData.Instance.playerFunctions.CalculateCombatPowerOfTeam(player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETTEAMOFPLAYER]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                return (int)GameData.Instance.playerFunctions.GetTeamBy((sbyte)player.playerIndex);
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETMAPSIZE]))
            {
                return (int)GameData.Instance.mapSize;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETBUILDINGSINAREA]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                BuildingType[] buildingTypes = numberTriggerEnums<BuildingType>(para[1]);
                Polygon polygon = numberTriggerArea(para[2], out bool evaluateNotArea);
                return GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(polygon, player, buildingTypes, parseConstructionStates(para, 3).ToArray(), evaluateNotArea, null).Count;
            }
            else if (command.Equals(Trigger.listOfTriggers[Trigger.GETGOODS]))
            {
                PlayerNumber player = new PlayerNumber(para[0]);
                ItemType[] itemTypes = numberTriggerEnums<ItemType>(para[1]);
                Polygon polygon = numberTriggerArea(para[3], out bool evaluateNotArea);
                // Counted as hasGoods() and hasGoodsInArea() do: without an area the player's
                // stock (all players in the game for "Any"), with an area the items of the piles
                // on tiles of the player inside it, or outside it with "!".
                int count = 0;
                if (polygon == null)
                {
                    if (player.anyPlayer)
                    {
                        for (var i = 0; i < ScriptService.playerCountInGame; i++)
                        {
                            foreach (ItemType itemType in itemTypes)
                            {
                                count += GameData.Instance.playerFunctions.GetPlayer(i).GetGoodCounts(itemType);
                            }
                        }
                    }
                    else
                    {
                        foreach (ItemType itemType in itemTypes)
                        {
                            count += GameData.Instance.playerFunctions.GetPlayer(player.playerIndex).GetGoodCounts(itemType);
                        }
                    }
                }
                else
                {
                    foreach (int pileIndex in GameData.Instance.pileFunctions.getPilesInArea(player, itemTypes, int.MaxValue, polygon, evaluateNotArea))
                    {
                        count += GameData.Instance.pileFunctions.GetPile(pileIndex).itemCount;
                    }
                }
                return count;
            }
            return null;
        }

        /// <summary>
        /// Looks up an area parameter. A leading "!" means outside the area and is stripped before
        /// the lookup. An unknown name is logged and gives null, which means the whole map.
        /// </summary>
        private static Polygon numberTriggerArea(string areaName, out bool evaluateNotArea)
        {
            evaluateNotArea = areaName.StartsWith("!");
            try
            {
                if (evaluateNotArea)
                {
                    return ScriptService.areaMap[areaName.Substring(1)];
                }
                return ScriptService.areaMap[areaName];
            }
            catch (Exception)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, areaName + " area does not exist. assume whole map");
            }
            return null;
        }

        /// <summary>
        /// Parses a '|'-separated list of enum names. Any name that is not a value of the enum
        /// makes Enum.Parse throw.
        /// </summary>
        internal static T[] numberTriggerEnums<T>(string names) where T : struct, Enum
        {
            string[] parts = names.Split('|');
            T[] values = new T[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = (T)Enum.Parse(typeof(T), parts[i]);
            }
            return values;
        }

        /// <summary>
        /// Settler states as the values GetUnitsInArea takes. If any state is Any, null is
        /// returned, which means no state filter.
        /// </summary>
        internal static List<int> numberTriggerSettlerStates(string names)
        {
            SettlerState[] settlerStates = numberTriggerEnums<SettlerState>(names);
            if (settlerStates.Contains(SettlerState.Any))
            {
                return null;
            }
            return settlerStates.Select(s => (int)s).ToList();
        }
    }
}
