/*
 * Holds the per-player state of one computer faction and advances it one step per Run. While the
 * AI is enabled, Run first rebuilds the faction's economy-sector list from game data, then calls
 * Do on the current state object and keeps the state it returns for the next call. The public
 * collections (building queues and plans, reserved spots, blocked and owned coordinates, managers)
 * are shared, mutable state that state objects and managers read and change. Of these, the class
 * itself writes only ecoSectorIndexes and blockedCoords. IsPeacTimeOver turns the protected
 * peaceTimeSetting into a yes/no check on soldier level or game time.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.aiBehavior.s3.factions.states;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.aiBehavior.s3.factions
{
    public abstract class Faction
    {
        public readonly sbyte playerIndex;
        
        public Dictionary<BuildingType, List<ScoredBuildingSpot>> PotentialBuildingSpots { get; set; }
        /// <summary>
        /// Sorted set, so tiles shared by overlapping building footprints are stored once. Filled
        /// by BlockCoords.
        /// </summary>
        public readonly SortedSet<Coord> blockedCoords = new ();
        public readonly Queue<WorkingArea> setWorkingArea= new();
        public readonly List<WorkingArea> workingAreaToRepeat= new();
        public Coord startPosition;
        /// <summary>
        /// Read by BlockCoords to pick the footprint shape, so it must be set before BlockCoords is
        /// called.
        /// </summary>
        public Race race;
        public readonly LinkedList<CustomBuilding> buildingsToBuild = new ();
        public readonly Queue<BuildingType> buildingsCanNotBuild = new();
        public readonly List<CustomBuilding> buildingsBuild = new ();
        public readonly LinkedList<CustomBuilding> buildingSpotsToBeReserved = new ();
        public readonly List<CustomBuilding> buildingsToStart = new();
        public readonly List<CustomBuilding> buildingReserved = new();
        public readonly LinkedList<ScoredBuildingSpot> buildingPlan = new ();
        public ScoredBuildingSpot nextBuildingSpotToCapture;
        public int currentCheckingIndex;
        /// <summary>
        /// Selects the branch in IsPeacTimeOver. Values 0 to 7 are handled; any other value is
        /// logged and treated as peace time not yet over.
        /// </summary>
        protected int peaceTimeSetting;
        public HashSet<Coord> PotentialTilesToConquer { get; set; } = new ();
        /// <summary>
        /// Rebuilt by SetEcoSector in the constructor and on every Run. Entry 0 is what
        /// currentEcoSectorIndex returns.
        /// </summary>
        public List<int> ecoSectorIndexes = new();
        public ImportantResources prioResource;
        public readonly HashSet<int> soldierIndexList = new ();
        /// <summary>
        /// Read by IsPeacTimeOver when peaceTimeSetting is 1, where any value above 0 ends peace
        /// time.
        /// </summary>
        public int soldiersLevel;
        public readonly SortedSet<ItemType> toolsToBuild = new();
        public SortedSet<Coord> ownedMapTileCoords = new();
        public HashSet<Coord> ownedRiverCoords = new();
        public HashSet<Coord> ownedFishCoords = new();
        public HashSet<Coord> ownedRiceCoords = new();
        public List<IManager> managers;

        public bool landExtenstionManagerDisable;
        public bool pioExtenstionManagerDisable = true;
        public bool enableHealManager = true;
        public Coord? hospitalCoord = null;

        private bool enabled = true;
        private bool hasValidEcoSector = true;
        /// <summary>
        /// Run calls Do on this without a null check, so it must be assigned before the first Run
        /// with the AI enabled. Each Run replaces it with the state that Do returns.
        /// </summary>
        public IState currentState;
        private const string CLASS_NAME = "Faction";

        protected Faction(sbyte playerIndex)
        {
            this.playerIndex = playerIndex;
            // Fills ecoSectorIndexes and hasValidEcoSector before any state runs. The true/false
            // result is ignored here and in Run; callers read getHasValidEcoSector instead.
            SetEcoSector();
        }

        public void Run()
        {
            if (enabled)
            {
                // Recomputed every step so the state sees this tick's sector ownership. When no
                // tower is found, hasValidEcoSector becomes false but the state still runs.
                SetEcoSector();
                currentState = currentState.Do(this);
            }
        }

        public bool getAIEnabled()
        {
            return enabled;
        }

        public void DisableAi()
        {
            enabled = false;
        }

        public void EnableAi()
        {
            enabled = true;
        }

        /// <summary>
        /// Collects every sector whose owningPlayer equals playerIndex, then moves the sector under
        /// the first tower's door to the front, and the fortress door's sector in front of that.
        /// Returns false and marks the sector invalid when the player has no small tower, big tower
        /// or fortress.
        /// </summary>
        private bool SetEcoSector()
        {
            ecoSectorIndexes.Clear();
            // Scans sector indices from 0 up to, but not including, the value GetMaxEcoSectorIndex
            // returns.
            for (var i = 0; i < GameData.Instance.playerFunctions.GetMaxEcoSectorIndex(); i++)
            {
                if (GameData.Instance.playerFunctions.GetEcoSector(i).owningPlayer == playerIndex)
                {
                    ecoSectorIndexes.Add(i);
                }
            }

            // A null area searches the whole map. The player is given as its number, playerIndex +
            // 1, in string form. The one-element ConstructionState array holds the enum's default
            // value.
            var towers =  GameData.Instance.buildingFunctions.GetBuildingsInArea(null, new PlayerNumber((this.playerIndex+1).ToString()), new BuildingType[] {BuildingType.SmallTower, BuildingType.BigTower, BuildingType.Fortress }, new ConstructionState[1], false);
            
            var towerList = towers.ToList();

            // On this early return, the list keeps only the owned sectors from the scan above and
            // nothing is logged.
            if(!towerList.Any()){
                this.hasValidEcoSector = false;
                return false;
            }

            ecoSectorIndexes.Insert(0, GameData.Instance.mapView.GetTile(towerList.First().door.x, towerList.First().door.y).ecoSectorIndex) ;
            this.hasValidEcoSector = true;

            var hq = GameData.Instance.buildingFunctions.GetBuildingsBy(this.playerIndex, BuildingType.Fortress).ToList();
            if (hq.Any())
            {
                // Inserted after the tower's sector, so the fortress sector ends up first. If the
                // player has no fortress, the first tower's sector stays first.
                ecoSectorIndexes.Insert(0, GameData.Instance.mapView.GetTile(hq.First().door.x, hq.First().door.y).ecoSectorIndex);
            }            
            
            // Drops repeats. Example: owned sectors [3,5], tower door in 5 and fortress door in 5
            // give [5,5,3,5] before this line and [5,3] after it.
            ecoSectorIndexes = ecoSectorIndexes.Distinct().ToList();
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME,"Eco Sectors found: "+ string.Join(",", ecoSectorIndexes ));
            return true;
        }

        public bool getHasValidEcoSector()
        {
            return hasValidEcoSector;
        }

        /// <summary>
        /// Returns the front entry chosen by SetEcoSector, and falls back to 0 when the list is
        /// empty.
        /// </summary>
        public int currentEcoSectorIndex()
        {
            if (ecoSectorIndexes.Any())
            {
                return ecoSectorIndexes[0];
            }

            return 0;
        }

        /// <summary>
        /// Game time comes from GetGameTime and is compared with strict greater-than. Example: with
        /// setting 3, a game time of 60 still returns false and 61 returns true.
        /// </summary>
        public bool IsPeacTimeOver()
        {
            switch (peaceTimeSetting)
            {
                case 0:
                    return true;
                case 1:
                    {
                        if (soldiersLevel > 0)
                        {
                            return true;
                        }

                        break;
                    }
                case 2:
                    {
                        if (GameData.Instance.playerFunctions.GetGameTime() > 35)
                        {
                            return true;
                        }

                        break;
                    }
                case 3:
                    {
                        if (GameData.Instance.playerFunctions.GetGameTime() > 60)
                        {
                            return true;
                        }

                        break;
                    }
                case 4:
                    {
                        if (GameData.Instance.playerFunctions.GetGameTime() > 90)
                        {
                            return true;
                        }

                        break;
                    }
                case 5:
                    {
                        if (GameData.Instance.playerFunctions.GetGameTime() > 100)
                        {
                            return true;
                        }

                        break;
                    }
                case 6:
                    {
                        if (GameData.Instance.playerFunctions.GetGameTime() > 30)
                        {
                            return true;
                        }

                        break;
                    }
                case 7:
                    {
                        if (GameData.Instance.playerFunctions.GetGameTime() > 80)
                        {
                            return true;
                        }

                        break;
                    }
                default:
                    GameData.Instance.logger.Log(-1, CLASS_NAME,"IsPeacTimeOver peaceTimeSetting not implemented: "+peaceTimeSetting);
                    break;
            }


            return false;
        }

        /// <summary>
        /// Marks every tile covered by the building's footprint at the spot's coordinate, using the
        /// faction's race for the footprint shape.
        /// </summary>
        public void BlockCoords(ScoredBuildingSpot scoredBuildingSpot)
        {
            foreach (var coords in BuildingSize.GetCoords(new Coord(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y),
                         scoredBuildingSpot.GetBuildingType(), race))
            {
                blockedCoords.Add(coords);
            }
        }
    }
}
