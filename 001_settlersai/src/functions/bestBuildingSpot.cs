/*
 * Scores candidate tiles where an AI player could place each kind of building, and returns them as
 * ScoredBuildingSpot sequences for callers to rank. Most searches start from
 * GetAllBuildingsSpotsBy, which gives each spot a base score of 10 minus its digging effort. That
 * score is then changed in one of three ways: scaled by closeness to related buildings or resource
 * tiles (AddDistanceToScore), adjusted by a count of suitable tiles in the working area, or
 * replaced by a resource or stone estimate. Tower placement instead walks the player's border from
 * one owned field and takes the spots near the first border coordinate that has no tower close by.
 * All map, building and logging access goes through the shared GameData.Instance, and
 * ScoredBuildingSpot objects are changed in place as they pass through each scoring step.
 */
using Newtonsoft.Json;
using settlers_ai.common;
using settlers_ai.s3;
using settlers_ai.s3.api;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;


namespace settlers_ai.functions
{
    /// <summary>
    /// Holds no state of its own; every method reads the current game through GameData.Instance, so
    /// results depend on when they are enumerated.
    /// </summary>
    static class BestBuildingSpot
    {
        /// <summary>
        /// Tag passed as the source name to every logger call in this class.
        /// </summary>
        public const String CLASS_NAME = "BestBuildingSpot";
        /// <summary>
        /// Once the player owns an apiary, new spots are ranked only by closeness (within 30) to
        /// the existing apiaries; otherwise they are ranked by nearby tree-capable land.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionApiary(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            // Materialized because Any() and the later distance loop would otherwise query the
            // building list twice.
            var apiaryCoords = GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, BuildingType.Apiary).ToList();
            if (apiaryCoords.Any())
            {
                var buildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.Apiary, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1,skipLandOwnerCheck).ToList();
                // Door positions are computed with the Amazon footprint whatever race the player
                // has, so the distance is measured from the Amazon apiary's door.
                return AddDistanceToScore(apiaryCoords, buildingSpots, 30, Race.Amazon);
            }
            else
            {
               // Used for the first apiary, when there is nothing yet to measure distance from.
               return FindScoredBuildingSpotsApiary(playerIndex, ecoSectorIndex, mapTileCoords, skipLandOwnerCheck);

            }
        }

        /// <summary>
        /// Keeps only spots at least 20 tiles from every woodcutter of the player. It adds to the
        /// digging-effort base score the number of working-area tiles that can hold trees and are
        /// not under the hut itself. Unlike FindScoredBuildingSpots, it does not check who owns
        /// those tiles.
        /// </summary>
        private static  IEnumerable<ScoredBuildingSpot> FindScoredBuildingSpotsApiary(int playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            // Despite the variable name, these are the player's woodcutters; they are used only to
            // exclude spots that are too close.
            var preApiaries = GameData.Instance.buildingFunctions.GetBuildingsBy((sbyte)playerIndex, BuildingType.WoodCutter).ToList();
            GameData.Instance.logger.Log((sbyte)playerIndex, CLASS_NAME, "FindScoredBuildingSpotsApiary ");
            // Lazy: spots are generated as the foreach below pulls them, so both log lines run
            // before the first spot is examined.
            var buildingSpots = GetAllBuildingsSpotsBy((sbyte)playerIndex, BuildingType.Apiary, mapTileCoords, ecoSectorIndex, BuildingVariant.Variant1, skipLandOwnerCheck);
            GameData.Instance.logger.Log((sbyte)playerIndex, CLASS_NAME, "FindScoredBuildingSpotsApiary ");
            // Smaller than the radius of 6 used by FindScoredBuildingSpots.
            int workingAreaRadius = 5;
            foreach (var buildingSpot in buildingSpots)
            {
                // Strict test: a woodcutter whose center is exactly 20 tiles away does not exclude
                // the spot.
                if (!preApiaries.Any(t => Utilities.GetDistance(new Coord(t.center.x, t.center.y), new Coord(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y)) < 20))
                {
                    var coord = new Coord(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y);
                    int numberOfTree = 0;
                    // The working area is centered on a point derived from the hut position, not
                    // on the hut itself, so the tiles counted can lie off to one side of the
                    // building.
                    var workingAreaCenter = BestWorkingArea.GetWorkingAreaCenterApiary(coord);

                    var workingAreaCoords = GameData.Instance.gameApi.GetCoordinatesAround(workingAreaCenter.x, workingAreaCenter.y, workingAreaRadius);
                    // Footprint tiles are removed from the count because the hut itself will
                    // occupy them.
                    var hutCoords = BuildingSize.GetCoords(coord, BuildingType.Apiary, Race.Amazon);
                    foreach (var workingAreaCoord in workingAreaCoords)
                    {
                        // Equivalent to "not in the footprint and supports trees"; a footprint
                        // tile is skipped even if it could hold trees.
                        if (!(hutCoords.Contains(new Coord(workingAreaCoord.Item1, workingAreaCoord.Item2)) || !GameData.Instance.mapView.SupportsTrees(workingAreaCoord.Item1, workingAreaCoord.Item2)))
                        {
                            numberOfTree++;
                        }

                    }
                    // Example: digging effort 3 gives a base of 7, and 12 tree-capable tiles raise
                    // it to 19.
                    buildingSpot.SetBuildingScore(buildingSpot.GetBuildingScore() + numberOfTree);
                    yield return buildingSpot;
                }

            }
        }





        /// <summary>
        /// Scores farm spots by the number of owned, grain-capable tiles in their working area (see
        /// FindScoredBuildingSpots).
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionFarm(sbyte playerIndex, Race race, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            return FindScoredBuildingSpots(playerIndex, ecoSectorIndex, mapTileCoords, BuildingType.Farm, race,
                (x, y) => GameData.Instance.mapView.SupportsGrain((ushort)x, (ushort)y),BuildingVariant.Variant1, skipLandOwnerCheck);

        }


        /// <summary>
        /// Keeps only spots whose door lies within 30 tiles of some fish coordinate, with the score
        /// scaled by closeness; a spot near several fish tiles appears once per fish tile.
        /// </summary>
        public static List<ScoredBuildingSpot> FindBestConstructionPositionFishery(sbyte playerIndex, Race race, int ecoSectorIndex, HashSet<Coord> mapTileCoords, HashSet<Coord> fishCoords, bool skipLandOwnerCheck)
        {
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.Fishery, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck).ToList();

            return AddDistanceToScore(fishCoords, scoredBuildingSpots, 30, race).ToList();

        }
        /// <summary>
        /// Scores forester spots by the tree-capable, owned tiles in their working area, the same
        /// way farms use grain tiles.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionForester(sbyte playerIndex, Race race, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            var buildingSpots = FindScoredBuildingSpots(playerIndex, ecoSectorIndex, mapTileCoords, BuildingType.Forester, race,
                (x, y) => GameData.Instance.mapView.SupportsTrees((ushort)x, (ushort)y),BuildingVariant.Variant1, skipLandOwnerCheck).ToList();

            if (!buildingSpots.Any())
            {
                buildingSpots = FindScoredBuildingSpots(playerIndex, ecoSectorIndex, mapTileCoords, BuildingType.Forester, race,
               (x, y) => GameData.Instance.mapView.SupportsTrees((ushort)x, (ushort)y),BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            }
            return buildingSpots;
        }

        /// <summary>
        /// Rice-farm spots are kept only within 30 tiles of the given rice coordinates, with doors
        /// placed using the Roman footprint.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionRiceFarm(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, HashSet<Coord> riceCoords, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionRiceFarm ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.RiceFarm, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            return AddDistanceToScore(riceCoords, scoredBuildingSpots, 30, Race.Roman);

        }
        /// <summary>
        /// Lazy filter over wine-tile scoring; only spots with enough supporting tiles around are
        /// yielded.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionWinery(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            var scoredBuildingSpots = FindScoredBuildingSpots(playerIndex, ecoSectorIndex, mapTileCoords, BuildingType.Winery, Race.Roman,
                (x, y) => GameData.Instance.mapView.SupportsWine((ushort)x, (ushort)y),BuildingVariant.Variant1, skipLandOwnerCheck);

            foreach (var spot in scoredBuildingSpots)
            {
                // BuildingScore was set by FindScoredBuildingSpots to the count of wine-capable
                // tiles, so a spot needs at least five of them; a null spot compares as false and
                // is skipped.
                if (spot?.BuildingScore > 4)
                {
                    yield return spot;
                }
            }
        }

        /// <summary>
        /// Ranks woodcutter spots by closeness to the player's foresters, or to the player's tree
        /// fields when no forester exists; spots farther than maxDistance from every reference are
        /// dropped.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionWoodCutter(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionWoodCutter ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.WoodCutter, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionWoodCutter !!!");
            var goodCoords = GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, BuildingType.Forester).ToList();
           
            // Count() on these Lists is a plain count and does not enumerate anything again.
            GameData.Instance.logger.Log(playerIndex,CLASS_NAME, "WoodCutter  buildingSpots: " + scoredBuildingSpots.Count().ToString()+ " goodCoords: " + goodCoords.Count().ToString());


            // Without this fallback an empty reference list would make AddDistanceToScore return
            // no spots at all.
            if (!goodCoords.Any())
            {
              
                goodCoords = MapFunctions.GetFieldCoordsWithTreesOwnedBy(playerIndex,3);
            }
            return AddDistanceToScore(goodCoords, scoredBuildingSpots, maxDistance, race);
        }

        /// <summary>
        /// Scores woodcutter spots by the amount of wood within 30 tiles, replacing the
        /// digging-effort base. Spots within 30 tiles of an existing woodcutter or forester get a
        /// 60-point penalty, and only spots scoring above 10 are yielded.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionWanderingWoodCutter(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionWanderingWoodCutter ");
            var buildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.WoodCutter, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck);
            var goodCoords = GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, BuildingType.WoodCutter, BuildingType.Forester).ToList();

            // Starts empty and grows by Append, building a chain of enumerables; the loop below is
            // what materializes it.
            IEnumerable<ScoredBuildingSpot> scoredBuildingSpots = new List<ScoredBuildingSpot>();
            foreach (var spot in buildingSpots)
            {
                var coord = new Coord(spot.GetBuildingSpot().x, spot.GetBuildingSpot().y);
                int penalty = 0;
                // goodCoords is copied on every iteration; the comparison is strict, so a distance
                // of exactly 30 is not penalized.
                if (Utilities.GetNearestCoordDistance(goodCoords.ToList(), coord) < 30)
                {
                    penalty = 60;
                }
                // Example: 65 wood near an existing woodcutter gives 65 - 60 = 5 and is dropped
                // below; 75 gives 15 and is kept.
                spot.SetBuildingScore(MapFunctions.GetNumberOfWoodAround(coord, 30, playerIndex, skipLandOwnerCheck) - penalty);
                scoredBuildingSpots = scoredBuildingSpots.Append(spot);
            }


            foreach(var bsp in scoredBuildingSpots)
            {
                // Applies the same "more than 10" cut to every spot, penalized or not.
                if (bsp != null && bsp.GetBuildingScore() > 10)
                {
                    yield return bsp;
                }
            }

        }
        /// <summary>
        /// Sawmill spots are ranked by closeness to foresters, woodcutters and the faction's start
        /// position.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionSawmill(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionSawmill ");
            var sawmillBuildings = GetAllBuildingsSpotsBy(playerIndex, BuildingType.SawMill, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            var sawmillCoords= GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, BuildingType.Forester, BuildingType.WoodCutter).ToList();
            // Adding the start position guarantees at least one reference point, so spots near the
            // start survive even before any forestry building exists.
            sawmillCoords.Add(GameData.Instance.factions[playerIndex].startPosition);
            var scoredBuildingSpots = AddDistanceToScore(sawmillCoords, sawmillBuildings, maxDistance, race).ToList();

            
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "Sawmill Player " + playerIndex.ToString() + " buildingSpots: " + sawmillBuildings.Count().ToString() + " scoredBuildingSpots: "+ scoredBuildingSpots.Count().ToString());

            return scoredBuildingSpots;
        }

        /// <summary>
        /// The smelter is pulled toward iron and gold mines; the caller's startposition is appended
        /// so a result exists before any mine is built.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionIronSmelter(sbyte playerIndex, Coord startposition, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionIronSmelter ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.IronSmelter, mapTileCoords, ecoSectorIndex, BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            var buildingTypes = new List<BuildingType>() { BuildingType.IronMine, BuildingType.GoldMine };
            var ironCoords = GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, buildingTypes).ToList();
            ironCoords.Add(startposition);
            return AddDistanceToScore(ironCoords, scoredBuildingSpots, maxDistance, race);
        }

        /// <summary>
        /// Spots within maxDistance of an iron smelter, ranked by closeness; with no smelter the
        /// result is empty.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionWeaponSmith(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            return FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.IronSmelter, BuildingType.WeaponSmith, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Markets are drawn to windmills, pig farms, sawmills and the given start position,
        /// whichever lie within maxDistance.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionMarket(sbyte playerIndex, Coord startposition, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionMarket ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.Market, mapTileCoords, ecoSectorIndex, BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            var buildingTypes = new List<BuildingType>() { BuildingType.WindMill, BuildingType.PigFarm, BuildingType.SawMill };
            return AddDistanceToScore(GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, buildingTypes).Append(startposition), scoredBuildingSpots, maxDistance, race);
        }

        /// <summary>
        /// Same rule as the weapon smith: spots must be within maxDistance of an iron smelter.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionToolSmith(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            return FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.IronSmelter, BuildingType.ToolSmith, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1,skipLandOwnerCheck);
        }

        /// <summary>
        /// Barracks spots are ranked by closeness to the player's weapon smiths.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionBarracks(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            var buildingSpots = FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.WeaponSmith, BuildingType.Barracks, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
            return buildingSpots ?? FindBuildingSpot(playerIndex, BuildingType.Barracks, ecoSectorIndex, mapTileCoords, BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Windmill spots are ranked by closeness to the player's farms.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionWindMill(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            var buildingSpots = FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.Farm, BuildingType.WindMill, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
            return buildingSpots ?? FindBuildingSpot(playerIndex, BuildingType.WindMill, ecoSectorIndex, mapTileCoords, BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Bakery spots are ranked by closeness to windmills and the faction start position, with a
        /// fixed reach of 500 instead of a caller-given maxDistance.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionBakery(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionBakery ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.Bakery, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck).ToList();
            var buildingTypes = new List<BuildingType>() { BuildingType.WindMill };
            var bakeryCoords = GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, buildingTypes).ToList();

            bakeryCoords.Add(GameData.Instance.factions[playerIndex].startPosition);
            // With a reach of 500 the multiplier 500/distance is large for nearby spots: a door 10
            // tiles away multiplies its score by 50.
            return AddDistanceToScore(bakeryCoords, scoredBuildingSpots, 500, race);
        }

        /// <summary>
        /// Pig-farm spots are ranked by closeness to the player's farms.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionPigFarm(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            var buildingSpots = FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.Farm, BuildingType.PigFarm, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
            return buildingSpots ?? FindBuildingSpot(playerIndex, BuildingType.PigFarm, ecoSectorIndex, mapTileCoords, BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Butcher spots are ranked by closeness to the player's pig farms.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionButcher(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            var buildingSpots = FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.PigFarm, BuildingType.Butcher, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
            return buildingSpots ?? FindBuildingSpot(playerIndex, BuildingType.Butcher, ecoSectorIndex, mapTileCoords, BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Roman small temple spots are ranked by closeness to the player's wineries.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionSmallTempleRomans(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            return FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.Winery, BuildingType.SmallTempleRomans, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Gold smelter spots are ranked by closeness to the player's gold mines.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionGoldSmelter(sbyte playerIndex, int maxDistance, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, bool skipLandOwnerCheck)
        {
            return FindBuildingSpotNearRequiredBuilding(playerIndex, maxDistance, BuildingType.GoldMine, BuildingType.GoldSmelter, ecoSectorIndex, mapTileCoords, race,BuildingVariant.Variant1, skipLandOwnerCheck);
        }

        /// <summary>
        /// Replaces the digging-effort base with the stone count within 15 tiles. Spots within 20
        /// tiles of an existing stone cutter get a 30-point penalty, and only spots scoring above
        /// 10 are yielded. It also logs how long the enumeration took.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionStoneCutter(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, bool skipLandOwnerCheck)
        {
            var gameData = GameData.Instance;
            Stopwatch stopWatch = new Stopwatch();
            // Because this is an iterator, the stopwatch starts only when the caller begins
            // enumerating, not when the method is called.
            stopWatch.Start();
            gameData.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionStoneCutter " + mapTileCoords.Count);
            var buildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.StoneCutter, mapTileCoords, ecoSectorIndex,BuildingVariant.Variant1, skipLandOwnerCheck);
            var stoneCutters = gameData.buildingFunctions.GetBuildingCoords(playerIndex, BuildingType.StoneCutter).ToList();

            foreach (var scoredBuildingSpot in buildingSpots)
            {
                var coord = new Coord(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y);
                int penalty = 0;
                // Strict comparison: a stone cutter exactly 20 tiles away does not trigger the
                // penalty.
                if (Utilities.GetNearestCoordDistance(stoneCutters, coord) < 20)
                {
                    penalty = 30;
                }
                // Example: 35 stones next to an existing cutter gives 5 and is dropped; 45 gives
                // 15 and is kept.
                var score = MapFunctions.GetNumberOfStonesAround(coord, 15, playerIndex, skipLandOwnerCheck) - penalty;
                if (score> 10)
                {
                    // The score is written only for spots that pass, so rejected spots keep their
                    // digging-effort base.
                    scoredBuildingSpot.SetBuildingScore(score);
                    yield return scoredBuildingSpot;
                }
            }
          

            // Reached only if the caller enumerates to the end; stopping early (for example with
            // First()) skips the timing log.
            stopWatch.Stop();
            gameData.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionStoneCutter Total Time:" + stopWatch.ElapsedMilliseconds+"ms");
        }

        /// <summary>
        /// Picks a tower position starting from the nearest map field (within 10) that matches the
        /// important resources. It returns the highest-scoring spot's coordinate, or (0,0) when no
        /// field or spot is found.
        /// </summary>
        public static Coord FindBestConstructionPositionTower(sbyte playerIndex, Coord centerOfPlayer, List<Coord> blockedCoords, aiBehavior.s3.economy.ImportantResources importantResources, int maxDistance, int ecoSectorIndex, BuildingVariant variant)
        {
            int lookRadius = 10;
            var scoredBuildingSpots = new List<ScoredBuildingSpot>();
            // When no field matches within lookRadius, the list stays empty and the method falls
            // through to (0,0).
            var field = MapFunctions.GetClossestMapFildBy(playerIndex, centerOfPlayer, lookRadius, importantResources);
            if (field != null)
            {
                scoredBuildingSpots = ScoredBuildingSpotsForTower(playerIndex, field, blockedCoords, maxDistance, ecoSectorIndex, variant).ToList();
            }

            if (scoredBuildingSpots.Any())
            {
                // Ties go to the later spot in the list; see GetBestSpotByScore.
                var spot = GetBestSpotByScore(scoredBuildingSpots).GetBuildingSpot();

                return new Coord(spot.x, spot.y);
            }
            else
            {
                // Callers get (0,0) as the result whenever no suitable tower spot exists.
                return new Coord(0, 0);
            }
        }

        /// <summary>
        /// Same as the overload above, but starting from an explicit target coordinate instead of a
        /// resource search around the player center.
        /// </summary>
        public static Coord FindBestConstructionPositionTower(sbyte playerIndex, List<Coord> blockedCoords, Coord target, int maxDistance, int ecoSectorIndex , BuildingVariant variant)
        {
            var scoredBuildingSpots = ScoredBuildingSpotsForTower(playerIndex, target, blockedCoords, maxDistance, ecoSectorIndex, variant).ToList();

            if (scoredBuildingSpots.Any())
            {
                var spot = GetBestSpotByScore(scoredBuildingSpots).GetBuildingSpot();
                return new Coord(spot.x, spot.y);
            }
            else
            {
                return new Coord(0, 0);
            }
        }

        /// <summary>
        /// Picks a tower spot from a randomly chosen owned field; returns (0,0) when the private
        /// overload yields null.
        /// </summary>
        public static Coord FindBestConstructionPositionTower(sbyte playerIndex, List<Coord> blockedCoords, int maxDistance, int ecoSectorIndex, BuildingVariant variant)
        {
            var scoredBuildingSpotsForTower = ScoredBuildingSpotsForTower(playerIndex, blockedCoords, maxDistance, ecoSectorIndex, variant);
            if (scoredBuildingSpotsForTower != null)
            {
                return new Coord(scoredBuildingSpotsForTower.GetBuildingSpot().x, scoredBuildingSpotsForTower.GetBuildingSpot().y);
            }

            return new Coord(0, 0);
        }

        /// <summary>
        /// Ranks spots for the given building type by closeness (within 500) to the player's
        /// foresters, or to the faction start position when there are none.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionHouse(sbyte playerIndex, int ecoSectorIndex, HashSet<Coord> mapTileCoords, BuildingType buildingType, Race race, BuildingVariant variant, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindConstructionPositionsTower ");
            var buildingSpotCoords = GetAllBuildingsSpotsBy(playerIndex, buildingType, mapTileCoords, ecoSectorIndex,variant, skipLandOwnerCheck).ToList();
            var buildingTypes = new List<BuildingType>() { BuildingType.Forester };
            var church = GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, buildingTypes).ToList();
            // Ensures there is at least one reference coordinate; otherwise AddDistanceToScore
            // would return nothing.
            if (!church.Any())
            {
                church.Add(GameData.Instance.factions[playerIndex].startPosition);
            }
            return AddDistanceToScore(church, buildingSpotCoords, 500, race);
        }

        /// <summary>
        /// Keeps waterwork spots whose door lies within 40 tiles of a river coordinate, with scores
        /// scaled by closeness.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionWaterwork(sbyte playerIndex, Race race, int ecoSectorIndex, HashSet<Coord> mapTileCoords, HashSet<Coord> riverCoords, BuildingVariant variant, bool skipLandOwnerCheck)
        {
            var buildingSpots = GetAllBuildingsSpotsBy(playerIndex, BuildingType.Waterwork, mapTileCoords, ecoSectorIndex,variant, skipLandOwnerCheck).ToList();
            var scoredBuildingSpots = AddDistanceToScore(riverCoords, buildingSpots, 40, race);
            // scoredBuildingSpots is already a List, so Count() here does not rescore anything.
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionWaterwork waterWorkBuildingSpots:" + buildingSpots.Count + " riverCoords:" + riverCoords.Count + " scoredBuildingSpots: " + scoredBuildingSpots.Count());
            return scoredBuildingSpots;
        }

        /// <summary>
        /// Maps the mine type to the resource it extracts and delegates; both sulfur mine types use
        /// SULFUR. Any other building type is logged and yields an empty list.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBestConstructionPositionMine(sbyte playerIndex, int ecoSectorIndex, int maxDistance, BuildingType buildingType, HashSet<Coord> mapTileCoords, BuildingVariant variant, bool skipLandOwnerCheck)
        {
            IEnumerable<ScoredBuildingSpot> buildingSpots = new List<ScoredBuildingSpot>();
            switch (buildingType)
            {
                case BuildingType.CoalMine:
                    buildingSpots = ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType, ResourceType.COAL, mapTileCoords, variant, skipLandOwnerCheck);
                    break;
                case BuildingType.GemMine:
                    buildingSpots = ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType, ResourceType.GEMS, mapTileCoords,variant, skipLandOwnerCheck);
                    break;
                case BuildingType.GoldMine:
                    buildingSpots = ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType, ResourceType.GOLD, mapTileCoords, variant,skipLandOwnerCheck);
                    break;
                case BuildingType.IronMine:
                    buildingSpots = ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType, ResourceType.IRON, mapTileCoords,variant, skipLandOwnerCheck);
                    break;
                case BuildingType.SulfurMineAsia:
                case BuildingType.SulfurMineAmazon:
                    buildingSpots = ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType, ResourceType.SULFUR, mapTileCoords,variant, skipLandOwnerCheck);
                    break;
                default:
                    GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBestConstructionPositionMine:  " + buildingType.ToString() + " is no mine");
                    break;
            }

            return buildingSpots;
        }

        /// <summary>
        /// Replaces the digging-effort base with the estimated percentage of the resource under the
        /// spot, and yields only spots above the threshold for that resource.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> ScoredBuildingSpotsForMine(sbyte playerIndex, int ecoSectorIndex, BuildingType buildingType, ResourceType resourceType, HashSet<Coord> mapTileCoords, BuildingVariant variant, bool skipLandOwnerCheck = false)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "ScoredBuildingSpotsForMine ");
            var buildingSpots = GetAllBuildingsSpotsBy(playerIndex, buildingType, mapTileCoords, ecoSectorIndex,variant, skipLandOwnerCheck);

            foreach (var scoredBuildingSpot in buildingSpots)
            {
                // The estimate is truncated to an int before comparing, so 30.9 counts as 30 and
                // fails the "more than 30" test.
                int numberOfMines = (int)GameData.Instance.mapView.EstimateMinePercentage(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y, resourceType);
              
                // && binds tighter than ||, so the rule is: above 30 for any resource, or above 15
                // for gems and sulfur. Example: 20 percent gems passes, while 20 percent coal is
                // dropped.
                if (numberOfMines > 30 || (resourceType == ResourceType.GEMS || resourceType == ResourceType.SULFUR) && numberOfMines > 15 )
                {
                    scoredBuildingSpot.SetBuildingScore(numberOfMines);
                    yield return scoredBuildingSpot;
                }
            }

        }

        /// <summary>
        /// Returns the spot with the highest score, or null for an empty list.
        /// </summary>
        public static ScoredBuildingSpot GetBestSpotByScore(List<ScoredBuildingSpot> scoredBuildingSpots)
        {
            if (scoredBuildingSpots.Any())
            {
                // Seeded with the first element and replacing on anything not strictly worse, so
                // ties go to the later spot: scores 5, 8, 8 return the third.
                return scoredBuildingSpots.Aggregate(scoredBuildingSpots.First(), (best, current) => best.GetBuildingScore() > current.GetBuildingScore() ? best : current);
            }

            return null;
        }

        /// <summary>
        /// Filters engine-supplied spots to the requested eco sector and drops any whose exact x,y
        /// is in blockedCoords; each kept spot gets a base score of 10 minus digging effort.
        /// </summary>
        static IEnumerable<ScoredBuildingSpot> CheckForBlockedCoordsAndEcoSector(List<BuildingSpot> buildingSpots, List<Coord> blockedCoords, int ecoSectorIndex, BuildingType buildingType, BuildingVariant variant)
        {
            if (buildingSpots.Any())
            {
                foreach (var buildingSpot in buildingSpots)
                {
                    // blockedCoords is scanned linearly for each spot, so the cost grows with both
                    // list sizes.
                    if (CheckIfBuildingSpotIsInEcoSector(buildingSpot, ecoSectorIndex) && !blockedCoords.Where(b => b.x == buildingSpot.x && b.y == buildingSpot.y).Any())
                    {
                        
                        yield return new ScoredBuildingSpot(buildingSpot, 10 - buildingSpot.diggingEffort, buildingSpot.diggingEffort, buildingType, variant);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Finds the player's field closest to mapField and gives up (empty result) if any field
        /// within 30 of it belongs to an ally. Otherwise it searches the player's border there for
        /// tower spots away from existing towers.
        /// </summary>
        static IEnumerable<ScoredBuildingSpot> ScoredBuildingSpotsForTower(sbyte playerIndex, MapField mapField, List<Coord> blockedCoords, int maxDistance, int ecoSectorIndex, BuildingVariant variant)
        {
            IEnumerable<ScoredBuildingSpot> scoredBuildingSpots = new List<ScoredBuildingSpot>();
            MapField closestMapField = MapFunctions.GetClosestFieldOwendBy(playerIndex, mapField);
            if (closestMapField != null)
            {
                //Merkt sich Mapfelder locker in einer artkreis von 30 Felden wenn si einem Ally gehören. wird keine coords mehr geschickt.
                foreach (var mf in GameData.Instance.mapView.GetFieldsAround(new Coord(closestMapField.centerX, closestMapField.centerY), 30))
                {
                    // One allied field in range is enough to abort the whole search, not just to
                    // skip that field.
                    if (MapFunctions.CheckIfMapfieldOwnedByAlly(playerIndex, mf))
                    {
                        return scoredBuildingSpots;
                    }
                }

                var boarder = MapFunctions.GetBorder(playerIndex, closestMapField).ToList();
                // Every tower returned by GetAllTowers counts for spacing here, while the
                // random-field overload uses only the player's own small towers.
                var towers = GameData.Instance.buildingFunctions.GetAllTowers().ToList();

                return CheckBoarderForBuildingSpots(playerIndex, blockedCoords, maxDistance, ecoSectorIndex, boarder, towers, BuildingType.SmallTower, variant);
            }
            return scoredBuildingSpots;
        }

        /// <summary>
        /// Identical to the MapField overload except that the closest owned field is found from a
        /// plain coordinate.
        /// </summary>
        static IEnumerable<ScoredBuildingSpot> ScoredBuildingSpotsForTower(sbyte playerIndex, Coord target, List<Coord> blockedCoords, int maxDistance, int ecoSectorIndex, BuildingVariant variant)
        {
            IEnumerable<ScoredBuildingSpot> scoredBuildingSpots = new List<ScoredBuildingSpot>();
            MapField closestMapField = MapFunctions.GetClosestFieldOwendBy(playerIndex, target);
            if (closestMapField != null)
            {
                //Merkt sich Mapfelder locker in einer artkreis von 30 Felden wenn si einem Ally gehören. wird keine coords mehr geschickt.
                foreach (var mf in GameData.Instance.mapView.GetFieldsAround(new Coord(closestMapField.centerX, closestMapField.centerY), 30))
                {
                    if (MapFunctions.CheckIfMapfieldOwnedByAlly(playerIndex, mf))
                    {
                        return scoredBuildingSpots;
                    }
                }

                var boarder = MapFunctions.GetBorder(playerIndex, closestMapField).ToList();
                var towers = GameData.Instance.buildingFunctions.GetAllTowers().ToList();

                return CheckBoarderForBuildingSpots(playerIndex, blockedCoords, maxDistance, ecoSectorIndex, boarder, towers, BuildingType.SmallTower,variant);
            }
            return scoredBuildingSpots;
        }

        /// <summary>
        /// Strict distance test: a tower exactly minDistance (default 23) away does not count as
        /// near.
        /// </summary>
        private static bool IsTowerNearCoord(Coord coord, IEnumerable<Building> towers, int minDistance = 23)
        {
            return towers.Any(t => Utilities.GetDistance(new Coord(t.center.x, t.center.y), coord) < minDistance);
        }

        /// <summary>
        /// Asks the game engine for spots within maxDistance of the coordinate, then applies the
        /// eco-sector and blocked-coordinate filters.
        /// </summary>
        private static IEnumerable<ScoredBuildingSpot> GetScoredBuildingSpotsForCoord(Coord coord, sbyte playerIndex, BuildingType buildingType, BuildingVariant variant, int maxDistance, List<Coord> blockedCoords, int ecoSectorIndex)
        {
            return CheckForBlockedCoordsAndEcoSector(GameData.Instance.gameApi.FindBuildingSpotsNear(coord.x, coord.y, playerIndex, buildingType, maxDistance, false).ToList(), blockedCoords, ecoSectorIndex, buildingType, variant);
        }

        /// <summary>
        /// Walks border coordinates in order and returns the spots found around the first
        /// coordinate that has no tower within 23 tiles and produces at least one spot. Later
        /// border coordinates are never examined.
        /// </summary>
        private static IEnumerable<ScoredBuildingSpot> CheckBoarderForBuildingSpots(sbyte playerIndex, List<Coord> blockedCoords, int maxDistance, int ecoSectorIndex, List<Coord> boarder, List<Building> towers, BuildingType buildingType, BuildingVariant variant)
        {
            foreach (var coord in boarder)
            {
                // Skipping coordinates near towers spreads towers along the border instead of
                // clustering them.
                if (!IsTowerNearCoord(coord, towers))
                {
                var buildingSpot = GetScoredBuildingSpotsForCoord(coord, playerIndex, buildingType, variant, maxDistance, blockedCoords, ecoSectorIndex).ToList();

                // Materialized with ToList so Any() and the returned sequence do not run the
                // engine query twice.
                if (buildingSpot.Any())
                {
                    return buildingSpot;
                   
                }
                }
            }
            // Reached when every border coordinate is either near a tower or yields no spot.
            return Enumerable.Empty<ScoredBuildingSpot>();
        }

        /// <summary>
        /// Chooses one owned field at random, aborts with null if an ally owns any field within 30
        /// of it, and otherwise returns the best tower spot along the border there. It also returns
        /// null when the player has no fields, no small tower, no border or no spot.
        /// </summary>
        private static ScoredBuildingSpot ScoredBuildingSpotsForTower(sbyte playerIndex, List<Coord> blockedCoords, int maxDistance, int ecoSectorIndex, BuildingVariant variant)
        {
            var mapfields = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();
            if (mapfields.Any())
            {
                // With a single field the index is fixed at 0; the random draw is bounded by Count
                // - 1.
                int index = mapfields.Count() > 1 ? GameData.Instance.gameApi.NextRandomInt(mapfields.Count() - 1) : 0; ;
                // Despite its name, this field is chosen at random, not by distance.
                var closestMapField = mapfields.ElementAt(index);

                //Merkt sich Mapfelder locker in einer artkreis von 30 Felden wenn si einem Ally gehören. wird keine coords mehr geschickt.
                foreach (var mf in GameData.Instance.mapView.GetFieldsAround(new Coord(closestMapField.centerX, closestMapField.centerY), 30))
                {
                    if (MapFunctions.CheckIfMapfieldOwnedByAlly(playerIndex, mf))
                    {
                        return null;
                    }
                }

                var boarder = MapFunctions.GetBorder(playerIndex, closestMapField).ToList();
                // Only the player's own small towers are considered here, and the search below
                // runs only when at least one exists.
                var towers = GameData.Instance.buildingFunctions.GetBuildingsBy(playerIndex, BuildingType.SmallTower).ToList();
                
                if (towers.Any() && boarder.Any())
                {
                    var scoredBuildingSpots = CheckBoarderForBuildingSpots(playerIndex, blockedCoords, maxDistance, ecoSectorIndex, boarder, towers, BuildingType.SmallTower, variant).ToList();
                    if (scoredBuildingSpots.Any())
                    {
                        return GetBestSpotByScore(scoredBuildingSpots);

                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Scores spots for buildingTypetoBuild by closeness to the player's buildings of
        /// buildingTypeNear. With none of those buildings the result is an empty list.
        /// </summary>
        private static IEnumerable<ScoredBuildingSpot> FindBuildingSpotNearRequiredBuilding(sbyte playerIndex, int maxDistance, BuildingType buildingTypeNear, BuildingType buildingTypetoBuild, int ecoSectorIndex, HashSet<Coord> mapTileCoords, Race race, BuildingVariant variant, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBuildingSpotNearRequiredBuilding ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, buildingTypetoBuild, mapTileCoords, ecoSectorIndex, variant, skipLandOwnerCheck).ToList();
            return AddDistanceToScore(GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, buildingTypeNear), scoredBuildingSpots, maxDistance, race);
        }

        /// <summary>
        /// Turns candidate tiles into spots: a tile is kept when the engine reports a positive
        /// digging effort and the tile lies in the requested eco sector. Each kept spot is scored
        /// 10 minus effort, so effort 3 gives 7. Lazy, and it creates new spot objects each time it
        /// is enumerated.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> GetAllBuildingsSpotsBy(sbyte playerIndex, BuildingType buildingTyp, HashSet<Coord> mapTileCoords, int ecoSectorIndex, BuildingVariant variant, bool skipLandOwnerCheck = false)
        {

            foreach (var coord in mapTileCoords)
            {     int diggingEffort = GameData.Instance.gameApi.ComputeDiggingEffort(coord.x, coord.y, playerIndex, buildingTyp,skipLandOwnerCheck);

                // skipLandOwnerCheck also bypasses the eco-sector match, so with it set every
                // positive-effort tile is accepted.
                if (diggingEffort > 0 && (ecoSectorIndex == GameData.Instance.mapView.GetTile(coord.x, coord.y).ecoSectorIndex || skipLandOwnerCheck))
                {
                    // The effort is stored both in the BuildingSpot (as a byte) and as a separate
                    // field of the scored spot.
                    yield return new ScoredBuildingSpot(new BuildingSpot(coord.x, coord.y, 0, (byte)diggingEffort), (10 - (byte)diggingEffort), diggingEffort, buildingTyp, variant);
                }
            }
        }

        /// <summary>
        /// Plain spots with only the digging-effort base score and no distance or resource
        /// weighting.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindBuildingSpot(sbyte playerIndex, BuildingType buildingTypetoBuild, int ecoSectorIndex, HashSet<Coord> mapTileCoords, BuildingVariant variant, bool skipLandOwnerCheck)
        {
            GameData.Instance.logger.Log(playerIndex, CLASS_NAME, "FindBuildingSpot ");
            var scoredBuildingSpots = GetAllBuildingsSpotsBy(playerIndex, buildingTypetoBuild, mapTileCoords, ecoSectorIndex, variant, skipLandOwnerCheck);
            return scoredBuildingSpots;
        }

        /// <summary>
        /// True only when the spot's tile belongs to exactly the given eco sector.
        /// </summary>
        public static bool CheckIfBuildingSpotIsInEcoSector(BuildingSpot buildingSpot, int ecoSectorIndex)
        {
            return ecoSectorIndex == GameData.Instance.mapView.GetTile(buildingSpot.x, buildingSpot.y).ecoSectorIndex;
        }

        /// <summary>
        /// For each reference coordinate, every spot whose door lies within maxDistance has its
        /// score multiplied by CalculateScoreMultiplier and is added to the result. A spot in range
        /// of several references is scaled once per reference and appears in the result once per
        /// reference. Spots in range of none are dropped.
        /// </summary>
        static List<ScoredBuildingSpot> AddDistanceToScore(IEnumerable<Coord> goodPositionCoords, List<ScoredBuildingSpot> buildingSpots, int maxDistance, Race race)
        {
            List<ScoredBuildingSpot> looseWeaponsmith = new List<ScoredBuildingSpot>();
            // Door coordinates are computed once, in the same order as buildingSpots, so
            // doorCoords[i] belongs to buildingSpots[i].
            var doorCoords = buildingSpots.Select(bs => BuildingSize.GetDoorCoord(bs.GetBuildingSpot().x, bs.GetBuildingSpot().y, bs.GetBuildingType(), race)).ToList();
            foreach (var goodCoord in goodPositionCoords)
            {
                for (int i = 0; i < buildingSpots.Count; ++i)
                {
                    int distance = Utilities.GetDistance(goodCoord, doorCoords[i]);

                    if (distance <= maxDistance)
                    {
                        double multiplier = CalculateScoreMultiplier(distance, maxDistance);
                        // Truncates toward zero. Example: base 7 with distance 10 and maxDistance
                        // 30 gives 7 * 3.0 = 21; at distance 0 it gives 70. A negative base stays
                        // negative and grows in size.
                        buildingSpots[i].SetBuildingScore((int)(buildingSpots[i].GetBuildingScore() * multiplier));
                        looseWeaponsmith.Add(buildingSpots[i]);
                    }
                }
            }
            return looseWeaponsmith;
        }

        /// <summary>
        /// Returns 10 if distance is 0, else maxDistance / distance (when distance is almost maxDistance it returns almost 1)
        /// </summary>
        static private double CalculateScoreMultiplier(double distance, int maxDistance)
        {
            // distance arrives as a double, so the division below is floating point: 30 / 7 gives
            // about 4.29, not 4.
            if (distance == 0)
            {
                return 10;
            }
            return maxDistance / distance;
        }

        /// <summary>
        /// Lazy variant that replaces the score instead of scaling it. A spot within maxDistance of
        /// a reference gets (100 + score) * 10 - distance, or 0 if any listed building's center is
        /// closer than minNeededDistance to its door. It is yielded once per reference in range.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> AddDistanceToScore(IEnumerable<Coord> goodPositionCoords, IEnumerable<ScoredBuildingSpot> buildingSpotsEnum, int maxDistance, Race race, int minNeededDistance, Building[] buildings)
        {
            // Materialized so the inner loop does not re-run a lazy source for every reference
            // coordinate.
            var buildingSpots = buildingSpotsEnum.ToList();
            foreach (var goodCoord in goodPositionCoords)
            {
                foreach (var buildingSpot in buildingSpots)
                {
                    int distance = Utilities.GetDistance(goodCoord, BuildingSize.GetDoorCoord(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y, buildingSpot.GetBuildingType(), race));
                    if (distance <= maxDistance)
                    {
                        bool checkdistance = false;
                        // A null buildings array skips the crowding check entirely.
                        if (buildings != null)
                        {
                            foreach (Building building in buildings)
                            {
                                if (Utilities.GetDistance(building.center, BuildingSize.GetDoorCoord(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y, buildingSpot.GetBuildingType(), race)) < minNeededDistance)
                                {
                                    checkdistance = true;
                                    break;
                                }
                            }
                        }

                        if (checkdistance)
                        {
                            buildingSpot.SetBuildingScore(0);
                        }
                        else
                        {
                            // Example: base 7 at distance 12 gives (107) * 10 - 12 = 1058. Because
                            // the score is overwritten, a spot yielded for a second reference
                            // starts from this new value.
                            buildingSpot.SetBuildingScore((100 + buildingSpot.GetBuildingScore()) * 10 - distance);
                        }
                       
                        yield return buildingSpot;

                    }
                }
            }

        }

        /// <summary>
        /// Scores each spot by the number of tiles in its working area (radius 6 around a center
        /// derived from the hut position and race) that the player owns, that lie outside the hut
        /// footprint, and that pass mapViewSupportsFunction. The predicate decides what counts:
        /// grain, trees or wine.
        /// </summary>
        public static IEnumerable<ScoredBuildingSpot> FindScoredBuildingSpots(
            sbyte playerIndex,
            int ecoSectorIndex,
            HashSet<Coord> mapTileCoords,
            BuildingType buildingType,
            Race race,
            Func<int, int, bool> mapViewSupportsFunction,
            BuildingVariant variant,
            bool skipLandOwnerCheck = false
            )
        {
            // Materialized before the loop so every spot is created once, before any scoring
            // starts.
            var buildingSpots = GetAllBuildingsSpotsBy(playerIndex, buildingType, mapTileCoords, ecoSectorIndex, variant, skipLandOwnerCheck).ToList();

            int workingAreaRadius = 6;
         
       
            foreach (var buildingSpot in buildingSpots)
            {
                var coord = new Coord(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y);
                int numberOfGoodFields = 0;
                var workingAreaCenter = BestWorkingArea.GetWorkingAreaCenterBy(coord, buildingType, race);
                var workingAreaCoords = GameData.Instance.gameApi.GetCoordinatesAround(workingAreaCenter.x, workingAreaCenter.y, workingAreaRadius);
                var hutCoords = BuildingSize.GetCoords(coord, buildingType, race);
                foreach (var workingAreaCoord in workingAreaCoords)
                {
                    // skipLandOwnerCheck lets tiles count even when another player or nobody owns
                    // them.
                    if (GameData.Instance.mapView.GetTile(workingAreaCoord.Item1, workingAreaCoord.Item2).owningPlayerIndex == playerIndex || skipLandOwnerCheck) {
                        // Footprint tiles never count, even when the predicate accepts them.
                        if (!hutCoords.Contains(new Coord(workingAreaCoord.Item1, workingAreaCoord.Item2)) && mapViewSupportsFunction.Invoke(workingAreaCoord.Item1, workingAreaCoord.Item2))
                        {
                            numberOfGoodFields++;
                        }
                    }
                }
                buildingSpot.SetBuildingScore(buildingSpot.GetBuildingScore() + numberOfGoodFields);
                // BuildingScore ends up as the plain count of good tiles, which is the value
                // FindBestConstructionPositionWinery filters on.
                buildingSpot.BuildingScore = numberOfGoodFields;
                yield return buildingSpot;

            }
        }

    }
}
