/*
 * Precomputes, for each CPU-controlled player, where the AI's important building types could go.
 * The constructor collects every map tile that a CPU player owns and that can take a building into
 * that faction's PotentialTilesToConquer. ScoreAndSortBuildingSpots later hands those tiles to the
 * spot scorer for each building type and stores the results per faction, replacing any dictionary
 * the faction held before.
 */
using settlers_ai.common;
using settlers_ai.s3.api;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace settlers_ai.functions
{
    public class BuildingSpotAnalyzer
    {
        private static readonly string CLASS_NAME = "BuildingPlanner";

        public BuildingSpotAnalyzer()
        {
            InitializeMapTilesByFaction();
        }

        public void ScoreAndSortBuildingSpots()
        {
            // Player indices 0 to 19 are scanned; slots that are not CPU are skipped, and their
            // factions entries are left untouched.
            for (int i = 0; i < 20; i++)
            {
                if (GameData.Instance.playerFunctions.IsCpuPlayer((sbyte)i))
                {
                    Dictionary<BuildingType, List<ScoredBuildingSpot>> potentialBuildingSpotsByType = new Dictionary<BuildingType, List<ScoredBuildingSpot>>();

                    var buildingTypes = GetImportantCustomBuildingsForRace(GameData.Instance.factions[i].race);

                    foreach (var buildingType in buildingTypes)
                    {
                        GameData.Instance.logger.Log((sbyte)i, CLASS_NAME, "Start Time for  GetScoredBuildingSpots Building: " + buildingType.Type.ToString() + " RACE: " + GameData.Instance.factions[i].race.ToString());
                        var stopWatch = new Stopwatch();
                        stopWatch.Restart();
                        // The call is timed and logged per building type. ToList fixes the set of
                        // spot objects, so the blockedCoords written below end up on the same
                        // objects stored in the dictionary.
                        var newPotentialBuildingSpot = GameData.Instance.buildingFunctions.GetScoredBuildingSpots(buildingType, GameData.Instance.factions[i], GameData.Instance.factions[i].PotentialTilesToConquer, true).ToList();
                        stopWatch.Stop();
                        GameData.Instance.logger.Log((sbyte)i, CLASS_NAME, "Time for  GetScoredBuildingSpots: " + stopWatch.ElapsedMilliseconds.ToString() + "ms Building: " + buildingType.Type.ToString());
                        foreach (var spot in newPotentialBuildingSpot)
                        {
                            // The blocked set is replaced, not extended, so afterward it holds
                            // only the spot's own coordinate.
                            spot.blockedCoords = new HashSet<Coord>();
                            spot.blockedCoords.Add(new Coord(spot.GetBuildingSpot().x, spot.GetBuildingSpot().y));
                        }
                        // The key is Type alone, so two important entries with the same type but
                        // different variants keep only the later entry's spots.
                        potentialBuildingSpotsByType[buildingType.Type] = newPotentialBuildingSpot;
                    }
                    GameData.Instance.factions[i].PotentialBuildingSpots = potentialBuildingSpotsByType;
                }
            }

        }
        private List<CustomBuilding> GetCustomBuildingsForRace()
        {
            List<CustomBuilding> buildingTypes = new List<CustomBuilding>();
            // Cross product of every BuildingType with every BuildingVariant. The race is not
            // used, and the count is the number of types times the number of variants.
            BuildingType[] bTypes = (BuildingType[])Enum.GetValues(typeof(BuildingType));
            BuildingVariant[] variants = (BuildingVariant[])Enum.GetValues(typeof(BuildingVariant));
            foreach (BuildingType bt in bTypes)
            {
                foreach (BuildingVariant bv in variants)
                {
                    buildingTypes.Add(new CustomBuilding(bt, bv));
                }
            }
            return buildingTypes;
        }

        private LinkedList<CustomBuilding> GetImportantCustomBuildingsForRace(Race race)
        {
            return BuildingLists.GetImportantBuildingTyps(race);
        }

        private void InitializeMapTilesByFaction()
        {
            // init per faction map Tiles owned or potential
            for (int x = 0; x < GameData.Instance.mapSize; x++)
            {
                for (int y = 0; y < GameData.Instance.mapSize; y++)
                {
                    var tile = GameData.Instance.expansionCalculator.map[x, y];
                    // PlayerId -1 marks an unowned tile, and it is excluded before being cast to
                    // sbyte and used to index factions.
                    if (tile.PlayerId != -1 && GameData.Instance.playerFunctions.IsCpuPlayer((sbyte)tile.PlayerId) && tile.BuildingCanBePlaced)
                    {
                        GameData.Instance.factions[tile.PlayerId].PotentialTilesToConquer.Add(new Coord((ushort)x, (ushort)y));
                    }
                }
            }
        }
    }
}
