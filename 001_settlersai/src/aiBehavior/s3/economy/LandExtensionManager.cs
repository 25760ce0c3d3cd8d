/*
 * Extends the faction's land by placing one SmallTower at a time, and only while no SmallTower is
 * in progress. Without a capture target it searches near the start position. With a target it
 * searches toward that spot, and it clears the target as soon as the spot's tile is owned by any
 * player. A failed search widens the distance by one per call, from 3 up to 5; at 5 it falls back
 * to a search without a start point or target. Any successful placement resets the distance to 3.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy
{
    internal class LandExtensionManager : IManager
    {
        private string className = "LandExtensionManager";
        /// <summary>
        /// The list is stored as a reference, so coordinates that are later added to the same list
        /// are seen by later searches.
        /// </summary>
        private readonly List<Coord> blockedCoords;

        private readonly Faction faction;
        /// <summary>
        /// Search radius shared by both placement paths; the code below keeps it between 3 and 5.
        /// </summary>
        private int maxDistanceTower = 3;
        private int ownedFields = 0;

        private readonly Coord startPosition;

        public LandExtensionManager(Faction faction, Coord startPosition, List<Coord> blockedCoords)
        {
            this.faction = faction;
            this.startPosition = startPosition;
            this.blockedCoords = blockedCoords;
            ownedFields = GameData.Instance.mapView.GetFieldsOwnedBy(faction.playerIndex).Count();
        }

        private bool PlaceTower()
        {
            // Only one SmallTower at a time: while one is in progress, nothing is searched and
            // false is returned.
            if (!GameData.Instance.buildingFunctions.IsBuildingInProgress(faction.playerIndex,
                    BuildingType.SmallTower))
            {
                Coord buildingPos = BestBuildingSpot.FindBestConstructionPositionTower(faction.playerIndex,
                    startPosition,
                    blockedCoords, faction.prioResource, maxDistanceTower, faction.currentEcoSectorIndex(),
                    BuildingVariant.Variant1);
                // A position with x or y equal to 0 is treated as no spot found, and
                // CreateBuilding must also succeed for the call to count as placed.
                if (buildingPos.x != 0 && buildingPos.y != 0 &&
                    GameData.Instance.gameApi.CreateBuilding(buildingPos.x,
                        buildingPos.y,
                        faction.playerIndex, BuildingType.SmallTower))
                {
                    maxDistanceTower = 3;
                    return true;
                }

                // Example: a failure at 3 raises the distance to 4 and the next failure raises it
                // to 5. From then on, each failed call also tries the fallback search until a
                // tower is placed.
                if (maxDistanceTower < 5)
                {
                    maxDistanceTower++;
                }
                else
                {
                    buildingPos =
                        BestBuildingSpot.FindBestConstructionPositionTower(faction.playerIndex,
                            blockedCoords, maxDistanceTower, faction.currentEcoSectorIndex(),
                            BuildingVariant.Variant1);
                    if (buildingPos.x != 0 && buildingPos.y != 0)
                    {
                        if (GameData.Instance.gameApi.CreateBuilding(buildingPos.x,
                                buildingPos.y,
                                faction.playerIndex, BuildingType.SmallTower))
                        {
                            maxDistanceTower = 3;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool PlaceTowerInDirectionOf(Coord target)
        {
            if (!GameData.Instance.buildingFunctions.IsBuildingInProgress(faction.playerIndex,
                    BuildingType.SmallTower))
            {
                int owningPlayerIndex = GameData.Instance.mapView.GetTile(target.x, target.y).owningPlayerIndex;
                // -1 means the tile has no owner. Any owner, this faction or another, ends the
                // pursuit of this target and is reported as success.
                if (owningPlayerIndex != -1)
                {
                    faction.nextBuildingSpotToCapture = null;
                    return true;
                }

                // The distance handling matches PlaceTower, but this search is aimed at the
                // target; the fallback at distance 5 ignores the target.
                Coord buildingPos =
                    BestBuildingSpot.FindBestConstructionPositionTower(faction.playerIndex,
                        blockedCoords, target, maxDistanceTower, faction.currentEcoSectorIndex(),
                        BuildingVariant.Variant1);
                if (buildingPos.x != 0 && buildingPos.y != 0 &&
                    GameData.Instance.gameApi.CreateBuilding(buildingPos.x,
                        buildingPos.y,
                        faction.playerIndex, BuildingType.SmallTower))
                {
                    maxDistanceTower = 3;
                    return true;
                }

                if (maxDistanceTower < 5)
                {
                    maxDistanceTower++;
                }
                else
                {
                    buildingPos =
                        BestBuildingSpot.FindBestConstructionPositionTower(faction.playerIndex,
                            blockedCoords,
                            maxDistanceTower, faction.currentEcoSectorIndex(), BuildingVariant.Variant1);
                    if (buildingPos.x != 0 && buildingPos.y != 0)
                    {
                        if (GameData.Instance.gameApi.CreateBuilding(buildingPos.x,
                                buildingPos.y,
                                faction.playerIndex, BuildingType.SmallTower))
                        {
                            maxDistanceTower = 3;
                            return true;
                        }
                    }
                }
            }

            return false;
        }


        public bool Run()
        {
            if (faction.landExtenstionManagerDisable) return true;

            if (faction.nextBuildingSpotToCapture == null)
            {
                return PlaceTower();
            }

            // The target's coordinates are copied into a new Coord before the search.
            return PlaceTowerInDirectionOf(new Coord(faction.nextBuildingSpotToCapture.GetBuildingSpot().x,
                faction.nextBuildingSpotToCapture.GetBuildingSpot().y));
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.LAND_EXTENSION_MANAGER;
        }
    }
}
