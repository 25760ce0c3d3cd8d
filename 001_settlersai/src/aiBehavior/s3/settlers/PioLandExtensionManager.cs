/*
 * Expands one faction's territory by sending a group of pioneers from the faction's border to a
 * chosen spot and then placing a building there. Run is called repeatedly. Every sixth call it
 * picks a target spot and, if a spot is found, PioStreet orders the pioneer group to capture a
 * path to it. The same call then tries to place the building on the pending spot. Every 31st call
 * it cancels the pending street if a pioneer is near land owned by another player. The shared
 * pioStreetCanBeBuild flag and the pioStreetBuilding list keep at most one street in flight, and a
 * growing extensionDistance eventually hands expansion over to the other land extension manager.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;
using settlers_ai.s3;
using settlers_ai.s3.api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.aiBehavior.s3.settlers
{
    /// <summary>
    /// Manager that picks pioneer targets in a fixed priority. A mine for faction.prioResource
    /// comes first, then a small tower toward faction.nextBuildingSpotToCapture, then a small tower
    /// near the start position. It keeps a pioneer street running until the building is placed or
    /// the street is abandoned.
    /// </summary>
    class PioLandExtensionManager : IManager
    {
        private readonly Faction faction;
        private readonly String className = "PioLandExtensionManager";
        private readonly ManagerTyp managerTyp = ManagerTyp.PIO_LAND_EXTENSION_MANAGER;

        /// <summary>
        /// Size of the pioneer group; set to 5 in the constructor and used both as the minimum
        /// pioneer count and as the number of carriers converted when pioneers are short.
        /// </summary>
        private readonly int numbOfPios;

        private readonly Queue<Coord> pioJobs;
        private readonly List<PioJob> pioJobsInWork;
        /// <summary>
        /// Targets whose pathway capture succeeded and that still wait for their building to be
        /// placed; only the first entry is ever acted on.
        /// </summary>
        private readonly List<ScoredBuildingSpot> pioStreetBuilding;
        private readonly bool piosBuild;
        /// <summary>
        /// Tick counter that throttles CheackForLandExtension and CheckIfPioStreetTowerCanBePlaced
        /// to every sixth Run call.
        /// </summary>
        private int allreadyChecked;
        /// <summary>
        /// True while no street is in flight; PioStreet clears it on success and the placement
        /// check or a cancel sets it again.
        /// </summary>
        public bool pioStreetCanBeBuild;
        /// <summary>
        /// Tick counter that throttles the proximity check to every 31st Run call.
        /// </summary>
        private int notOftenCheck;
        private int placedTower;

        /// <summary>
        /// Rally point for pioneers and the centre for the plain tower search; the constructor
        /// prefers the first Fortress door over the passed coordinate.
        /// </summary>
        private Coord startPosition;
        /// <summary>
        /// Search radius for FindPlaceForPioStreetTower; grows by 15 per round that starts no
        /// street and switches this manager off once it reaches 120.
        /// </summary>
        private int extensionDistance = 45;
        /// <summary>
        /// Resource amount handed to the closest-field lookup for mines; raised by 100 per failed
        /// search and reset to 100 when a spot is found.
        /// </summary>
        private int minResource = 100;

        public PioLandExtensionManager(Faction faction, Coord startPosition)
        {
            this.faction = faction;

            // If the faction already owns a Fortress, its door overrides the caller's start
            // coordinate so pioneers rally at the fortress.
            var townCenters = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.Fortress).ToList();
            if (townCenters.Any())
            {
                this.startPosition = townCenters.First().door;
            }
            else
            {
                this.startPosition = startPosition;
            }
            
            pioJobs = new Queue<Coord>();
            pioJobsInWork = new List<PioJob>();

            pioStreetBuilding = new List<ScoredBuildingSpot>();
            numbOfPios = 5;

            allreadyChecked = 0;
            pioStreetCanBeBuild = true;
            piosBuild = false;
        }
        /// <summary>
        /// Always returns true. For example, allreadyChecked is reset when it reaches 6, so calls
        /// 6, 12, 18 and so on do the expansion work, while notOftenCheck triggers on calls 31, 62
        /// and so on.
        /// </summary>
        public bool Run()
        {
            allreadyChecked++;
            if (allreadyChecked > 5)
            {
                allreadyChecked = 0;

                CheackForLandExtension();
                CheckIfPioStreetTowerCanBePlaced();
            }
            notOftenCheck++;
            if (notOftenCheck > 30)
            {
                notOftenCheck = 0;
                StopPiosCloseToTeammate();
            }
            return true;
        }

        /// <summary>
        /// Returns true only when a new street was started this round. Every other round in which
        /// no street was in flight costs 15 of distance. Starting at 45, five such rounds reach
        /// 45+75=120. At that point the faction's pioneer expansion is switched off and the other
        /// land extension manager is enabled.
        /// </summary>
        public bool CheackForLandExtension()
        {

            if (pioStreetCanBeBuild)
            {
                ScoredBuildingSpot scoreBuildingSpot = null;
                // Branch order sets the priority: a wanted resource mine beats a capture target,
                // which beats plain expansion; the last branch is skipped once this manager has
                // disabled itself.
                if (faction.prioResource != ImportantResources.NOTHING)
                {
                    scoreBuildingSpot = FindPlaceForPioStreetBuilding();
                }
                else if(faction.nextBuildingSpotToCapture != null)
                {
                    Coord pioStreetTargetCoord = new Coord(faction.nextBuildingSpotToCapture.GetBuildingSpot().x, faction.nextBuildingSpotToCapture.GetBuildingSpot().y);
                    scoreBuildingSpot = FindPlaceForPioStreetTowerInDirectionOf(pioStreetTargetCoord);
                }
                else if (!faction.pioExtenstionManagerDisable)
                {
                    scoreBuildingSpot = FindPlaceForPioStreetTower();
                }
                if (scoreBuildingSpot != null)
                {
                    if (PioStreet(scoreBuildingSpot))
                    {
                        return true;
                    }

                }
                // Reached both when no spot was found and when PioStreet failed, including the
                // round spent converting carriers into pioneers.
                extensionDistance += 15;

            }
            // Checked even while a street is in flight, but extensionDistance only changes in the
            // block above, so the switch-off happens on the round that pushes it to 120.
            if (extensionDistance >= 120 && !faction.pioExtenstionManagerDisable)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "PIO Land Extension IS DONE: Player: " + faction.playerIndex);
                faction.pioExtenstionManagerDisable = true;
                faction.landExtenstionManagerDisable = false;
            }
            return false;
        }

        /// <summary>
        /// Works in three steps, each picking the candidate nearest the target with a strict
        /// comparison, so ties keep the earlier item. First it finds the owned field nearest the
        /// target, then the unowned field within 40 of that field that lies nearest the target.
        /// Around that frontier field it asks the game for small tower spots and returns null when
        /// any step finds nothing.
        /// </summary>
        private ScoredBuildingSpot FindPlaceForPioStreetTowerInDirectionOf(Coord target)
        {
            List<MapField> ownedMapFields = GameData.Instance.mapView.GetFieldsOwnedBy(faction.playerIndex).ToList();

            if (!ownedMapFields.Any())
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "Keine beanspruchten Felder gefunden");
                return null;
            }

            MapField closestField = ownedMapFields.Aggregate((currentClosest, next) =>
                Utilities.GetDistance(new Coord(next.centerX, next.centerY), target) <
                Utilities.GetDistance(new Coord(currentClosest.centerX, currentClosest.centerY), target)
                    ? next
                    : currentClosest);

            List<MapField> neighbors = MapFunctions.GetFieldsNotOwnedByAnyPlayer(GameData.Instance.mapView.GetFieldsAround(new Coord(closestField.centerX, closestField.centerY), 40).ToList()).ToList();

            if (!neighbors.Any())
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "FindPlaceForPioStreetTowerInDirectionOf Keine freien Nachbarfelder gefunden");
                return null;
            }

            MapField frontierField = neighbors.Aggregate((currentClosest, next) =>
                Utilities.GetDistance(new Coord(next.centerX, next.centerY), target) <
                Utilities.GetDistance(new Coord(currentClosest.centerX, currentClosest.centerY), target)
                    ? next
                    : currentClosest);

            var spots = GameData.Instance.gameApi.FindBuildingSpotsNear(frontierField.centerX, frontierField.centerY, faction.playerIndex, BuildingType.SmallTower, 8, true).ToList();

            if (spots.Any())
            {
                // Digging effort decides first and distance to the target only breaks ties, so a
                // flat spot farther away beats a steep spot closer to the target.
                var bestSpot = spots
                    .OrderBy(spot => spot.diggingEffort)
                    .ThenBy(spot => Utilities.GetDistance(new Coord(spot.x, spot.y), target))
                    .First();

                // Score is 10 minus digging effort, so an effort of 3 gives a score of 7; the spot
                // is blocked in the faction so other planners do not claim it meanwhile.
                var scoredSpot = new ScoredBuildingSpot(bestSpot, 10- bestSpot.diggingEffort, bestSpot.diggingEffort, BuildingType.SmallTower, BuildingVariant.Variant1);
                faction.BlockCoords(scoredSpot);
                return scoredSpot;
            }
            GameData.Instance.logger.Log(faction.playerIndex, className,  "FindPlaceForPioStreetTowerInDirectionOf  kein geeigneter Bauplatz gefunden ");
            return null;
        }
        /// <summary>
        /// Fills unit group 0, the group CapturePathway is later told to use, with the first
        /// numbOfPios pioneers in list order. It returns false without touching the group when
        /// fewer pioneers exist.
        /// </summary>
        private unsafe bool UpdatePioUnitGroupForPioStreet()
        {
            List<int> pios = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp(faction.playerIndex, SettlerType.Pioneer).ToList();
            if (pios.Any() && pios.Count() >= numbOfPios)
            {
                ushort[] unitsIds = new ushort[numbOfPios];
                for (int i = 0; i < numbOfPios; i++)
                {
                    unitsIds[i] = Convert.ToUInt16(pios.ElementAt(i));
                    GameData.Instance.logger.Log(faction.playerIndex, className, "UpdatePioUnitGroupForPioStreet Player: " + faction.playerIndex + " Array index: " + i);
                }
                // The array is pinned so the raw pointer stays valid for the duration of the
                // native UpdateUnitGroup call.
                fixed (ushort* currPtrU = &unitsIds[0])
                {
                    GameData.Instance.gameApi.UpdateUnitGroup(Convert.ToUInt32(faction.playerIndex), 0, 5, currPtrU);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Needs a full pioneer group first. When pioneers are short, it converts free carriers and
        /// returns false, so a later round retries with the new pioneers. On success it queues the
        /// target for placement and blocks further streets until that target is resolved.
        /// </summary>
        public bool PioStreet(ScoredBuildingSpot target)
        {
            GameData.Instance.logger.Log(faction.playerIndex, className,  "PioStreet " + faction.playerIndex);
            Coord targetCoord = new Coord(target.GetBuildingSpot().x, target.GetBuildingSpot().y);
            if (pioStreetCanBeBuild)
            {
                if (!UpdatePioUnitGroupForPioStreet())
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className,  "Piostreet Player: " + faction.playerIndex + " MakeNewPios ");
                    MakeNewPios(numbOfPios);
                    return false;
                }
                else
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className,  "Piostreet Player: " + faction.playerIndex + " UpdatePioUnitGroup ");
                    // The street starts from the border of the owned field nearest the target
                    // rather than from the start position, keeping the captured path as short as
                    // possible.
                    MapField containerMapField = MapFunctions.GetClosestFieldOwendBy(faction.playerIndex, targetCoord);
                    if (containerMapField != null)
                    {
                        List<Coord> containerMapBorderCoords = MapFunctions.GetBorder(faction.playerIndex, containerMapField).ToList();

                        if (containerMapBorderCoords.Any())
                        {
                            // Seeded with the first border coordinate and keeping the left item on
                            // ties, so among equally near coordinates the earliest one wins.
                            Coord nearestBorderCoord = containerMapBorderCoords.Aggregate(
                                containerMapBorderCoords.First(),
                                (a, b) => Utilities.GetDistance(a, targetCoord) < Utilities.GetDistance(b, targetCoord) ? a : b);

                            GameData.Instance.logger.Log(faction.playerIndex, className,  "Player: " + faction.playerIndex + " New Job Target: " + target.GetBuildingSpot().x + "/" + target.GetBuildingSpot().y + " nearsCoord: " + nearestBorderCoord.x + "/" + nearestBorderCoord.y + " Building: " + target.GetBuildingType());

                            var targetMapTile = GameData.Instance.mapView.GetTile(nearestBorderCoord.x, nearestBorderCoord.y);
                            // A border coordinate in a different economy sector than the faction's
                            // current one is rejected without ordering a pathway, and no
                            // alternative border coordinate is tried.
                            if (targetMapTile.ecoSectorIndex != faction.currentEcoSectorIndex())
                            {

                                return false;
                            }

                            if (GameData.Instance.gameApi.CapturePathway(Convert.ToUInt32(faction.playerIndex), 0, nearestBorderCoord.x, nearestBorderCoord.y, targetCoord.x, targetCoord.y))
                            {
                                pioStreetBuilding.Add(target);
                                pioStreetCanBeBuild = false;
                                return true;
                            }
                            else
                            {
                                GameData.Instance.logger.Log(faction.playerIndex, className,  " Piostreet Player: " + faction.playerIndex + " CapturePathway failed: " + nearestBorderCoord + " Target: " + target);
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Converts at most min(numb, free carriers) carriers into pioneers. It returns true
        /// whenever any free carrier existed, even if fewer than numb were converted, and false
        /// when there were none.
        /// </summary>
        private bool MakeNewPios(int numb)
        {
            List<int> freeCarrier = GameData.Instance.settlerFunctions.GetIndexListOfFreeCarriers(faction.playerIndex).ToList();
            GameData.Instance.logger.Log(faction.playerIndex, className,  "freeCarrier: " + freeCarrier.Count());
            if (freeCarrier.Any())
            {
                for (int i = 0; i < numb && i < freeCarrier.Count(); i++)
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className,  " carrier to pio: " + i);
                    GameData.Instance.gameApi.ConvertSettler(freeCarrier.ElementAt(i), (int)SettlerType.Pioneer);
                }
                return true;
            }
            return false;
        }

        private void ConvertNotMoveingPiosToCarrier()
        {
            var pios = GameData.Instance.settlerFunctions.GetIndexListOfSettlerssNotMoveingByTyp(faction.playerIndex, SettlerType.Pioneer);
            foreach (int pio in pios)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className,  "Player " + faction.playerIndex + " pio to carrier: " + pio);
                GameData.Instance.gameApi.ConvertSettler(pio, 0);
            }
        }

        /// <summary>
        /// Every pioneer, not only those in the street group, is sent to a point offset by 5 on
        /// both axes from startPosition.
        /// </summary>
        private void MoveAllPioToStartPosition()
        {
            var pios = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp(faction.playerIndex, SettlerType.Pioneer).ToList();
            GameData.Instance.logger.Log(faction.playerIndex, className,  "Send Pios to startposition pios count: " + pios.Count());
            foreach (int pioIndex in pios)
            {
                GameData.Instance.gameApi.MoveSettler(pioIndex, (ushort)(startPosition.x + 5), (ushort)(startPosition.y + 5), MoveMode.DEFAULT, true);
                GameData.Instance.logger.Log(faction.playerIndex, className,  "Send Pios to startposition pio: " + pioIndex);
            }
        }

        private bool AssignPioJob(int pio)
        {


            if (pioJobs.Any())
            {

                Coord pioTarget = pioJobs.Dequeue();
                pioJobsInWork.Add(new PioJob(pio, pioTarget));
                GameData.Instance.logger.Log(faction.playerIndex, className,  " Send Pio:" + pio + " Job: " + pioTarget.x + "/" + pioTarget.y);
                GameData.Instance.gameApi.MoveSettler(pio, pioTarget.x, pioTarget.y, MoveMode.PATROL_OR_PERFORM_ACTION_AT_TARGET, true);



                return true;
            }

            return false;
        }
        /// <summary>
        /// Handles only the first pending target. A successful placement resolves it. A failed
        /// placement is given up only once no pioneer is still moving, so a street still under way
        /// keeps being retried on later ticks instead of being dropped early.
        /// </summary>
        private void CheckIfPioStreetTowerCanBePlaced()
        {
            if (pioStreetBuilding.Any())
            {
                ScoredBuildingSpot scoredBuilding = pioStreetBuilding.First();
                bool isPlacedTower = GameData.Instance.buildingFunctions.PlaceBuilding(new Coord(scoredBuilding.GetBuildingSpot().x, scoredBuilding.GetBuildingSpot().y), faction.playerIndex, scoredBuilding.GetBuildingType(), 3);
                if (isPlacedTower)
                {
                    // Only the resource branch queues something other than a small tower, so a
                    // placed non-tower means the wanted mine exists; the resource priority is
                    // cleared and the mine is recorded as built.
                    if(scoredBuilding.GetBuildingType() != BuildingType.SmallTower)
                    {
                        faction.prioResource = ImportantResources.NOTHING;
                        faction.buildingsBuild.Add(new CustomBuilding(scoredBuilding.GetBuildingType(),BuildingVariant.Variant1, new Coord(scoredBuilding.GetBuildingSpot().x, scoredBuilding.GetBuildingSpot().y)));
                    }
                    // A placed building within 25 of the capture target counts as reaching it,
                    // which clears the target and drops CheackForLandExtension back to plain tower
                    // expansion.
                    if(faction.nextBuildingSpotToCapture != null && Utilities.GetDistance(scoredBuilding.GetBuildingSpot().x, scoredBuilding.GetBuildingSpot().y, faction.nextBuildingSpotToCapture.GetBuildingSpot().x, faction.nextBuildingSpotToCapture.GetBuildingSpot().y) < 25)
                    {
                        faction.nextBuildingSpotToCapture = null;
                    }
                    // Removing the entry and setting the flag back to true is what lets the next
                    // street start; recalling the pioneers first keeps them from lingering at the
                    // finished site.
                    pioStreetBuilding.Remove(scoredBuilding);
                    MoveAllPioToStartPosition();
                    placedTower++;

                    pioStreetCanBeBuild = true;
                }
                else
                {
                    // Placement failed; waiting for the pioneers to stop gives the pathway capture
                    // time to finish before the target is abandoned.
                    bool isMoving = ArePiosMoving();
                    if (!isMoving)
                    {
                        MoveAllPioToStartPosition();
                        pioStreetBuilding.Remove(scoredBuilding);
                        pioStreetCanBeBuild = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any pioneer has a currentState other than 55; with no pioneers
        /// at all it returns false, which lets a failed placement be abandoned.
        /// </summary>
        private bool ArePiosMoving()
        {
            var pios = GameData.Instance.settlerFunctions.GetListOfSettlersByTyp(faction.playerIndex, SettlerType.Pioneer).ToList();
            foreach (Settler p in pios)
            {
                if (p.currentState != 55)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops every pending target, not just the first, recalls all pioneers and reopens street
        /// building.
        /// </summary>
        private void CancelPioStreet()
        {
            pioStreetBuilding.Clear();
            MoveAllPioToStartPosition();
            pioStreetCanBeBuild = true;
        }
        /// <summary>
        /// Despite its name, it cancels when any other player's land is within 15 of a pioneer,
        /// teammate or not. Each pioneer near such land triggers a cancel, so one nearby pioneer is
        /// enough to abort the whole street.
        /// </summary>
        private void StopPiosCloseToTeammate()
        {
            int[] pios = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp(faction.playerIndex, SettlerType.Pioneer);
            foreach (int p in pios)
            {
                Settler pio = GameData.Instance.settlerFunctions.GetSettler(p);
                if (CheckIfCoordIsCloseOtherPlayer(pio.currentCoord, 15))
                {
                    CancelPioStreet();
                }
            }
        }
        private bool CheckIfCoordIsCloseToTeammate(Coord coord, int distance)
        {
            List<MapField> closefields = GameData.Instance.mapView.GetFieldsAround(coord, distance).ToList();
            if (closefields.Any())
            {
                foreach (MapField m in closefields)
                {
                    foreach (sbyte p in m.owners)
                    {
                        if (p != faction.playerIndex && GameData.Instance.playerFunctions.ArePlayersOnSameTeam(p, faction.playerIndex))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Owner entries of -1 are skipped as unowned. Any other index that is not this faction
        /// counts as another player's land, so a single such owner in any field within range
        /// returns true.
        /// </summary>
        private bool CheckIfCoordIsCloseOtherPlayer(Coord coord, int distance)
        {
            MapField[] closefields = GameData.Instance.mapView.GetFieldsAround(coord, distance).ToArray();
            foreach (MapField m in closefields)
            {
                foreach (sbyte p in m.owners)
                {
                    if (p != faction.playerIndex && p != -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        private int GetEconemySectorIndex()
        {
            var townCenters = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.Fortress).ToList();
            if (townCenters.Any())
            {
                return GameData.Instance.mapView.GetTile(townCenters.First().door.x, townCenters.First().door.y).ecoSectorIndex;
            }

            var residences = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.Fortress).ToList();
            if (residences.Any())
            {
                return GameData.Instance.mapView.GetTile(residences.First().door.x, residences.First().door.y).ecoSectorIndex;
            }


            return -1;
        }
        /// <summary>
        /// Searches only the single field returned for the resource and scores mine spots on its
        /// tiles. If none qualify, it raises minResource by 100 and returns null, so later rounds
        /// ask with 200, 300 and so on. A found spot resets minResource to 100 and is returned
        /// without being blocked in the faction.
        /// </summary>
        private ScoredBuildingSpot FindPlaceForPioStreetBuilding()
        {
            MapField closestPioField = MapFunctions.GetClossestMapFildBy(faction.playerIndex, startPosition, minResource, faction.prioResource);

            if (closestPioField != null)
            {
                SortedSet<Coord> mapTileCoords = MapFunctions.GetMapTileCoords(closestPioField);
                List<ScoredBuildingSpot> scordedPossibleBuildingSpots = GameData.Instance.buildingFunctions.GetScoredBuildingSpots(new CustomBuilding(GetBuildingTypFor(faction.prioResource), BuildingVariant.Variant1), faction, mapTileCoords.ToHashSet(), true).ToList();
                if (scordedPossibleBuildingSpots.Any())
                {
                    minResource = 100;

                    ScoredBuildingSpot best = BestBuildingSpot.GetBestSpotByScore(scordedPossibleBuildingSpots);
                    return best;
                }
                else
                {
                    minResource += 100;
                }
            }
            return null;
        }
        /// <summary>
        /// Maps the wanted resource to its mine; sulfur depends on the faction's race. Any value
        /// without a case, NOTHING included, throws NotImplementedException, which the caller
        /// avoids by only coming here when prioResource is not NOTHING.
        /// </summary>
        private BuildingType GetBuildingTypFor(ImportantResources prioResource)
        {
            switch (prioResource)
            {
                case ImportantResources.COAL:
                    return BuildingType.CoalMine;
                case ImportantResources.IRON:
                    return BuildingType.IronMine;
                case ImportantResources.GOLD:
                    return BuildingType.GoldMine;
                case ImportantResources.GEMS:
                    return BuildingType.GemMine;
                case ImportantResources.SULFUR:
                {
                    if (faction.race == Race.Amazon)
                    {
                        return BuildingType.SulfurMineAmazon;
                    }
                    else
                    {
                        return BuildingType.SulfurMineAsia;
                    }
                }
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Walks the unowned fields within extensionDistance of startPosition in the order the map
        /// returns them and stops at the first field that yields a qualifying spot. Fields with
        /// another player's land within 30 of their centre are skipped entirely.
        /// </summary>
        private ScoredBuildingSpot FindPlaceForPioStreetTower()
        {
            GameData.Instance.logger.Log(faction.playerIndex, className,  "FindPlaceForPioStreet: Player: " + faction.playerIndex);

            MapField[] fields = GameData.Instance.mapView.GetFieldsAround(startPosition, extensionDistance).ToArray();

            foreach (MapField m in MapFunctions.GetFieldsNotOwnedByAnyPlayer(fields.ToList()))
            {
            
                var buildingSpots = GameData.Instance.gameApi.FindBuildingSpotsNear(m.centerX, m.centerY,faction.playerIndex,BuildingType.SmallTower, 8, true).ToList();

                if (!CheckIfCoordIsCloseOtherPlayer(new Coord(m.centerX, m.centerY), 30))
                {

                    List<BuildingSpot> possible = new List<BuildingSpot>();
                    List<Building> residences = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.Fortress).ToList();

                    foreach (BuildingSpot b in buildingSpots)
                    {
                        // Only spots with a digging effort of 4 or less qualify, and those within
                        // 40 of any own Fortress centre are discarded so towers push the border
                        // outward rather than fill in land near the fortress.
                        if (b.diggingEffort <= 4)
                        {
                            bool closeHQ = false;
                            foreach (Building h in residences)
                            {
                                if (Utilities.GetDistance(h.center, new Coord(b.x, b.y)) < 40)
                                {
                                    closeHQ = true;
                                    break;
                                }

                            }
                            if (!closeHQ)
                            {
                                possible.Add(b);
                            }
                        }
                    }
                    if (possible.Any())
                    {
                        // Picks the lowest digging effort of the qualifying spots.
                        BuildingSpot target = possible.Aggregate(
                                                    possible.First(),
                                                    (a, b) => a.diggingEffort < b.diggingEffort ? a : b);
                        // Same scoring as the directed search: an effort of 2 gives a score of 8.
                        // Blocking the spot keeps other planners from taking it while the street
                        // is under way.
                        ScoredBuildingSpot scoreBuildingSpot = new ScoredBuildingSpot(target, 10 - target.diggingEffort, target.diggingEffort, BuildingType.SmallTower, BuildingVariant.Variant1);
                        faction.BlockCoords(scoreBuildingSpot);
                        return scoreBuildingSpot;
                    }
                }

            }
            return null;
        }
        /// <summary>
        /// Returns the ManagerTyp fixed at field initialisation, PIO_LAND_EXTENSION_MANAGER.
        /// </summary>
        public ManagerTyp GetManagerTyp()
        {
            return managerTyp;
        }
    }
}
