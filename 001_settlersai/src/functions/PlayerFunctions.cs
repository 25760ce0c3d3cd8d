/*
 * Reads per-player, team and economy-sector data from the game's memory through a raw pointer, and
 * derives counts, lookups, game time and a combat-power estimate from it. Most methods are direct
 * reads through GetPlayer or GetEcoSector. The player and team counts instead scan every building
 * for small towers, big towers and fortresses. CalculateCombatPower and CalculateCombatPowerOfTeam
 * share StartingGold and GetAdditionalCombatPower: power starts at 12 and grows once per
 * starting-gold unit, gold bar, gem and gold ore. Each step's size is looked up from the power
 * reached so far, so the same item adds different amounts at different power levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.functions
{
    public class PlayerFunctions
    {
        private readonly unsafe GameDataApi* gameData;
        private string className = "PlayerFunctions";

        public unsafe PlayerFunctions(GameDataApi* gameData)
        {
            this.gameData = gameData;
        }

        public uint GetTeamBy(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).team;
        }

        public unsafe EcoSector GetEcoSector(int i)
        {
            return gameData->ecoSectors[i];
        }

        public unsafe int GetMaxEcoSectorIndex()
        {
            return gameData->maxEcoSectorIndex;
        }

        public int GetPlayerSwordStateBy(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).madeSwordUpgrades;
        }

        public int GetPlayerBowStateBy(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).madeBowUpgrades;
        }

        public int GetPlayerSpearStateBy(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).madeSpearUpgrades;
        }

        public String GetPlayerFactionString(sbyte playerIndex)
        {
            var player = GetPlayer(playerIndex);
            return player.race.ToString();
        }

        public Race GetPlayerFaction(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).race;
        }

        public bool ArePlayersOnSameTeam(sbyte playerOne, sbyte playerTwo)
        {
            return GetPlayer(playerOne).team == GetPlayer(playerTwo).team;
        }

        /// <summary>
        /// Walks player indices 0 to playerCountInGame - 1 and keeps those whose team differs from
        /// the given one.
        /// </summary>
        public IEnumerable<int> GetListOfPlayindexNotInTeam(uint team)
        {
            var otherPlayerIndexes = new List<int>();
            for (var i = 0; i < ScriptService.playerCountInGame; i++)
            {
                if (GetPlayer(i).team != team)
                {
                    otherPlayerIndexes.Add(i);
                }
            }

            return otherPlayerIndexes;
        }

        /// <summary>
        /// Counts distinct owners of small towers, big towers and fortresses across building
        /// indices 0 through GetMaxBuildingIndex inclusive. Every building scanned is logged, not
        /// only towers.
        /// </summary>
        public static int GetPlayerCountInGame()
        {
            var playerIndexesInGame = new List<int>();

            for (int j = 0; j <= GameData.Instance.buildingFunctions.GetMaxBuildingIndex(); j++)
            {
                var building = GameData.Instance.buildingFunctions.GetBuilding(j);
                GameData.Instance.logger.Log(-1, "MapScriptService", "tower with playerindex: " + building.owningPlayerIndex + " building:" + building.type);
                if (building.type == BuildingType.SmallTower
                    || building.type == BuildingType.BigTower
                    || building.type == BuildingType.Fortress )
                {
                    if (!playerIndexesInGame.Contains(building.owningPlayerIndex))
                    {
                        GameData.Instance.logger.Log(-1, "MapScriptService", "found player: " + building.owningPlayerIndex.ToString());
                        playerIndexesInGame.Add(building.owningPlayerIndex);
                    }
                }
            }

            return playerIndexesInGame.Count;
        }

        /// <summary>
        /// Counts distinct teams among owners of small towers, big towers and fortresses. Buildings
        /// with owner -1 are skipped before the team lookup.
        /// </summary>
        public int GetTeamCountInGame()
        {
            var teamsInGame = new List<uint>();

            for (int j = 0; j <= GameData.Instance.buildingFunctions.GetMaxBuildingIndex(); j++)
            {
                var building = GameData.Instance.buildingFunctions.GetBuilding(j);
                if (building.owningPlayerIndex != -1)
                {
                    var playerTeam = GetTeamBy(building.owningPlayerIndex);
                    if (building.type == BuildingType.SmallTower
                        || building.type == BuildingType.BigTower
                        || building.type == BuildingType.Fortress )
                    {
                        if (!teamsInGame.Contains(playerTeam))
                        {
                            teamsInGame.Add(playerTeam);
                        }
                    }
                }
            }
            return teamsInGame.Count;
        }
        
        public static bool IsPlayerAlive(sbyte playerIndex)
        {
            return GameData.Instance.buildingFunctions.GetAllTowersByPlayer(playerIndex).Any();
        }

        public IEnumerable<int> GetListOfPlayIndexInTeam(uint team)
        {
            var playerIndex = new List<int>();
            for (var i = 0; i < ScriptService.playerCountInGame; i++)
            {
                if (GetPlayer(i).team == team)
                {
                    playerIndex.Add(i);
                }
            }

            return playerIndex;
        }

        /// <summary>
        /// Returns the lowest sector index owned by the player, scanning up to GetMaxEcoSectorIndex
        /// inclusive, or -1 when none is owned.
        /// </summary>
        public int GetEcoSectorIndex(sbyte playerIndex)
        {
            for (var i = 0; i <= GetMaxEcoSectorIndex(); i++)
            {
                if (GetEcoSector(i).owningPlayer == playerIndex)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds the result by chaining Append, so the returned value is a lazily evaluated
        /// sequence over a list rather than a List itself.
        /// </summary>
        public IEnumerable<int> GetEcoSectorIndexList(sbyte playerIndex)
        {
            IEnumerable<int> ecoSectorList = new List<int>();
            for (var i = 0; i <= GetMaxEcoSectorIndex(); i++)
            {
                if (GetEcoSector(i).owningPlayer == playerIndex)
                {
                    ecoSectorList = ecoSectorList.Append(i);
                }
            }

            return ecoSectorList;
        }

        public int GetRequiredSoldierUpgradePointsForNextLevel(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).requiredSoldierUpgradePointsForNextLevel;
        }

        /// <summary>
        /// Same scan as GetEcoSectorIndex but returns the sector itself and throws when none is
        /// owned. The inner calls pass an int, so they resolve to the index-based overload above,
        /// not to this one.
        /// </summary>
        public EcoSector GetEcoSector(sbyte playerIndex)
        {
            for (var i = 0; i <= GetMaxEcoSectorIndex(); i++)
            {
                if (GetEcoSector(i).owningPlayer == playerIndex)
                {
                    return GetEcoSector(i);
                }
            }

            throw new Exception("EcoSector not Found");
        }

        public int GetItemCount(sbyte playerIndex, ItemType itemType)
        {
            var player = GetPlayer(playerIndex);

            var count = player.GetGoodCounts(itemType);
            return count;
        }

        public bool IsCpuPlayer(sbyte playerIndex)
        {
            var player = GetPlayer(playerIndex);
            return player.type == PlayerType.CPU_PLAYER;
        }
        
        public bool IsAiEnabled(sbyte playerIndex)
        {
            var player = GetPlayer(playerIndex);
            return player.type == PlayerType.CPU_PLAYER;
        }

        /// <summary>
        /// Whole minutes from the game tick: tick * 64 / 1000 truncated, then divided by 60 with
        /// integer division. Example: tick 1875 gives 120 here in GetGameTimeSeconds, then 2.
        /// </summary>
        public unsafe int GetGameTime()
        {
            return (int) (gameData->gameTick * 64 / 1000)/60;
        }
        
        public unsafe int GetGameTimeSeconds()
        {
            return (int) (gameData->gameTick * 64 / 1000);
        }

        /// <summary>
        /// Crushes each entry returned by GetAllTowersByPlayer, logging it first.
        /// </summary>
        public void LooseGameForPlayer(BuildingFunctions buildingFunctions, int playerIndex)
        {
            var towers = buildingFunctions.GetAllTowersByPlayer(playerIndex);

            foreach (var tower in towers)
            {
                GameData.Instance.logger.Log(-1, className, "MapScriptService crushing building index: " + tower);
                GameData.Instance.gameApi.CrushBuilding(tower);

            }
        }

        /// <summary>
        /// Converts the tile owner's index to a player number by adding 1 (index 0 gives 1). Any
        /// negative owner index gives -1.
        /// </summary>
        public int getPlayerNumberOnPoint(ushort x, ushort y)
        {
            var playerIndex = GameData.Instance.mapView.GetTile(x, y).owningPlayerIndex;
            if (playerIndex >= 0)
            {
                return playerIndex+1;
            }

            return -1;
        }

        public int getPlayerIndexOnPoint(ushort x, ushort y)
        {
            var playerIndex = GameData.Instance.mapView.GetTile(x, y).owningPlayerIndex;
            return playerIndex;
        }

        public int GetAvailableSoldierUpgradePoints(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).availableSoldierUpgradePoints;
        }

        public int GetMana(sbyte playerIndex)
        {
            return GetPlayer(playerIndex).availableMana;
        }

        /// <summary>
        /// Tower lookup through PlayerNumber, built from the player number (index + 1) as a string,
        /// as Faction does.
        /// </summary>
        public static bool IsAlive(int playerIndex)
        {
            List<Building> towers = GameData.Instance.buildingFunctions.GetBuildingsInArea(null, new PlayerNumber((playerIndex + 1).ToString()), new BuildingType[] { BuildingType.SmallTower, BuildingType.BigTower, BuildingType.Fortress }, new ConstructionState[1], false);
            return towers.Count > 0;
        }

        /// <summary>
        /// Starts at 12 and applies the starting-gold bonus, then one step per gold bar (half a
        /// step for Egypt), two steps' worth per gem for Egypt only, and a sixth of a step per gold
        /// ore (a twelfth for Egypt). The result is rounded. Example with 2 players: 48
        /// starting-gold steps of 0.79 give about 49.92, and one non-Egypt gold bar adds 0.79 to
        /// reach about 50.71.
        /// </summary>
        public int CalculateCombatPower(int plPlayerIndex)
        {
            var startingGold = StartingGold();

            float power = 12;

            for (int i = 0; i < startingGold; i++)
            {
                power += GetAdditionalCombatPower(power);
            }

            var player = GetPlayer(plPlayerIndex);
            var goldBarCount = player.GetGoodCounts(ItemType.GoldBars);
            var gemsCount = player.GetGoodCounts(ItemType.Gems);
            var goldOreCount = player.GetGoodCounts(ItemType.GoldOre);
             // Order matters: bars are applied before gems and gems before ore, so each later item
             // uses the step size of the power already reached.
             for(int i = 0; i< goldBarCount; i++)
             {
                 
                 if(player.race == Race.Egypt)
                 {
                    power += GetAdditionalCombatPower(power) /2 ;
                 }else
                 {
                power += GetAdditionalCombatPower(power);
                 }
             }

             for(int i = 0; player.race == Race.Egypt && i< gemsCount; i++)
             {                 
                power += GetAdditionalCombatPower(power) * 2;
             }

              for(int i = 0; i< goldOreCount; i++)
             {
                 if(player.race == Race.Egypt)
                 {
                    power += GetAdditionalCombatPower(power) / 12 ;
                 }else
                 {
                    power += GetAdditionalCombatPower(power) / 6;
                 }
             }

             power = (int) Math.Round(power);

             GameData.Instance.logger.Log(-1, ScriptService.className, "Calculated Combat Power for Player:"+plPlayerIndex +" : " + power + "% starting gold:" + startingGold + " goldBars:" + goldBarCount);


            return (int) power;
        }

       /// <summary>
       /// Maps the player count to the number of bonus steps. The count falls from 60 for one
       /// player to 1 for eighteen, and any other count gives 0.
       /// </summary>
       private static int StartingGold()
        {
            int startingGold;
            switch (ScriptService.playerCountInGame)
            {
                case 1:
                    startingGold = 60;
                    break;
                case 2:
                    startingGold = 48;
                    break;
                case 3:
                    startingGold = 38;
                    break;
                case 4:
                    startingGold = 32;
                    break;
                case 5:
                    startingGold = 26;
                    break;
                case 6:
                    startingGold = 22;
                    break;
                case 7:
                    startingGold = 18;
                    break;
                case 8:
                    startingGold = 16;
                    break;
                case 9:
                    startingGold = 13;
                    break;
                case 10:
                    startingGold = 11;
                    break;
                case 11:
                    startingGold = 9;
                    break;
                case 12:
                    startingGold = 8;
                    break;
                case 13:
                    startingGold = 6;
                    break;
                case 14:
                    startingGold = 5;
                    break;
                case 15:
                    startingGold = 4;
                    break;
                case 16:
                    startingGold = 3;
                    break;
                case 17:
                    startingGold = 2;
                    break;
                case 18:
                    startingGold = 1;
                    break;
                default:
                    startingGold = 0;
                    break;
            }

            return startingGold;
        }

        /// <summary>
        /// Step function of the current power. Below 50 it returns 0.79, from 87 up it returns
        /// 0.05, and the bands between are not ordered by size. Example: 67 gives 0.13 while 68.5
        /// gives 0.25.
        /// </summary>
        private static float GetAdditionalCombatPower(float currentCombatPower)
        {
            if(currentCombatPower < 50)
            {
                return 0.79f;
            }else if (currentCombatPower < 63)
            {
                return 0.34f;
            }
            else if (currentCombatPower < 66)
            {
                return 0.25f;
            }
            else if (currentCombatPower < 68)
            {
                return 0.13f;
            }
            else if (currentCombatPower < 69)
            {
                return 0.25f;
            }
            else if (currentCombatPower < 72)
            {
                return 0.15f;
            }
            else if (currentCombatPower < 73)
            {
                return 0.25f;
            }
            else if (currentCombatPower < 75)
            {
                return 0.15f;
            }
            else if (currentCombatPower < 87)
            {
                return 0.0999f;
            }
            return 0.05f;
        }

        /// <summary>
        /// Same formula as CalculateCombatPower, but resources are summed over every player on the
        /// requesting player's team. Always returns a value.
        /// </summary>
        public int? CalculateCombatPowerOfTeam(int playerIndex)
        {
            uint teamIndex = 0;
            var player = GetPlayer(playerIndex);
            // For an index at or beyond playerCountInGame, teamIndex stays 0, so team 0's members
            // are summed, while the requesting player's race still comes from
            // GetPlayer(playerIndex).
            if (playerIndex < ScriptService.playerCountInGame)
            {
                teamIndex = player.team;
            }
            
            var startingGold = StartingGold();

            float power = 12;

            for (int i = 0; i < startingGold; i++)
            {
                power += GetAdditionalCombatPower(power);
            }

            var goldBarCount = 0;
            var gemsCount = 0;
            var goldOreCount = 0;

            List<int> playerIndexesOfTeam = new List<int>();
            for (var i = 0; i < ScriptService.playerCountInGame; i++)
            {
                if (GetPlayer(i).team == teamIndex)
                {
                    playerIndexesOfTeam.Add(i);
                }
            }
            
            foreach (var playerOfTeamIndex in playerIndexesOfTeam)
            {
                var playerOfTeam = GetPlayer(playerOfTeamIndex);
                // && binds tighter than ||. Bars and ore of a teammate count only when neither the
                // requester nor that teammate is Egypt, and the requester's own always count.
                // Example: an Egypt requester counts only its own bars and ore.
                if (player.race != Race.Egypt && playerOfTeam.race != Race.Egypt || playerIndex == playerOfTeamIndex)
                {                    
                goldBarCount += playerOfTeam.GetGoodCounts(ItemType.GoldBars);
                goldOreCount += playerOfTeam.GetGoodCounts(ItemType.GoldOre);
                }

                // Gems are summed from every team member, but the gem loop below applies them only
                // when the requester is Egypt.
                gemsCount += playerOfTeam.GetGoodCounts(ItemType.Gems);
            }

             for(int i = 0; i< goldBarCount; i++)
             {                 
                 if(player.race == Race.Egypt)
                 {
                    power += GetAdditionalCombatPower(power) /2 ;
                 }else
                 {
                power += GetAdditionalCombatPower(power);
                 }
             }

             for(int i = 0; player.race == Race.Egypt && i< gemsCount; i++)
             {                 
                power += GetAdditionalCombatPower(power) * 2;
             }

              for(int i = 0; i< goldOreCount; i++)
             {
                 if(player.race == Race.Egypt)
                 {
                    power += GetAdditionalCombatPower(power) / 12 ;
                 }else
                 {
                    power += GetAdditionalCombatPower(power) / 6;
                 }
             }

             power = (int) Math.Round(power);

             GameData.Instance.logger.Log(-1, ScriptService.className, "Calculated Team Combat Power for PlayerIndex:"+playerIndex +" : " + power + "% starting gold:" + startingGold + " goldBars:" + goldBarCount + " gems:" + gemsCount + " gold ore:" + goldOreCount + " with players in team: " + playerIndexesOfTeam.Count);


            return (int) power;
        }
        
        /// <summary>
        /// Reads the entry at playerIndex from the game's player array through the pointer. Every
        /// player lookup in this class goes through this method.
        /// </summary>
        public unsafe Player GetPlayer(int playerIndex)
        {
            return gameData->players[playerIndex];
        }        
    }
}
