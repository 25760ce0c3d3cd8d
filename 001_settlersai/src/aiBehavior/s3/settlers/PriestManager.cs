/*
 * Drives one priest of a player to cast economy spells. On every 201st Run it picks or confirms a
 * priest and then acts by race. Egyptian and Asian priests are sent to the door of the first
 * Storage building and, once standing there, cast a spell when enough fish or stones lie in piles
 * nearby. Priests of other races cast at the first Fortress door or walk to it. The chosen priest
 * index and the target position persist across runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.settlers
{
    class PriestManager : IManager
    {
        private readonly sbyte playerIndex;
        private readonly Race race;
        private List<int> listOfPriest;
        private bool priestOnPosition;
        private Coord priestPosition;
        /// <summary>
        /// -1 means no priest is chosen yet, and SetEconomyPriest then picks one.
        /// </summary>
        private int ecoPriestIndex;
        /// <summary>
        /// Run counter: a check happens once it passes 200, then it is reset to 0, or set to 100
        /// when the priest had to be sent away.
        /// </summary>
        private int allreadyChecked;
        private readonly ManagerTyp managerTyp = ManagerTyp.PRIEST_MANAGER;
        private string className = "PriestManager";


        public PriestManager(sbyte playerIndex, Race race)
        {
            this.playerIndex = playerIndex;
            this.race = race;
            ecoPriestIndex = -1;
            priestOnPosition = false;
        }

        public bool Run()
        {
            allreadyChecked++;
            if (allreadyChecked > 200)
            {
                allreadyChecked = 0;
                if (SetEconomyPriest())
                {
                    // Position is tested before EconomyMagic, against the target last stored by
                    // SendPriestToMarket.
                    priestOnPosition = GameData.Instance.settlerFunctions.IsSettlerOnCoord(priestPosition, ecoPriestIndex, 24);
                    EconomyMagic();
                }
            }
            return true;
        }

        private void EconomyMagic()
        {
            switch (race)
            {
                case Race.Egypt:
                    if (priestOnPosition)
                    {
                        // Counts fish lying on the coordinates returned around the target position
                        // with a range of 6.
                        int fishCount = GameData.Instance.pileFunctions.GetItemCount(Utilities.GetCoordinatesAround(priestPosition, 6).ToList(), ItemType.Fish);
                        GameData.Instance.logger.Log(playerIndex, className, "EconomyMagic: Player:" + playerIndex.ToString() + " fishCount:" + fishCount.ToString());
                        // For example, 16 fish casts only when meat is needed, while 20 or more
                        // always casts.
                        if (fishCount >= 20 || (IsMeatNeeded() && fishCount > 15))
                        {
                            GameData.Instance.gameApi.CastSpell(ecoPriestIndex, 2, priestPosition.x, priestPosition.y);
                        }
                    }
                    else
                    {
                        SendPriestToMarket(ecoPriestIndex);
                        // Setting the counter to 100 instead of 0 brings the next check after 101
                        // more runs instead of 201, so arrival is checked sooner.
                        allreadyChecked = 100;
                    }
                    break;
                case Race.Asia:
                    if (priestOnPosition)
                    {
                        int stoneCount = GameData.Instance.pileFunctions.GetItemCount(Utilities.GetCoordinatesAround(priestPosition, 6).ToList(), ItemType.Stones);
                        GameData.Instance.logger.Log(playerIndex, className, "EconomyMagic: Player:" + playerIndex.ToString() + " stoneCount:" + stoneCount.ToString());
                        if (stoneCount >= 20)
                        {
                            GameData.Instance.gameApi.CastSpell(ecoPriestIndex, 4, priestPosition.x, priestPosition.y);
                        }
                    }
                    else
                    {
                        SendPriestToMarket(ecoPriestIndex);
                        allreadyChecked = 100;
                    }
                    break;
                default:
                    // Races other than Egypt and Asia skip the Storage building and use the
                    // fortress instead.
                    MakeMagic();
                    break;
            }
        }

        private bool IsMeatNeeded()
        {
            int meat = GameData.Instance.playerFunctions.GetItemCount(playerIndex, ItemType.Meat);
            int bread = GameData.Instance.playerFunctions.GetItemCount(playerIndex, ItemType.Bread);
            int coal = GameData.Instance.playerFunctions.GetItemCount(playerIndex, ItemType.Coal);
            int ironOre = GameData.Instance.playerFunctions.GetItemCount(playerIndex, ItemType.IronOre);
            GameData.Instance.logger.Log(playerIndex, className, "IsMeatNeeded: Player:" + playerIndex.ToString() + " meat:" + meat.ToString() + " bread:" + bread.ToString() + " coal:" + coal.ToString() + " ironOre:" + ironOre.ToString());
            // Uses integer halves. With coal 10, iron ore 4, bread 8 and meat 3, the checks are 5
            // > 4 and 4 > 3, so meat counts as needed. With coal 1 the half is 0 and the result is
            // false.
            return (coal / 2) > ironOre && (bread / 2) > meat;
        }

        private bool SetEconomyPriest()
        {
            // An existing choice is kept while it still names this player's priest; otherwise the
            // first non-moving priest is taken.
            if (ecoPriestIndex == -1 || !CheckIfEcoPriestIndexIsAPriest())
            {
                listOfPriest = GameData.Instance.settlerFunctions.GetIndexListOfSettlerssNotMoveingByTyp((int)playerIndex, SettlerType.Priest).ToList();
                if (listOfPriest.Any())
                {
                    ecoPriestIndex = listOfPriest.First();
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Besides returning the answer, it resets ecoPriestIndex to -1 on a mismatch, so calling
        /// it has a side effect.
        /// </summary>
        private bool CheckIfEcoPriestIndexIsAPriest()
        {
            Settler settlerPriest = GameData.Instance.settlerFunctions.GetSettler(ecoPriestIndex);
            if (settlerPriest.owningPlayerIndex == playerIndex && settlerPriest.type.Equals(SettlerType.Priest))
            {
                return true;
            }
            ecoPriestIndex = -1;
            return false;
        }

        public bool SendPriestToMarket(int priestIndex)
        {
            GameData.Instance.logger.Log(playerIndex, className, "SendPriestToMarket: Player:" + playerIndex.ToString() + " priestIndex:" + priestIndex.ToString());
            List<Building> markets = GameData.Instance.buildingFunctions.GetBuildingsBy(playerIndex, BuildingType.Storage).ToList();
            if (markets.Any())
            {
                Building market = markets.First();
                // The log text calls CheckIfEcoPriestIndexIsAPriest, which can reset
                // ecoPriestIndex even though only priestIndex is moved here.
                GameData.Instance.logger.Log(playerIndex, className, "SendPriestToMarket: Player:" + playerIndex.ToString() + " marketCoordDoor:" + market.door.ToString() + " Priest: " + CheckIfEcoPriestIndexIsAPriest().ToString());
                // The door stored here is what later position checks and spell targets use.
                priestPosition = market.door;
                GameData.Instance.gameApi.MoveSettler(priestIndex, priestPosition.x, priestPosition.y, MoveMode.DEFAULT, true);
                return true;
            }
            return false;
        }

        public void MakeMagic()
        {
            List<Building> castleList = GameData.Instance.buildingFunctions.GetBuildingsBy(playerIndex, BuildingType.Fortress).ToList();
            if (castleList.Any())
            {
                // Within distance 20 of the first fortress door the priest casts there; otherwise
                // it is sent to that door and tried again on a later check.
                if (Utilities.GetDistance(GameData.Instance.settlerFunctions.GetSettler(ecoPriestIndex).currentCoord, new Coord(castleList.First().door.x, castleList.First().door.y)) < 20)
                {
                    GameData.Instance.gameApi.CastSpell(ecoPriestIndex, 4, castleList.First().door.x, castleList.First().door.y);
                }
                else
                {
                    GameData.Instance.gameApi.MoveSettler(ecoPriestIndex, castleList.First().door.x, castleList.First().door.y, MoveMode.DEFAULT, true);
                }
            }
        }

        public ManagerTyp GetManagerTyp()
        {
            return managerTyp;
        }
    }
}
