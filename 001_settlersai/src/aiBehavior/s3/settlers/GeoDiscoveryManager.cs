/*
 * Directs one faction's geologists each time Run is called, once the game time reaches 5. Every
 * currentCheckRate calls it refreshes a cached list of geologist settler indexes, converting one
 * free carrier when fewer than 4 are found. It then collects target coordinates from mine spots in
 * the faction's building plan or from existing mine buildings, and sends geologists to randomly
 * chosen targets. State carried between calls is the cached list, two tick counters, a check rate
 * that grows while geologists are plentiful, and a forceShuffle flag that periodically makes the
 * next move redirect busy geologists too.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.aiBehavior.s3.settlers
{
    class GeoDiscoveryManager : IManager
    {
        private readonly Faction faction;
        private readonly string className = nameof(GeoDiscoveryManager);
        private readonly ManagerTyp managerTyp = ManagerTyp.GEO_DISCOVERY_MANAGER;

        /// <summary>
        /// Calls between checks; grows by 10 per check that finds at least 4 geologists and stops
        /// once it reaches 1000 (50 + 95 × 10).
        /// </summary>
        private int currentCheckRate = 50;

        private readonly BuildingType[] mineBuildingTypes = new[]
        {
            BuildingType.CoalMine,
            BuildingType.IronMine,
            BuildingType.GoldMine,
            BuildingType.SulfurMineAmazon,
            BuildingType.SulfurMineAsia,
            BuildingType.GemMine
        };
        /// <summary>
        /// Cached geologist indexes, shared with maybeMoveGeos, which removes entries in place when
        /// a settler no longer matches.
        /// </summary>
        List<int> recruitedGeos = new List<int>();
        /// <summary>
        /// Starts at -1 so the first counted call increments it to 0, and 0 % rate == 0 triggers a
        /// check immediately.
        /// </summary>
        int tickCounter = -1;
        bool forceShuffle = false;
        /// <summary>
        /// Also starts at -1, so the first counted call reaches 0 and sets forceShuffle right away.
        /// </summary>
        int shuffleTickCounter = -1;

        public GeoDiscoveryManager(Faction faction)
        {
            this.faction = faction;
        }

        public bool Run()
        {
            // Before this time nothing is counted, so neither counter advances.
            if (GameData.Instance.playerFunctions.GetGameTime() >= 5)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "GeoDiscoveryManager start " + $"currentRate:{currentCheckRate}" + $" Next check at: {tickCounter}%{currentCheckRate} == 0");
                tickCounter++;
                shuffleTickCounter++;

                // While a shuffle is pending the counter keeps running unreset, so the next
                // shuffle comes at its next multiple of 1000 after the pending one is consumed.
                if (!forceShuffle)
                {
                    if (shuffleTickCounter % 1000 == 0)
                    {
                        forceShuffle = true;
                        shuffleTickCounter = 0;
                        GameData.Instance.logger.Log(faction.playerIndex, className, "Force shuffling geos on next action!");
                    }
                }

                if (tickCounter % currentCheckRate == 0)
                {
                    // Resetting here makes a changed currentCheckRate count from this check, e.g.
                    // rate 60 means the next check is 60 calls later.
                    tickCounter = 0;
                    // The player number is the 1-based index as a string, e.g. playerIndex 0 gives
                    // "1".
                    var pl = new PlayerNumber("" + (faction.playerIndex + 1));

                    //First Step
                    if (recruitedGeos.Count < 4)
                    {
                        // The cache is replaced by a fresh count only while it holds fewer than 4
                        // entries; once full it is reused until pruning shrinks it.
                        recruitedGeos = maybeRecruitGeos(pl);
                    }
                    else
                    {
                        GameData.Instance.logger.Log(faction.playerIndex, className, "Use cached geos.");
                    }

                    if (recruitedGeos.Any())
                    {
                        //Second Step
                        List<Coord> coordsInQuestion = new List<Coord>();
                        // Fills coordsInQuestion in place; an empty result is handled by
                        // maybeMoveGeos.
                        searchForSpotsToSendGeosTo(pl, coordsInQuestion);

                        //Third Step
                        maybeMoveGeos(coordsInQuestion, recruitedGeos);
                    }
                    else
                    {
                        GameData.Instance.logger.Log(faction.playerIndex, className, "No Geo to move around.");
                    }
                }
            }
            else
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "GeoDiscoveryManager Time has not come yet. " + GameData.Instance.playerFunctions.GetGameTime() + " < " + 5);
            }

            return true;
        }

        private void maybeMoveGeos(List<Coord> coordsInQuestion, List<int> geologistIndexes)
        {
            if (coordsInQuestion.Any())
            {
                // Walking backwards lets RemoveAt drop entries without skipping the next one, and
                // since this list is recruitedGeos, the pruning persists into the cache.
                for (int idx = geologistIndexes.Count - 1; idx >= 0; idx--)
                {
                    Settler geo = GameData.Instance.settlerFunctions.GetSettler(geologistIndexes[idx]);
                    //Check if geoligist is still alive and of type geo and under faction owner-sip
                    if (geo.owningPlayerIndex == faction.playerIndex && geo.type == SettlerType.Geologist)
                    {
                        // A pending shuffle redirects every matching geologist regardless of its
                        // current state.
                        if (forceShuffle || geo.currentState == (int)SettlerState.SOLDIER_IDLE_STATE)
                        {
                            //random coord
                            int randomCoord = GameData.Instance.gameApi.NextRandomInt(coordsInQuestion.Count()) - 1;
                            if (randomCoord < 0)
                            {
                                randomCoord = 0;
                            }
                            GameData.Instance.logger.Log(faction.playerIndex, className, "Random: " + randomCoord + " from Amount: " + coordsInQuestion.Count());
                            //move recruited geos
                            GameData.Instance.logger.Log(faction.playerIndex, className, "Move Geo " + geologistIndexes[idx] + " to " + coordsInQuestion[randomCoord]);
                            // Target coordinates are sent offset by one on each axis and narrowed
                            // to ushort.
                            GameData.Instance.gameApi.MoveSettler(geologistIndexes[idx], (ushort)(coordsInQuestion[randomCoord].x + 1), (ushort)(coordsInQuestion[randomCoord].y + 1), MoveMode.PATROL_OR_PERFORM_ACTION_AT_TARGET, false);
                        }
                        else
                        {
                            GameData.Instance.logger.Log(faction.playerIndex, className, "Not commanding geo: " + geologistIndexes[idx] + " since state is:" + (SettlerState)geo.currentState + "(" + geo.currentState + ")");
                        }
                    }
                    else
                    {
                        geologistIndexes.RemoveAt(idx);
                    }
                }
                // Cleared only when there were coordinates to send to; otherwise the shuffle stays
                // pending for the next check.
                if (forceShuffle)
                {
                    forceShuffle = false;
                    GameData.Instance.logger.Log(faction.playerIndex, className, "Forced shuffling geos!");
                }
            }
            else
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "No where to send the geos to");
            }
        }

        private void searchForSpotsToSendGeosTo(PlayerNumber pl, List<Coord> coordsInQuestion)
        {
            // Planned mine spots are the faction's building-plan entries whose type is one of
            // mineBuildingTypes.
            var plannedMineBuildingSpots = faction.buildingPlan.Where(elt => mineBuildingTypes.Contains(elt.GetBuildingType())).ToList();

            //Maybe built
            if (plannedMineBuildingSpots.Any() == false)
            {
                // With no planned mines, existing mine buildings are the only targets.
                addSpotsForAlreadyBuildMines(pl, coordsInQuestion);
                return;
            }
            foreach (ScoredBuildingSpot planned in plannedMineBuildingSpots)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "Add planned spot: " + planned.GetBuildingSpot());
                coordsInQuestion.Add(new Coord(planned.GetBuildingSpot().x, planned.GetBuildingSpot().y));
            }

            //Maybe add already build spots
            if (GameData.Instance.playerFunctions.GetGameTime() >= 15)
            {
                addSpotsForAlreadyBuildMines(pl, coordsInQuestion);
            }
        }

        /**
         * Counts the faction's geologists. If there are fewer than 4, converts one free carrier into a geologist when at least 10 carriers are free
         * 
         * Returns all geologists found
         */
        private List<int> maybeRecruitGeos(PlayerNumber pl)
        {
            GameData.Instance.logger.Log(faction.playerIndex, className, "Check currently available Geos");
            List<int> geologistIndexes = GameData.Instance.settlerFunctions.GetUnitsInArea(pl, new[] { SettlerType.Geologist }, null, 4, null, false, ">", 0);
            GameData.Instance.logger.Log(faction.playerIndex, className, "Found: " + geologistIndexes.Count);
            if (geologistIndexes.Count < 4)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "Recroute one more.");
                var cf = GameData.Instance.settlerFunctions.GetIndexListOfFreeCarriers(faction.playerIndex).ToList();
                GameData.Instance.logger.Log(faction.playerIndex, className, "Found free settlers: " + cf.Count);
                // Recruiting requires at least 10 free carriers and converts only the first one,
                // so at most one geologist is added per check.
                if (cf.Count >= 10)
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className, "Recrouted one");
                    GameData.Instance.gameApi.ConvertSettler(cf.First(), (int)SettlerType.Geologist);
                }
                else
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className, "Not enough free Carriers to justify recruit");
                }
            }
            else
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "Already enough. increase Tickrate " + currentCheckRate);
                if (currentCheckRate < 1000)
                {
                    currentCheckRate += 10;
                }
                GameData.Instance.logger.Log(faction.playerIndex, className, "... to " + currentCheckRate);
            }
            return geologistIndexes;
        }


        private void addSpotsForAlreadyBuildMines(PlayerNumber pl, List<Coord> coordsInQuestion)
        {
            GameData.Instance.logger.Log(faction.playerIndex, className, "No planned spots. Looking for already build mines");
            // Each matching building contributes its center coordinate as a target.
            var allBuild = GameData.Instance.buildingFunctions.GetBuildingsInArea(null, pl, mineBuildingTypes, new[] { ConstructionState.Any }, false, null);
            if (allBuild.Any())
            {
                foreach (Building build in allBuild)
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className, "Add mine spot: " + build.center + "(" + build.type + ")");
                    coordsInQuestion.Add(build.center);
                }
            }
            else
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "No build mines. Guess there is no mountain?");
            }
        }

        public ManagerTyp GetManagerTyp()
        {
            return managerTyp;
        }
    }
}
