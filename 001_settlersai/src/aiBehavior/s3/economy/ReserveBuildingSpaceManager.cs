/*
 * Reserves building spots for a faction one at a time and changes the status of buildings through
 * the game API. Each Run does at most one step of each kind, in fixed order: the first entry of
 * faction.buildingsToStart, then the first of buildingsToStop, then the search for the first entry
 * of faction.buildingSpotsToBeReserved. The search scores owned tiles in windows of 400 spread
 * over several runs and then places the best unblocked spot. A placed reservation goes into
 * faction.buildingReserved and into buildingsToStop, so its status change waits for a later Run.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.economy
{
    public class ReserveBuildingSpaceManager : IManager
    {
        private readonly Faction faction;
        /// <summary>
        /// Rolling scan position over faction.ownedMapTileCoords; it grows by 400 per scored window
        /// and goes back to 0 after a placement or when no spot is left.
        /// </summary>
        private int currentCheckingIndex;
        private readonly string className = "ReserveBuildingSpaceManager";
        private readonly List<ScoredBuildingSpot> scoredBuildingSpots = new List<ScoredBuildingSpot>();
        private readonly List<CustomBuilding> buildingsToStop = new List<CustomBuilding>();

        public ReserveBuildingSpaceManager(Faction faction)
        {
            this.faction = faction;
        }

        public bool ReserveBuildingSpace(BuildingType buildingType)
        {
            return true;
        }

        /// <summary>
        /// Looks up the game's building index from player, type and coordinate; on -1 nothing is
        /// sent and false leaves the building in its queue, so the caller retries it on the next
        /// Run.
        /// </summary>
        private bool ChangeBuildingStatus(CustomBuilding building, bool stopped)
        {
            var buildingIndex = GameData.Instance.buildingFunctions.GetBuildingsIndexBy(faction.playerIndex, building.Type, building.Coord);
            if (buildingIndex == -1)
            {
                return false;
            }

            GameData.Instance.gameApi.ChangeBuildingStatus(buildingIndex, stopped);
            return true;
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.RESERVE_BUILDING_SPACE_MANAGER;
        }

        public bool Run()
        {
            StartBuilding();
            StopBuildings();
            ReserveNextBuildingSpot();
            return true;
        }

        private void StopBuildings()
        {
            if (!buildingsToStop.Any())
            {
                return;
            }

            var buildingToBeStopped = buildingsToStop.First();
            if (!ChangeBuildingStatus(buildingToBeStopped, false))
            {
                return;
            }
            GameData.Instance.logger.Log(faction.playerIndex, className, "StopBuildings Building " + buildingToBeStopped);
            buildingsToStop.Remove(buildingToBeStopped);
        }

        private void StartBuilding()
        {
            if (!faction.buildingsToStart.Any())
            {
                return;
            }

            var buildingToBeStarted = faction.buildingsToStart.First();
            if (!ChangeBuildingStatus(buildingToBeStarted, true))
            {
                return;
            }
            GameData.Instance.logger.Log(faction.playerIndex, className, "StartBuilding Building " + buildingToBeStarted);
            faction.buildingsToStart.Remove(buildingToBeStarted);
        }

        private void ReserveNextBuildingSpot()
        {
            if (!faction.buildingSpotsToBeReserved.Any())
            {
                return;
            }

            // Scoring runs before the window check, so the window that pushes the index past the
            // tile count is still added. Example with 1000 owned tiles: runs score from 0, 400 and
            // 800 (the last taking 200), the index reaches 1200 and that third run already picks a
            // spot.
            FindScoredBuildingSpots();

            // Waits until the rolling index has gone past every owned tile. Below 400 tiles one
            // run covers every tile.
            if (currentCheckingIndex <= faction.ownedMapTileCoords.Count())
            {
                return;
            }

            // If placement fails, only that spot is dropped and the index stays past the tile
            // count, so the next Run adds one more window and retries at once.
            var scoredBuildingSpot = GetBestSpotAndCheckIfBlocked();
            if (scoredBuildingSpot != null)
            {
                PlaceBuilding(scoredBuildingSpot);
                return;
            }

            // Every gathered spot was blocked and dropped, so the scan restarts from the first
            // tile.
            currentCheckingIndex = 0;
        }

        private void FindScoredBuildingSpots()
        {
            var buildingSpots = GameData.Instance.buildingFunctions.GetScoredBuildingSpots(faction.buildingSpotsToBeReserved.First(), faction, GetTileListToCheck().ToHashSet(), false);
            if (buildingSpots == null)
            {
                return;
            }

            foreach (var buildingSpot in buildingSpots)
            {
                scoredBuildingSpots.Add(buildingSpot);
            }
        }

        /// <summary>
        /// The window starts at the index modulo the tile count: index 1200 with 1000 tiles starts
        /// at 200. Below 400 tiles the whole list is returned.
        /// </summary>
        private List<Coord> GetTileListToCheck()
        {
            int numberOfTiles = faction.ownedMapTileCoords.Count();
            if (numberOfTiles < 400)
            {
                currentCheckingIndex += 400;
                return faction.ownedMapTileCoords.ToList();
            }

            int currentFirstIndexToCheck = currentCheckingIndex % numberOfTiles;
            currentCheckingIndex += 400;
            return faction.ownedMapTileCoords
                .Skip(currentFirstIndexToCheck)
                .Take(400)
                .ToList();
        }

        /// <summary>
        /// A blocked best spot is removed here and from faction.ownedMapTileCoords, so later scans
        /// skip that tile; the recursion ends with null once the list is empty.
        /// </summary>
        private ScoredBuildingSpot GetBestSpotAndCheckIfBlocked()
        {
            if (!scoredBuildingSpots.Any())
            {
                return null;
            }

            var bestScoredBuildingSpot = BestBuildingSpot.GetBestSpotByScore(scoredBuildingSpots);
            if (faction.blockedCoords.Contains(new Coord(bestScoredBuildingSpot.GetBuildingSpot().x, bestScoredBuildingSpot.GetBuildingSpot().y)))
            {
                faction.ownedMapTileCoords.Remove(new Coord(bestScoredBuildingSpot.GetBuildingSpot().x,
                    bestScoredBuildingSpot.GetBuildingSpot().y));
                scoredBuildingSpots.Remove(bestScoredBuildingSpot);
                return GetBestSpotAndCheckIfBlocked();
            }

            return bestScoredBuildingSpot;
        }

        private void PlaceBuilding(ScoredBuildingSpot bestScoredBuildingSpot)
        {
            if (GameData.Instance.buildingFunctions.PlaceBuilding(faction.playerIndex, bestScoredBuildingSpot, faction.setWorkingArea))
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "PlaceBuilding: " + bestScoredBuildingSpot.GetBuildingType());
                scoredBuildingSpots.Clear();
                UpdateBuildingData(bestScoredBuildingSpot);
                faction.BlockCoords(bestScoredBuildingSpot);
            }
            else
            {
                scoredBuildingSpots.Remove(bestScoredBuildingSpot);
            }
        }

        /// <summary>
        /// Copies the chosen coordinate into the first pending reservation, queues it for a status
        /// change, dequeues it, and resets the index so the next reservation scans from the start.
        /// </summary>
        private void UpdateBuildingData(ScoredBuildingSpot bestScoredBuildingSpot)
        {
            var reservedSpot = faction.buildingSpotsToBeReserved.First();
            reservedSpot.Coord = new Coord(bestScoredBuildingSpot.GetBuildingSpot().x, bestScoredBuildingSpot.GetBuildingSpot().y);
            
            faction.buildingReserved.Add(reservedSpot);
            buildingsToStop.Add(reservedSpot);
            GameData.Instance.logger.Log(faction.playerIndex, className, "UpdateBuildingData: Building " + reservedSpot);
            faction.buildingSpotsToBeReserved.RemoveFirst();
            currentCheckingIndex = 0;
        }
    }
}
