/*
 * Searches a faction's owned tiles for scored spots for one building type and places that building
 * until TargetBuildCount is reached. Run sets a tile budget from the compute time and
 * performanceFactor, and each call scores the next window of faction.ownedMapTileCoords into
 * listPossibleBuildingSpots; once the index passes the end, cantFindBuildingSpot records whether
 * fewer than two spots were found. Separately, PlaceBuildingIfAllowed rescores the gathered spots,
 * takes the best one not in faction.blockedCoords and places it. The subclasses here set faction,
 * performanceFactor, className and Building in their constructors.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.economy.builders
{
    public abstract class Builder
    {
        public CustomBuilding Building { get; protected set; }

        public bool PlaceBuildingAllowed { get; set; }
        public bool reserveBuilding;

        public int BuildCount { get; set; }
        public int TargetBuildCount { get; set; }
        protected readonly List<ScoredBuildingSpot> listPossibleBuildingSpots = new List<ScoredBuildingSpot>();
        private readonly List<ScoredBuildingSpot> buildingsPlaced = new List<ScoredBuildingSpot>();
        private const int MAX_SCORED_BUILDING_SPOT_CHECK = 200;
        protected int maxTilesToCheck;
        protected int currentCheckingIndex;
        public bool cantFindBuildingSpot;
        protected double performanceFactor;
        protected Faction faction;
        protected string className;
        /// <summary>
        /// When true, PlaceBuildingIfAllowed places even while PlaceBuildingAllowed is false;
        /// cleared once the target count is reached.
        /// </summary>
        protected bool ignorePlaceBuildingAllowed;

        public virtual void Run(int computeTime)
        {
            // Allowed placing doubles the budget, so spots are gathered faster while a building is
            // wanted.
            if (PlaceBuildingAllowed)
            {
                Build(computeTime * 2);
                return;
            }

            Build(computeTime);
        }

        protected void Build(int computeTime)
        {
            // Example: computeTime 10 with performanceFactor 20 gives 200 tiles per window, or 400
            // while placing is allowed.
            maxTilesToCheck = (int) (computeTime * performanceFactor);
            CheckMapTiles();
        }

        public void PlaceBuildingIfAllowed()
        {
            if (!ignorePlaceBuildingAllowed && !PlaceBuildingAllowed)
            {
                return;
            }

            if (TargetBuildCount > BuildCount)
            {
                var bestScoredBuildingSpot = GetBestSpotAndCheckIfBlocked();
                if (bestScoredBuildingSpot != null)
                {
                    PlaceBuilding(bestScoredBuildingSpot);
                }
            }
        }

        protected void CheckMapTiles()
        {
            // Inside the owned tile list one more window is scored; past its end the outcome of
            // the whole scan is judged instead.
            if (currentCheckingIndex < faction.ownedMapTileCoords.Count)
            {
                FindScoredBuildingSpots();
            }
            else
            {
                // Fewer than two spots counts as failure and restarts the scan from 0; with two or
                // more the list is kept and the index stays past the end, so no more windows are
                // scored until the faction owns more tiles.
                if (listPossibleBuildingSpots.Count < 2)
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className, " cantFindBuildingSpot");
                    cantFindBuildingSpot = true;
                    currentCheckingIndex = 0;
                }
                else
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className, " BuildingSpots found: " + listPossibleBuildingSpots.Count);
                    cantFindBuildingSpot = false;
                }
            }
        }

        private void FindScoredBuildingSpots()
        {
            var buildingSpots = GameData.Instance.buildingFunctions.GetScoredBuildingSpots(Building, faction, GetTileListToCheck().ToHashSet(), false);
            if (buildingSpots == null)
            {
                return;
            }

            foreach (var buildingSpot in buildingSpots)
            {
                listPossibleBuildingSpots.Add(buildingSpot);
            }
        }

        private IEnumerable<Coord> GetTileListToCheck()
        {
            int numberOfTiles = faction.ownedMapTileCoords.Count();
            // When all owned tiles fit in one budget, the whole list is returned and
            // currentCheckingIndex does not advance, so every run rescans all tiles and
            // CheckMapTiles stays in its scanning branch.
            if (numberOfTiles < maxTilesToCheck)
            {
                return faction.ownedMapTileCoords.ToList();
            }

            // With 1000 tiles and a budget of 400, windows start at 0, 400 and 800, the last
            // yielding 200 tiles, and the index ends at 1200.
            int currentFirstIndexToCheck = currentCheckingIndex % numberOfTiles;
            currentCheckingIndex += maxTilesToCheck;
            return faction.ownedMapTileCoords.Skip(currentFirstIndexToCheck).Take(maxTilesToCheck).ToList();
        }

        protected void PlaceBuilding(ScoredBuildingSpot bestScoredBuildingSpot)
        {
            // Spots with a zero x or y coordinate are dropped without a placement attempt.
            if (bestScoredBuildingSpot.GetBuildingSpot().x == 0 || bestScoredBuildingSpot.GetBuildingSpot().y == 0)
            {
                listPossibleBuildingSpots.Remove(bestScoredBuildingSpot);
                return;
            }

            if (GameData.Instance.buildingFunctions.PlaceBuilding(faction.playerIndex, bestScoredBuildingSpot, faction.setWorkingArea))
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "PlaceBuilding: " + bestScoredBuildingSpot.GetBuildingType() + " BuildCount: " + BuildCount + " TargetBuildCount: " + TargetBuildCount);
                UpdateBuildingData(bestScoredBuildingSpot);
                faction.BlockCoords(bestScoredBuildingSpot);
                BuildCount++;
                buildingsPlaced.Add(bestScoredBuildingSpot);
                // Reaching the target turns placing off and also clears the background mode that
                // subclasses set.
                if (BuildCount >= TargetBuildCount)
                {
                    PlaceBuildingAllowed = false;
                    ignorePlaceBuildingAllowed = false;
                }
            }

            // The spot leaves the list whether placement succeeded or failed, so a failing spot is
            // not retried.
            listPossibleBuildingSpots.Remove(bestScoredBuildingSpot);
        }

        private void UpdateBuildingData(ScoredBuildingSpot bestScoredBuildingSpot)
        {
            CustomBuilding building = new CustomBuilding(bestScoredBuildingSpot.GetBuildingType(),
                bestScoredBuildingSpot.Variant,
                new Coord(bestScoredBuildingSpot.GetBuildingSpot().x, bestScoredBuildingSpot.GetBuildingSpot().y));
            faction.buildingsBuild.Add(building);
            GameData.Instance.logger.Log(faction.playerIndex, className, "Placed Building Player:" + faction.playerIndex + " Building " + building);
        }

        protected ScoredBuildingSpot GetBestSpotAndCheckIfBlocked()
        {
            // Scores can change as the faction builds, so the gathered spots are rescored before
            // picking.
            RecalculateScoreForBuildingSpots();
            int num = 0;
            while (true)
            {
                num++;
                // num rises before the check, so at most 200 best spots are examined per call; if
                // all of them are blocked, null is returned even though spots remain.
                if (!listPossibleBuildingSpots.Any() || num > MAX_SCORED_BUILDING_SPOT_CHECK)
                {
                    break;
                }

                var bestScoredBuildingSpot = BestBuildingSpot.GetBestSpotByScore(listPossibleBuildingSpots);
                if (!faction.blockedCoords.Contains(new Coord(bestScoredBuildingSpot.GetBuildingSpot().x, bestScoredBuildingSpot.GetBuildingSpot().y)))
                {
                    return bestScoredBuildingSpot;
                }

                listPossibleBuildingSpots.Remove(bestScoredBuildingSpot);
            }

            return null;
        }

        private void RecalculateScoreForBuildingSpots()
        {
            // The coordinate set drops duplicates from repeated scans; the list is rebuilt from a
            // fresh scoring of only those tiles and stays empty when scoring returns null.
            var coords = new HashSet<Coord>();
            foreach (var listPossibleBuildingSpot in listPossibleBuildingSpots)
            {
                coords.Add(new Coord(listPossibleBuildingSpot.GetBuildingSpot().x, listPossibleBuildingSpot.GetBuildingSpot().y));
            }

            listPossibleBuildingSpots.Clear();
            var buildingSpots = GameData.Instance.buildingFunctions.GetScoredBuildingSpots(Building, faction, coords, false);
            if (buildingSpots == null)
            {
                return;
            }

            foreach (var buildingSpot in buildingSpots)
            {
                listPossibleBuildingSpots.Add(buildingSpot);
            }
        }

        private bool CheckIfBuildingIsReserved()
        {
            if (faction.currentCheckingIndex == 0 && faction.buildingReserved.Any())
            {
                CustomBuilding nextBuilding = faction.buildingsToBuild.First();
                foreach (var reserved in faction.buildingReserved)
                {
                    if (reserved.Type == nextBuilding.Type)
                    {
                        faction.buildingsToStart.Add(reserved);
                        faction.buildingsToBuild.RemoveFirst();
                        faction.buildingReserved.Remove(reserved);
                        faction.buildingsBuild.Add(reserved);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
