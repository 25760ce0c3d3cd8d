using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.functions
{
    /// <summary>
    /// Reads settlers from game memory and finds them by owner, type, state, health, team and map
    /// area. A settler stands still ("not moving", idle) in state 55; soldiers also in 54.
    /// </summary>
    public class SettlerFunctions
    {
        private readonly unsafe GameDataApi* gameData;
        private string className = "SettlerFunctions";

        /// <summary>
        /// The kinds a script may command (Parameters.cs "UnitsToSelectType"), matched by the
        /// CommandableUnit filter.
        /// </summary>
        private static readonly SettlerType[] commandableUnitTypes =
            SettlerService.settlerSoldierTypeList.Concat(new[] { SettlerType.Geologist, SettlerType.Thief, SettlerType.Pioneer, SettlerType.Priest }).ToArray();

        public unsafe SettlerFunctions(GameDataApi* gameData)
        {
            this.gameData = gameData;
        }

        public unsafe Settler GetSettler(int settlerIndex)
        {
            return gameData->settlers[settlerIndex];
        }

        public unsafe int GetMaxSettlerIndex()
        {
            return gameData->maxSettlerIndex;
        }

        public int GetNumberOfSettlers(int playerIndex)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex).Count;
        }

        /// <summary>
        /// SettlerType.Any returns all settlers of the player.
        /// </summary>
        public int[] GetIndexListOfSettlersByTyp(int playerIndex, SettlerType settlerType)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && (settlerType == SettlerType.Any || settler.type == settlerType)).ToArray();
        }

        public IEnumerable<Settler> GetListOfSettlersByTyp(int playerIndex, SettlerType settlerType)
        {
            return GetIndexListOfSettlersByTyp(playerIndex, settlerType).Select(GetSettler).ToList();
        }

        public IEnumerable<int> GetIndexListOfSettlerssNotMoveingByTyp(int playerIndex, SettlerType settlerType)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && (settlerType == SettlerType.Any || settler.type == settlerType) && IsNotMoving(settler));
        }

        /// <summary>
        /// Carriers of the player that stand idle.
        /// </summary>
        public IEnumerable<int> GetIndexListOfFreeCarriers(int playerIndex)
        {
            return GetIndexListOfSettlerssNotMoveingByTyp(playerIndex, SettlerType.Carrier);
        }

        /// <summary>
        /// Null states match every state. The health test compares healthPoints with hp, e.g.
        /// "&gt;=" and 0 matches every unit.
        /// </summary>
        public IEnumerable<int> GetIndexListOfSettlersByTypeAndState(int playerIndex, SettlerType[] settlerTypes, LinkedList<int> states, string hpOperator, int hp)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && MatchesType(settler, settlerTypes) && MatchesState(settler, states) && MatchesHealth(settler, hpOperator, hp));
        }

        public IEnumerable<int> GetIndexListOfSoldiers(int playerIndex)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && IsSoldier(settler));
        }

        public IEnumerable<int> GetIndexListOfSoldiersNotMoving(int playerIndex)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && IsSoldier(settler) && IsNotMoving(settler));
        }

        /// <summary>
        /// Idle soldiers plus soldiers in any state that stand outside the player's own land, so
        /// that soldiers which ran off (chasing, attacking a tower) are called back too.
        /// </summary>
        public IEnumerable<int> GetListOfSoldiersNotMovingButWithRunawaySoldiers(int playerIndex)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && IsSoldier(settler) && (IsNotMoving(settler) || GetOwningPlayerIndexOfCoord(settler.currentCoord) != playerIndex));
        }

        /// <summary>
        /// Idle soldiers of the class (Any = all classes) standing on the given continent.
        /// </summary>
        public IEnumerable<int> GetIndexListOfSoldiersNotMoveingWithType(int playerIndex, SoldierType soldierType, int continent)
        {
            return GetIndexListBy(settler => settler.owningPlayerIndex == playerIndex && IsOfSoldierClass(settler.type, soldierType) && IsNotMoving(settler) && GetContinentOfCoord(settler.currentCoord) == continent);
        }

        /// <summary>
        /// Soldiers of all players whose team differs from the player's team.
        /// </summary>
        public IEnumerable<Settler> GetListOfEnemySoldiers(int playerIndex)
        {
            uint team = GameData.Instance.playerFunctions.GetTeamBy((sbyte)playerIndex);
            return GetIndexListBy(settler => IsSoldier(settler) && IsOfOtherTeam(settler, team)).Select(GetSettler).ToList();
        }

        /// <summary>
        /// Thieves of other teams standing on tiles the player owns.
        /// </summary>
        public IEnumerable<int> GetListOfSpiesOnPlayerLand(int playerIndex)
        {
            uint team = GameData.Instance.playerFunctions.GetTeamBy((sbyte)playerIndex);
            return GetIndexListBy(settler => settler.type == SettlerType.Thief && IsOfOtherTeam(settler, team) && GetOwningPlayerIndexOfCoord(settler.currentCoord) == playerIndex);
        }

        /// <summary>
        /// The idle soldier of the player nearest to the coord, or -1 if the player has none.
        /// </summary>
        public int GetSoldierCloseByIdlying(Coord coord, int playerIndex)
        {
            int nearestSoldierIndex = -1;
            int nearestDistance = int.MaxValue;
            foreach (int soldierIndex in GetIndexListOfSoldiersNotMoving(playerIndex))
            {
                int distance = Utilities.GetSquaredDistance(GetSettler(soldierIndex).currentCoord, coord);
                if (distance < nearestDistance)
                {
                    nearestDistance = distance;
                    nearestSoldierIndex = soldierIndex;
                }
            }

            return nearestSoldierIndex;
        }

        /// <summary>
        /// True while the settler stands at most maxDistance tiles from the coord.
        /// </summary>
        public bool IsSettlerOnCoord(Coord coord, int settlerIndex, int maxDistance)
        {
            return Utilities.GetDistance(GetSettler(settlerIndex).currentCoord, coord) <= maxDistance;
        }

        /// <summary>
        /// Filters every slot by owner, continent of the settler's tile, type, state, health and
        /// polygon. anyPlayer matches any owned settler and skips owner -1. Types Any and
        /// CommandableUnit act as filters; null states or a state list holding SettlerState.Any
        /// match every state. A null area matches everywhere, and areaNegated inverts the area
        /// test. A negative amount returns all matches, otherwise at most amount indices. An
        /// exception stops the scan and returns the indices collected so far.
        /// </summary>
        public List<int> GetUnitsInArea(PlayerNumber player, SettlerType[] settlerTypes, Polygon area, int amount, List<int> states, bool areaNegated, string hpOperator = ">=", int hp = 0, int? continent = null)
        {
            List<int> listOfSettlers = new List<int>();
            try
            {
                for (int settlerIndex = 0; settlerIndex <= GetMaxSettlerIndex() && (amount < 0 || listOfSettlers.Count < amount); settlerIndex++)
                {
                    Settler settler = GetSettler(settlerIndex);

                    bool continentmatch = !continent.HasValue || continent.Value == GetContinentOfCoord(settler.currentCoord);

                    if (((player.anyPlayer && settler.IsDefined()) || (settler.owningPlayerIndex == player.playerIndex)) && continentmatch)
                    {
                        if (MatchesType(settler, settlerTypes) && MatchesState(settler, states) && MatchesHealth(settler, hpOperator, hp))
                        {
                            bool isPointInPolygon = area == null || Utilities.IsPointInPolygon(settler.currentCoord, area.points);
                            if (areaNegated)
                            {
                                isPointInPolygon = !isPointInPolygon;
                            }
                            if (isPointInPolygon)
                            {
                                listOfSettlers.Add(settlerIndex);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, className, " error in GetUnitsInArea" + ex.Message);
            }
            return listOfSettlers;
        }

        /// <summary>
        /// Same filter as GetUnitsInArea, returning the settler records instead of indices.
        /// </summary>
        public List<Settler> GetSettlersInArea(PlayerNumber player, SettlerType[] settlerTypes, Polygon area, int amount, List<int> states, bool areaNegated, string hpOperator = ">=", int hp = 0, int? continent = null)
        {
            return GetUnitsInArea(player, settlerTypes, area, amount, states, areaNegated, hpOperator, hp, continent).Select(GetSettler).ToList();
        }

        /// <summary>
        /// Evaluates hasUnits / hasUnitsInArea from the raw script parameters: types and states
        /// are '|'-separated enum names (a state Any matches every state). True when at least
        /// amount units match.
        /// </summary>
        public bool HasUnitsInArea(string player, string types, string amount, string states, Polygon area, bool areaNegated, string hpOperator, int hp)
        {
            PlayerNumber playerNumber = new PlayerNumber(player);
            SettlerType[] settlerTypes = EvaluationFunctions.numberTriggerEnums<SettlerType>(types);
            int wantedAmount = int.Parse(amount);
            List<int> settlerStates = EvaluationFunctions.numberTriggerSettlerStates(states);

            int countedUnits = GetUnitsInArea(playerNumber, settlerTypes, area, wantedAmount, settlerStates, areaNegated, hpOperator, hp).Count;

            GameData.Instance.logger.Log(-1, className, "countedUnits:" + countedUnits + " but wanted:" + wantedAmount);

            return countedUnits >= wantedAmount;
        }

        /// <summary>
        /// "Absolute" sets the health to health, "Relative" adds health to the current health
        /// including any virtual reserve. Health above 255 is kept as virtual health that
        /// VirtualHealthService tops up later; health below 0 becomes 0.
        /// </summary>
        public unsafe void SetSettlerHealthTo(List<int> settlers, string mode, int health)
        {
            foreach (int settlerIndex in settlers)
            {
                int newHealth;
                if (mode == "Absolute")
                {
                    newHealth = health;
                }
                else if (mode == "Relative")
                {
                    newHealth = GetSettler(settlerIndex).healthPoints + VirtualHealthService.getRemainingExtraHealth(settlerIndex) + health;
                }
                else
                {
                    GameData.Instance.logger.Log(-1, className, "SetSettlerHealthTo: unknown mode " + mode);
                    return;
                }

                if (newHealth > 255)
                {
                    gameData->settlers[settlerIndex].healthPoints = 255;
                    VirtualHealthService.AddVirtualHealthForSettler(settlerIndex, newHealth - 255);
                }
                else
                {
                    gameData->settlers[settlerIndex].healthPoints = (byte)Math.Max(newHealth, 0);
                    // A reserve left from before would raise the health set here again.
                    VirtualHealthService.currentVirtualHealths.Remove(settlerIndex);
                }
            }
        }

        private List<int> GetIndexListBy(Func<Settler, bool> predicate)
        {
            List<int> settlerIndices = new List<int>();
            for (int settlerIndex = 0; settlerIndex <= GetMaxSettlerIndex(); settlerIndex++)
            {
                if (predicate(GetSettler(settlerIndex)))
                {
                    settlerIndices.Add(settlerIndex);
                }
            }

            return settlerIndices;
        }

        private static bool IsSoldier(Settler settler)
        {
            return SettlerService.settlerSoldierTypeList.Contains(settler.type);
        }

        /// <summary>
        /// Idle is state 55 for every settler; soldiers holding their position (54) stand too.
        /// </summary>
        private static bool IsNotMoving(Settler settler)
        {
            return settler.currentState == (int)SettlerState.SOLDIER_IDLE_STATE
                || (IsSoldier(settler) && settler.currentState == (int)SettlerState.SOLDIER_HOLD_POSITION);
        }

        private static bool IsOfSoldierClass(SettlerType settlerType, SoldierType soldierType)
        {
            switch (soldierType)
            {
                case SoldierType.Swords:
                    return settlerType == SettlerType.Sword || settlerType == SettlerType.SwordLevel2 || settlerType == SettlerType.SwordLevel3;
                case SoldierType.Bows:
                    return settlerType == SettlerType.Bow || settlerType == SettlerType.BowLevel2 || settlerType == SettlerType.BowLevel3;
                case SoldierType.Spears:
                    return settlerType == SettlerType.Spear || settlerType == SettlerType.SpearLevel2 || settlerType == SettlerType.SpearLevel3;
                case SoldierType.Any:
                    return SettlerService.settlerSoldierTypeList.Contains(settlerType);
                default:
                    return false;
            }
        }

        private static bool IsOfOtherTeam(Settler settler, uint team)
        {
            return settler.IsDefined() && GameData.Instance.playerFunctions.GetTeamBy(settler.owningPlayerIndex) != team;
        }

        private static bool MatchesType(Settler settler, SettlerType[] settlerTypes)
        {
            return settlerTypes.Contains(SettlerType.Any)
                || settlerTypes.Contains(settler.type)
                || (settlerTypes.Contains(SettlerType.CommandableUnit) && commandableUnitTypes.Contains(settler.type));
        }

        private static bool MatchesState(Settler settler, IEnumerable<int> states)
        {
            return states == null || states.Contains((int)SettlerState.Any) || states.Contains(settler.currentState);
        }

        /// <summary>
        /// The operators of Parameters "CurrentHealthOperator"; any other operator matches nothing.
        /// </summary>
        private static bool MatchesHealth(Settler settler, string hpOperator, int hp)
        {
            switch (hpOperator)
            {
                case ">":
                    return settler.healthPoints > hp;
                case ">=":
                    return settler.healthPoints >= hp;
                case "==":
                    return settler.healthPoints == hp;
                case "<":
                    return settler.healthPoints < hp;
                case "<=":
                    return settler.healthPoints <= hp;
                default:
                    return false;
            }
        }

        private static int GetOwningPlayerIndexOfCoord(Coord coord)
        {
            return GameData.Instance.mapView.GetTile(coord.x, coord.y).owningPlayerIndex;
        }

        private static int GetContinentOfCoord(Coord coord)
        {
            return GameData.Instance.mapView.GetTile(coord.x, coord.y).continentIndex;
        }
    }
}
