/*
 * Wraps the game's building table and the placement calls the AI uses to put new buildings on the
 * map. Most query methods scan every slot from index 0 through the game's maximum building index,
 * read each Building through the shared game data pointer, and filter by owner, type, construction
 * state, continent or area. Placement methods gather candidates (owned tiles, spots found by the
 * game API, or scored spots from BestBuildingSpot), pick one by digging effort, score or distance,
 * and ask the game API to create the building. They return false when no candidate exists or the
 * game refuses. Many paths also read shared state in GameData.Instance (map view, player
 * functions, factions, logger), which must be set up before these methods run.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.s3;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.functions
{
    /// <summary>
    /// Holds no mutable state of its own; every answer is read fresh from the game data or from
    /// GameData.Instance, so two calls can return different results if the game changed in between.
    /// </summary>
    public class BuildingFunctions
    {
        /// <summary>
        /// Game API used to search for spots near a coordinate and to create buildings; a few
        /// methods call GameData.Instance.gameApi instead of this field.
        /// </summary>
        private readonly GameApi gameApi;
        /// <summary>
        /// Raw pointer into the game's data block, used for the maximum building index and the
        /// building array; it must stay valid for as long as this object is used.
        /// </summary>
        private readonly unsafe GameDataApi* gameData;
        /// <summary>
        /// Tag passed to the logger by the methods that log under this class rather than under
        /// ScriptService.className.
        /// </summary>
        const string CLASS_NAME = "BuildingFunctions";

        /// <summary>
        /// Only stores both references; nothing is read from the game until a method is called.
        /// </summary>
        public unsafe BuildingFunctions(GameApi gameApi, GameDataApi* gameData)
        {
            this.gameData = gameData;
            this.gameApi = gameApi;
        }

        /// <summary>
        /// Places a building near a point by asking the game API for spots within maxDistance and
        /// handing them to the private overload, which picks the lowest digging effort.
        /// </summary>
        public bool PlaceBuilding(Coord coords, sbyte playerIndex, BuildingType buildingType, int maxDistance)
        {
            // A coordinate with x or y equal to 0 is rejected outright, so a Coord left at its
            // default value never triggers a search; for example (0, 15) returns false without
            // calling the API.
            if (coords.x != 0 && coords.y != 0)
            {
                List<BuildingSpot> spots = gameApi.FindBuildingSpotsNear(coords.x, coords.y, playerIndex, buildingType, maxDistance, false).ToList();
                return PlaceBuilding(spots, playerIndex, buildingType);
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Picks the spot with the least digging effort and tries to create the building there
        /// once; there is no retry on another spot if the game refuses.
        /// </summary>
        private bool PlaceBuilding(List<BuildingSpot> buildingSpots, sbyte playerIndex, BuildingType buildingType)
        {


            // An empty list returns false here, which also keeps
            // GetBestBuildingSpotByDiggingEffort from calling First() on an empty list.
            if (buildingSpots.Any())
            {
                // Only this one candidate is tried; a failure in CreateBuilding falls through to
                // the final false.
                BuildingSpot buildingSpot = GetBestBuildingSpotByDiggingEffort(buildingSpots);
        

                if (gameApi.CreateBuilding(buildingSpot.x, buildingSpot.y, playerIndex, buildingType))
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Places buildingType on the best-scored owned spot after
        /// BestBuildingSpot.AddDistanceToScore adjusts scores by distance to the player's existing
        /// buildings of type otherBuilding. Both nullable types must have values, otherwise the
        /// method returns false without touching the map.
        /// </summary>
        public bool PlaceBuildingClosestToOtherBuilding(sbyte playerIndex,  BuildingType? buildingType, BuildingType? otherBuilding, int maxDiggingEffort,  int maxDistance, int minDistanceToSameBuilding) {
            if (otherBuilding.HasValue && buildingType.HasValue)
            {
                // Stays null when minDistanceToSameBuilding is 0 or less, and that null is passed
                // on to AddDistanceToScore.
                Building[] buildingsOfSameType = null;
                    if (minDistanceToSameBuilding > 0) {
            		   buildingsOfSameType = GetBuildingsBy(playerIndex,buildingType.Value).ToArray();
                    }
                    HashSet<Coord> ownedTiles;
                    // While the game time is under 30, the candidate tiles are taken as all
                    // coordinates within 70 of the player's small towers, big towers and
                    // fortresses, instead of the faction's stored list of owned tiles.
                    if (GameData.Instance.playerFunctions.GetGameTimeSeconds() < 30) {
                        ownedTiles = MapFunctions.GetCoordsAroundBuilding(GetBuildingsBy(playerIndex, BuildingType.SmallTower).Concat(GetBuildingsBy(playerIndex, BuildingType.BigTower)).Concat(GetBuildingsBy(playerIndex, BuildingType.Fortress)).ToArray(), 70).ToHashSet();
                    }
                    else {
                        // Later in the game the faction's recorded owned tiles are copied into a
                        // set; playerIndex indexes GameData.Instance.factions directly, so it must
                        // be a valid faction index.
                        ownedTiles = GameData.Instance.factions[playerIndex].ownedMapTileCoords.ToHashSet();
                    }

                    // The eco sector index and faction race are looked up once here and passed
                    // down to the spot search and the distance scoring.
                    int ecoSectorIndex = GameData.Instance.playerFunctions.GetEcoSectorIndex(playerIndex);
                    Race faction = GameData.Instance.playerFunctions.GetPlayerFaction(playerIndex);
                    // Candidates are searched only for BuildingVariant.Variant1, and the final
                    // false argument is passed unchanged to the search.
                    IEnumerable<ScoredBuildingSpot> buildingSpots = BestBuildingSpot.GetAllBuildingsSpotsBy(playerIndex, buildingType.Value, ownedTiles, ecoSectorIndex, BuildingVariant.Variant1, false);
                    // Scores are first adjusted by distance to every building of type
                    // otherBuilding owned by this player, then spots with digging effort above
                    // maxDiggingEffort are dropped, and only then is the highest-scoring spot
                    // chosen.
                    ScoredBuildingSpot buildingSpot = BestBuildingSpot.GetBestSpotByScore(BestBuildingSpot.AddDistanceToScore(GameData.Instance.buildingFunctions.GetBuildingCoords(playerIndex, otherBuilding.Value), buildingSpots, maxDistance, faction,minDistanceToSameBuilding, buildingsOfSameType).Where(spot => { return spot.GetBuildingSpot().diggingEffort <= maxDiggingEffort; }).ToList());
                    // The null check comes first, so a null best spot short-circuits and
                    // CreateBuilding is never reached; a refusal by the game also ends in false.
                    if ((buildingSpot == null) || !gameApi.CreateBuilding(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y, playerIndex, buildingType.Value))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
            }
            return false;
        }
        /// <summary>
        /// Maps a building type to the equivalent type for the given race. Null means the race has
        /// no counterpart for that building, a faction-specific temple or siege workshop is swapped
        /// for the race's own, and any type not named is returned unchanged. Races other than
        /// Roman, Asia, Egypt and Amazon always get the input back.
        /// </summary>
        public static BuildingType? ReplaceFactionExclusiveBuildings(Race currentFaction, BuildingType buildingTypetoExchange)
        {


            // Each race branch checks for null-returning types first, then the replacement groups;
            // the order matters only where a type appears in more than one test for the same race.
            if (currentFaction == Race.Roman)
            {
                // Example: Roman with RiceFarm returns null, so callers must handle a null result
                // and not place anything.
                if (buildingTypetoExchange == BuildingType.GemMine || buildingTypetoExchange == BuildingType.SulfurMineAsia || buildingTypetoExchange == BuildingType.SulfurMineAmazon || buildingTypetoExchange == BuildingType.Apiary || buildingTypetoExchange == BuildingType.Brewery || buildingTypetoExchange == BuildingType.Distillery || buildingTypetoExchange == BuildingType.Lab || buildingTypetoExchange == BuildingType.MeadMaker || buildingTypetoExchange == BuildingType.RiceFarm || buildingTypetoExchange == BuildingType.GunPowderMaker)
                {
                    return null;
                }

                // Example: Roman with Pyramid returns BigTempleRomans; BigTempleRomans itself is
                // not listed and is returned unchanged by the fall-through at the end.
                if (buildingTypetoExchange == BuildingType.Pyramid || buildingTypetoExchange == BuildingType.BigTempleAmazon || buildingTypetoExchange == BuildingType.BigTemple3)
                {
                    return BuildingType.BigTempleRomans;
                }
                if (buildingTypetoExchange == BuildingType.Sphinx || buildingTypetoExchange == BuildingType.SmallTempleAsia || buildingTypetoExchange == BuildingType.SmallTempleAmazon)
                {
                    return BuildingType.SmallTempleRomans;
                }
                if (buildingTypetoExchange == BuildingType.CannonFactory || buildingTypetoExchange == BuildingType.GongFactory || buildingTypetoExchange == BuildingType.BallistFactory)
                {
                    return BuildingType.CatapultFactory;
                }
            } else if (currentFaction == Race.Asia)
            {
                // Asia keeps SulfurMineAsia and GunPowderMaker, which are absent from this null
                // list; Winery and Charburner are removed for this race.
                if (buildingTypetoExchange == BuildingType.GemMine || buildingTypetoExchange == BuildingType.Apiary || buildingTypetoExchange == BuildingType.Brewery || buildingTypetoExchange == BuildingType.Lab || buildingTypetoExchange == BuildingType.MeadMaker || buildingTypetoExchange == BuildingType.Winery || buildingTypetoExchange == BuildingType.Charburner)
                {
                    return null;
                }
                // Example: Asia with BigTemple2 returns BigTempleAsian.
                if (buildingTypetoExchange == BuildingType.Pyramid || buildingTypetoExchange == BuildingType.BigTempleAmazon || buildingTypetoExchange == BuildingType.BigTemple2)
                {
                    return BuildingType.BigTempleAsian;
                }
                if (buildingTypetoExchange == BuildingType.Sphinx || buildingTypetoExchange == BuildingType.SmallTempleRomans || buildingTypetoExchange == BuildingType.SmallTempleAmazon)
                {
                    return BuildingType.SmallTempleAsia;
                }
                // Asia maps every siege workshop, including CannonFactory itself, to
                // CannonFactory.
                if (buildingTypetoExchange == BuildingType.CannonFactory || buildingTypetoExchange == BuildingType.CatapultFactory || buildingTypetoExchange == BuildingType.GongFactory || buildingTypetoExchange == BuildingType.BallistFactory)
                {
                    return BuildingType.CannonFactory;
                }
                // The Amazon sulfur mine is swapped for the Asian one rather than removed.
                if (buildingTypetoExchange == BuildingType.SulfurMineAmazon)
                {
                    return BuildingType.SulfurMineAsia;
                }
            }
            else if (currentFaction == Race.Egypt)
            {
                // Egypt loses both sulfur mines and most brewing and powder buildings; GemMine and
                // Brewery are not in this list and pass through unchanged.
                if (buildingTypetoExchange == BuildingType.Lab || buildingTypetoExchange == BuildingType.Distillery || buildingTypetoExchange == BuildingType.MeadMaker || buildingTypetoExchange == BuildingType.Apiary || buildingTypetoExchange == BuildingType.RiceFarm || buildingTypetoExchange == BuildingType.GunPowderMaker || buildingTypetoExchange == BuildingType.Winery || buildingTypetoExchange == BuildingType.Charburner || buildingTypetoExchange == BuildingType.SulfurMineAsia || buildingTypetoExchange == BuildingType.SulfurMineAmazon)
                {
                    return null;
                }
                if (buildingTypetoExchange == BuildingType.BigTempleAmazon || buildingTypetoExchange == BuildingType.BigTemple2 || buildingTypetoExchange == BuildingType.BigTemple3)
                {
                    return BuildingType.Pyramid;
                }
                if (buildingTypetoExchange == BuildingType.SmallTempleAmazon || buildingTypetoExchange == BuildingType.SmallTempleAsia || buildingTypetoExchange == BuildingType.SmallTempleRomans)
                {
                    return BuildingType.Sphinx;
                }
                // BallistFactory is not listed for Egypt and therefore falls through to the final
                // return unchanged.
                if (buildingTypetoExchange == BuildingType.CannonFactory || buildingTypetoExchange == BuildingType.CatapultFactory || buildingTypetoExchange == BuildingType.GongFactory)
                {
                    return BuildingType.BallistFactory;
                }
            }
            else if (currentFaction == Race.Amazon)
            {
                // Amazon keeps GemMine, Apiary, MeadMaker and Lab, which are not in this null
                // list.
                if (buildingTypetoExchange == BuildingType.Brewery || buildingTypetoExchange == BuildingType.Distillery  || buildingTypetoExchange == BuildingType.RiceFarm || buildingTypetoExchange == BuildingType.GunPowderMaker || buildingTypetoExchange == BuildingType.Winery || buildingTypetoExchange == BuildingType.Charburner )
                {
                    return null;
                }
                    if (buildingTypetoExchange == BuildingType.Pyramid || buildingTypetoExchange == BuildingType.BigTemple2 || buildingTypetoExchange == BuildingType.BigTemple3)
                {
                    return BuildingType.BigTempleAmazon;
                }
                if (buildingTypetoExchange == BuildingType.Sphinx || buildingTypetoExchange == BuildingType.SmallTempleAsia || buildingTypetoExchange == BuildingType.SmallTempleRomans)
                {
                    return BuildingType.SmallTempleAmazon;
                }
                // Example: Amazon with CatapultFactory returns GongFactory.
                if (buildingTypetoExchange == BuildingType.CannonFactory || buildingTypetoExchange == BuildingType.CatapultFactory || buildingTypetoExchange == BuildingType.BallistFactory)
                {
                    return BuildingType.GongFactory;
                }
                // The Asian sulfur mine becomes the Amazon one for this race.
                if (buildingTypetoExchange == BuildingType.SulfurMineAsia)
                {
                    return BuildingType.SulfurMineAmazon;
                }
            }

            // Reached for any type no branch above matched, and for every type when the race is
            // not one of the four handled.
            return buildingTypetoExchange;
        }
        /// <summary>
        /// Places a building on the spot that best matches a named preference such as
        /// "SupportsGrain" or "ResourceTypeIRON". Candidate tiles are the player's land minus
        /// building footprints and map objects; the preference string chooses how spots are found
        /// and scored. The best spot must score above 4, after which the game API is asked for a
        /// real spot near it. An unknown preference string or a null buildingType returns false.
        /// </summary>
        public bool PlaceBuildingClosestToPreference(sbyte playerIndex, BuildingType? buildingType, string preference, int maxDiggingEffort, int maxDistance, int minDistanceToSameBuilding)
        {
            if (preference != null && buildingType.HasValue)
            {
                List<Coord> ownedTiles;
                // Under 30 game time the owned area is approximated as every coordinate within 70
                // of the player's towers and fortresses; afterwards the faction's owned tile list
                // is used.
                if (GameData.Instance.playerFunctions.GetGameTimeSeconds() < 30)
                {
                    ownedTiles = MapFunctions.GetCoordsAroundBuilding(GetBuildingsBy(playerIndex, BuildingType.SmallTower).Concat(GetBuildingsBy(playerIndex, BuildingType.BigTower)).Concat(GetBuildingsBy(playerIndex, BuildingType.Fortress)).ToArray(), 70);
                }
                else
                {
                    // Kept as a List here because the footprint removal below uses Except, which
                    // returns distinct coordinates only.
                    ownedTiles = GameData.Instance.factions[playerIndex].ownedMapTileCoords.ToList();
                }
                // Filled only when a minimum spacing is requested; it drives the score penalty
                // applied after scoring.
                Building[] buildingsOfSameType = null;
                    if (minDistanceToSameBuilding > 0) {
            		   buildingsOfSameType = GetBuildingsBy(playerIndex,buildingType.Value).ToArray();
                    }
                    // BuildingType.Any makes GetBuildingsBy return every building of this player,
                    // whatever its type or state.
                    Building[] buildings = GetBuildingsBy(playerIndex, BuildingType.Any).ToArray();
                    GameData.Instance.logger.Log(-1, ScriptService.className, "pre get Tiles: " + ownedTiles.Count + "with race " + GameData.Instance.factions[playerIndex].race);
                    Race faction = GameData.Instance.playerFunctions.GetPlayerFaction(playerIndex);
                    // Removes each building's footprint one building at a time; the list is
                    // rebuilt on every pass, so the cost grows with both the number of buildings
                    // and the number of tiles.
                    for (int i = 0; i < buildings.Length; ++i)
                    {
                        // Footprints come from BuildingSize.GetCoords using the building's center,
                        // its type and the player's race, so tiles under any existing building are
                        // no longer candidates.
                        ownedTiles = ownedTiles.Except(BuildingSize.GetCoords(new Coord(buildings[i].center.x, buildings[i].center.y), buildings[i].type, faction)).ToList();
                    }
                    GameData.Instance.logger.Log(-1, ScriptService.className, "leftover Tiles to use after buildings: " + ownedTiles.Count);
                    // Keeps only tiles whose map objectId is 0, dropping tiles that already carry
                    // a map object.
                    ownedTiles = ownedTiles.Where(cord => 
			    {
				    return GameData.Instance.mapView.GetTile(cord.x, cord.y).objectId == 0;
			    }).ToList();
                    GameData.Instance.logger.Log(-1, ScriptService.className, "leftover Tiles to use after objects: " + ownedTiles.Count);
                    GameData.Instance.logger.Log(-1, ScriptService.className, "got owned tiles " + ownedTiles.Count());
                    int ecoSectorIndex = GameData.Instance.playerFunctions.GetEcoSectorIndex(playerIndex);
                    // Stays null when the preference matches none of the branches below, which
                    // makes the method return false further down.
                    ScoredBuildingSpot[] buildingSpots = null;
                    // The tree and stone preferences search WoodCutter spots whatever buildingType
                    // was passed, then raise each spot's score by the count of trees or stones
                    // within maxDistance of it.
                    if (preference == "FieldsWithTree")
                    {
                        
                        buildingSpots = BestBuildingSpot.GetAllBuildingsSpotsBy(playerIndex, BuildingType.WoodCutter, ownedTiles.ToHashSet(), ecoSectorIndex, BuildingVariant.Variant1, false).ToArray();

                        for (int j = 0; j < buildingSpots.Length; j++)
                        {
                            // Example: a spot with score 3 and 5 trees within maxDistance ends
                            // with score 8; a count of 0 leaves the score as it was.
                            int numberWood = MapFunctions.GetNumberOfWoodAround(new Coord() { x = buildingSpots[j].GetBuildingSpot().x, y = buildingSpots[j].GetBuildingSpot().y }, maxDistance, playerIndex, false);
                            if (numberWood > 0)
                            {
                                buildingSpots[j].SetBuildingScore(buildingSpots[j].GetBuildingScore() + numberWood);
                            }
                        }
                    }
                    else if (preference == "FieldsWithStone")
                    {
                        // Same WoodCutter search as the tree case, but stones around each spot are
                        // counted instead.
                        buildingSpots = BestBuildingSpot.GetAllBuildingsSpotsBy(playerIndex, BuildingType.WoodCutter, ownedTiles.ToHashSet(), ecoSectorIndex, BuildingVariant.Variant1, false).ToArray();
                        for (int j = 0; j < buildingSpots.Length; j++)
                        {
                            GameData.Instance.logger.Log(-1, ScriptService.className, "checking spot: " + j);
                            int numberStone = MapFunctions.GetNumberOfStonesAround(new Coord() { x = buildingSpots[j].GetBuildingSpot().x, y = buildingSpots[j].GetBuildingSpot().y }, maxDistance, playerIndex, false);
                            if (numberStone > 0)
                            {
                                buildingSpots[j].SetBuildingScore(buildingSpots[j].GetBuildingScore() + numberStone);
                            }
                        }
                    }
                    else if (preference == "FieldsWithRiver")
                    {
                        // The "Supports..." and "FieldsWithRiver" branches pass a per-tile test
                        // from the map view into FindScoredBuildingSpots, which scores spots for
                        // buildingType; the coordinates are narrowed to ushort before the map
                        // lookup.
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.IsRiver((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsPlanting")
                    {
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsPlanting((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsFishing")
                    {
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsFishing((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsGrain")
                    {
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsGrain((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsRice")
                    {
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsRice((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsWine")
                    {
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsWine((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsTrees")
                    {
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsTrees((ushort)x, (ushort)y); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "SupportsPlank")
                    {
                        // The plank test is called with -1 as its third argument, which is passed
                        // through unchanged.
                        buildingSpots = BestBuildingSpot.FindScoredBuildingSpots(playerIndex, ecoSectorIndex, ownedTiles.ToHashSet(), buildingType.Value, faction, new Func<int, int, bool>((x, y) => { return GameData.Instance.mapView.SupportsPlank((ushort)x, (ushort)y, -1); }), BuildingVariant.Variant1, false).ToArray();

                    }
                    else if (preference == "ResourceTypeCOAL")
                    {

                        // The "ResourceType..." branches score spots for a mine of buildingType by
                        // the matching resource kind, over the same filtered tile set.
                        buildingSpots = BestBuildingSpot.ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType.Value, ResourceType.COAL, ownedTiles.ToHashSet(), BuildingVariant.Variant1, false).ToArray();
                    }
                    else if (preference == "ResourceTypeGEMS")
                    {

                        buildingSpots = BestBuildingSpot.ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType.Value, ResourceType.GEMS, ownedTiles.ToHashSet(), BuildingVariant.Variant1, false).ToArray();
                    }
                    else if (preference == "ResourceTypeGOLD")
                    {

                        buildingSpots = BestBuildingSpot.ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType.Value, ResourceType.GOLD, ownedTiles.ToHashSet(), BuildingVariant.Variant1, false).ToArray();
                    }
                    else if (preference == "ResourceTypeIRON")
                    {

                        buildingSpots = BestBuildingSpot.ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType.Value, ResourceType.IRON, ownedTiles.ToHashSet(), BuildingVariant.Variant1, false).ToArray();
                    }
                    else if (preference == "ResourceTypeSULFUR")
                    {

                        buildingSpots = BestBuildingSpot.ScoredBuildingSpotsForMine(playerIndex, ecoSectorIndex, buildingType.Value, ResourceType.SULFUR, ownedTiles.ToHashSet(), BuildingVariant.Variant1, false).ToArray();
                    }

                    // Penalty pass: any spot closer than minDistanceToSameBuilding to an existing
                    // building of the same type loses 20 points, once, however many such buildings
                    // are near.
                    for (int j = 0; (buildingSpots != null) && j < buildingSpots.Length; j++)
                    {
                        if (buildingsOfSameType != null)
                        {
                            if (buildingsOfSameType.Length > 0)
                            {
                                // Example: with minDistanceToSameBuilding 10, a spot at distance 6
                                // from an existing building of the same type drops from score 12
                                // to -8, below the later threshold.
                                if (buildingsOfSameType.Any(buil => Utilities.GetDistance(buil.center.x, buil.center.y, buildingSpots[j].GetBuildingSpot().x, buildingSpots[j].GetBuildingSpot().y) < minDistanceToSameBuilding)) {
                                    buildingSpots[j].SetBuildingScore(buildingSpots[j].GetBuildingScore() - 20);
                                }
                        }
                    }
                    }
                    // The array is copied to a list for GetBestSpotByScore; a null array means an
                    // unknown preference and ends the call with false.
                    List<ScoredBuildingSpot> buildingSpots2 = buildingSpots != null ? buildingSpots.ToList() : null;
                    if (buildingSpots2 == null)
                    {
                        return false;
                    }
                
                // A null result from the scorer means no usable spot, and the method returns
                // false.
                ScoredBuildingSpot buildingSpot = BestBuildingSpot.GetBestSpotByScore(buildingSpots2);
                if (buildingSpot == null)
                {
                    return false;
                }
                else
			{
				GameData.Instance.logger.Log(-1, ScriptService.className, "get buildingSpot" + buildingSpot + " at " + buildingSpot.GetBuildingSpot().x + "/" + buildingSpot.GetBuildingSpot().y + " with score: " + buildingSpot.GetBuildingScore());
				// Only spots scoring above 4 are used; a best score of exactly 4 or lower returns
				// false without any placement attempt.
				if (buildingSpot.GetBuildingScore() > 4)
				{
					// The scored spot is only an anchor; the game API is asked again for spots of
					// buildingType within maxDistance of it, and those results are what get built
					// on.
					List<BuildingSpot> spots = gameApi.FindBuildingSpotsNear(buildingSpot.GetBuildingSpot().x, buildingSpot.GetBuildingSpot().y, playerIndex, buildingType.Value, maxDistance, false).ToList();
					// Spots over maxDiggingEffort are discarded and the rest sorted by their
					// distance field, so the closest acceptable spot to the anchor is tried first
					// and only once.
					List<BuildingSpot> suitableSpots = spots.Where(spot => spot.diggingEffort <= maxDiggingEffort).OrderBy(spot => spot.distance).ToList();
					if (suitableSpots.Count > 0 && gameApi.CreateBuilding(suitableSpots[0].x, suitableSpots[0].y, playerIndex, buildingType.Value))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
         }
            }
            return false;
        }
        /// <summary>
        /// Tries to place buildingType where BestBuildingSpot picks a tower site leading toward the
        /// given resource, starting from the player's start position; if the game refuses that
        /// spot, a general tower position is tried. Only two attempts are made, and their results
        /// are not checked for a zero coordinate before CreateBuilding.
        /// </summary>
        public bool PlaceBuildingExpandingTowardsRessource(sbyte playerIndex, BuildingType buildingType, int maxDistance, ImportantResources ressource)
        {
            // Starts empty and is passed to both position searches.
            List<Coord> ownedCoords = new List<Coord>();
            int ecoSectorIndex = GameData.Instance.playerFunctions.GetEcoSectorIndex(playerIndex);
            int startX = GameData.Instance.playerFunctions.GetPlayer(playerIndex).startX;
            int startY = GameData.Instance.playerFunctions.GetPlayer(playerIndex).startY;
            Coord startPosition = new Coord((ushort)startX, (ushort)startY);

            // First attempt: the search is resource-directed and anchored at the player's start
            // coordinates, narrowed to ushort.
            Coord buildingSpot = BestBuildingSpot.FindBestConstructionPositionTower(playerIndex, startPosition, ownedCoords, ressource, maxDistance, ecoSectorIndex, BuildingVariant.Variant1);
            if (GameData.Instance.gameApi.CreateBuilding(buildingSpot.x, buildingSpot.y, playerIndex, buildingType))
            {
                return true;
            }
            // Second attempt uses the overload without start position or resource, so it runs only
            // after the first CreateBuilding returned false.
            buildingSpot = BestBuildingSpot.FindBestConstructionPositionTower(playerIndex, ownedCoords, maxDistance, ecoSectorIndex, BuildingVariant.Variant1);
            if (GameData.Instance.gameApi.CreateBuilding(buildingSpot.x, buildingSpot.y, playerIndex, buildingType))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Places a building as near as possible to the given point, trying distance rings outward
        /// from it. A null buildingType, or a coordinate with x or y equal to 0, returns false
        /// before any search.
        /// </summary>
        public bool PlaceBuildingClosestToPoint(Coord coords, sbyte playerIndex,BuildingType? buildingType, int maxDistance)
        {
            // Both coordinate checks and the HasValue check must pass; (12, 0) is rejected just
            // like (0, 0).
            if (coords.x != 0 && coords.y != 0 && buildingType.HasValue)
            {
                List<BuildingSpot> spots = gameApi.FindBuildingSpotsNear(coords.x, coords.y, playerIndex, buildingType.Value, maxDistance, false).ToList();
                GameData.Instance.logger.Log(-1, ScriptService.className, "found buildingSpots:" + spots.Count);
                return PlaceBuildingCloseTo(spots, playerIndex, buildingType.Value, coords, maxDistance);
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Walks distances 0, 1, … up to maxDistance inclusive and, at each step, takes the spots
        /// whose distance to coords equals that value exactly. Only the first spot in each ring is
        /// tried; if the game refuses it, the next ring is tried. Example: with maxDistance 3 and
        /// spots at distances 2 and 3, rings 0 and 1 are empty, ring 2 is tried, and ring 3 only if
        /// that fails.
        /// </summary>
        public bool PlaceBuildingCloseTo(List<BuildingSpot> buildingSpots, sbyte playerIndex, BuildingType buildingType, Coord coords, int maxDistance)
        {
            if (buildingSpots.Any())
            {
                // Because the filter below uses equality, a spot whose computed distance exceeds
                // maxDistance is never tried, even if the API returned it.
                for (int distance = 0; maxDistance >= distance; distance++)
                {
                    // The distance is recomputed with Utilities.GetDistance rather than taken from
                    // the spot's own distance field.
                    BuildingSpot[] spots = buildingSpots.Where(bSpot => Utilities.GetDistance(bSpot.x, bSpot.y, coords.x, coords.y) == distance).ToArray();
        			GameData.Instance.logger.Log(-1, ScriptService.className, "spots with distance <= " + distance + " available: " + spots.Length);
                    // The empty check comes first, so spots.First() is never called on an empty
                    // ring.
                    if ((spots.Length != 0 && gameApi.CreateBuilding(spots.First().x, spots.First().y, playerIndex, buildingType)))
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "building placed at" + spots.First().x + "/" + spots.First().y);
                        return true;
                    }
                GameData.Instance.logger.Log(-1, ScriptService.className, "could not place building. increasing distance to:" + (distance + 1));
                }
            }
            return false;
        }

        // Generics
        public IEnumerable<int> GetBuildingIndicesBy(Predicate<int> predicate)
        {
            // Scans slots 0 through GetMaxBuildingIndex() inclusive and collects every index the
            // predicate accepts. The list is built eagerly, so the set of indices is fixed when
            // this method returns. Empty or unused slots are passed to the predicate like any
            // other, so each predicate decides whether they count.
            List<int> buildingIndices = new List<int>();
            // GetMaxBuildingIndex() is read again on every loop test, so a change in the game's
            // maximum during the scan changes where it stops.
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                if (predicate(buildingIndex))
                {
                    buildingIndices.Add(buildingIndex);
                }
            }

            return buildingIndices;
        }

        /// <summary>
        /// An inclusive upper bound: every scanning loop here uses &lt;= with this value.
        /// </summary>
        public unsafe int GetMaxBuildingIndex()
        {
            return gameData->maxBuildingIndex;
        }

        /// <summary>
        /// Reads the slot straight from the game's building array; callers keep index between 0 and
        /// GetMaxBuildingIndex().
        /// </summary>
        public unsafe Building GetBuilding(int index)
        {
            return gameData->buildings[index];
        }

        /// <summary>
        /// Counts this player's buildings whose state is exactly Placed or DiggingInProgress; later
        /// construction states are not counted.
        /// </summary>
        public int GetNumberOfBuildingsInDiggingInProgressAndPlaced(sbyte playerIndex)
        {
            return GetBuildingIndicesBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && (building.constructionState == ConstructionState.Placed || building.constructionState == ConstructionState.DiggingInProgress);
            }).Count();
        }
        /// <summary>
        /// True if this player owns at least one building of the type in any state other than
        /// Completed, which includes every earlier construction state.
        /// </summary>
        public bool IsBuildingInProgress(sbyte playerIndex, BuildingType buildingType)
        {
            return GetBuildingIndicesBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.type == buildingType && building.constructionState != ConstructionState.Completed;
            })
                .Any();
        }

        /// <summary>
        /// The indices are fixed when this runs, but the Select is lazy, so each Building is read
        /// from game data only when the result is enumerated.
        /// </summary>
        public IEnumerable<Building> GetBuildingsBy(Predicate<int> predicate)
        {
            return GetBuildingIndicesBy(predicate).Select(i => GetBuilding(i));
        }

        /// <summary>
        /// Yields the center coordinate of each matching building, read lazily in the same way as
        /// GetBuildingsBy.
        /// </summary>
        public IEnumerable<Coord> GetBuildingCoordsBy(Predicate<int> predicate)
        {
            return GetBuildingIndicesBy(predicate).Select(i => GetBuilding(i).center);
        }

        /// <summary>
        /// Finds the building of this owner and type whose center equals coord exactly; the first
        /// match is logged and its index returned, and -1 means none. The crush methods use this to
        /// turn a known center back into a slot index.
        /// </summary>
        public int GetBuildingsIndexBy(sbyte playerIndex, BuildingType type, Coord coord)
        {
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                Building building = GetBuilding(buildingIndex);
                if (building.owningPlayerIndex == playerIndex && building.type == type && building.center.x == coord.x && building.center.y == coord.y)
                {
                    GameData.Instance.logger.Log(playerIndex, CLASS_NAME, ("Playerindex: " + playerIndex + "BuildingType: " + building.type + "BuildingDoor: " + building.door.x + "/" + building.door.y + "BuildingCoord: " + building.center.x + "/" + building.center.y));
                    return buildingIndex;
                }
            }

            return -1;
        }
        /// <summary>
        /// Returns the lowest slot index holding a building of this type for this player, in any
        /// construction state, or -1 if there is none.
        /// </summary>
        public int GetBuildingsIndexBy(sbyte playerIndex, BuildingType type)
        {
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                Building building = GetBuilding(buildingIndex);
                if (building.owningPlayerIndex == playerIndex && building.type == type)
                {
                    return buildingIndex;
                }
            }

            return -1;
        }
        /// <summary>
        /// Collects this player's building indices whose state is listed, logging each one added;
        /// an empty state list returns an empty list.
        /// </summary>
        public List<int> GetBuildingsFromPlayerInStates(sbyte playerIndex, List<ConstructionState> constructionStates)
        {
            List<int> indexes = new List<int>();
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                Building building = GetBuilding(buildingIndex);
                if (building.owningPlayerIndex == playerIndex)
                {
                    // A listed state matches directly. ConstructionState.Any matches every state
                    // ordered at or after Placed, which relies on the enum's numeric order.
                    if (constructionStates.Contains(building.constructionState) || (constructionStates.Contains(ConstructionState.Any) && building.constructionState >= ConstructionState.Placed))
                    {
                        indexes.Add(buildingIndex);
                        GameData.Instance.logger.Log(-1,ScriptService.className, "added building with state:" + building.type + " " + building.constructionState);

                    }
                }
            }
                    return indexes;

        }
        /// <summary>
        /// Same as the overload above, with an extra type filter in which BuildingType.Any accepts
        /// every type.
        /// </summary>
        public List<int> GetBuildingsFromPlayerInStates(sbyte playerIndex, BuildingType buildingTypeToCheck, List<ConstructionState> constructionStates)
        {
            List<int> indexes = new List<int>();
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                Building building = GetBuilding(buildingIndex);
                if (building.owningPlayerIndex == playerIndex)
                {
                    if (buildingTypeToCheck == BuildingType.Any || buildingTypeToCheck == building.type)
                    {
                        if (constructionStates.Contains(building.constructionState) || (constructionStates.Contains(ConstructionState.Any) && building.constructionState >= ConstructionState.Placed))
                        {
                            indexes.Add(buildingIndex);
                            GameData.Instance.logger.Log(-1,ScriptService.className, "added building with state:" + building.type + " " + building.constructionState);

                        }
                    }
                }
            }
            return indexes;

        }
        
        /// <summary>
        /// Completed buildings of any type owned by this player.
        /// </summary>
        public IEnumerable<Building> GetBuildingsCompletedBy(sbyte playerIndex)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.constructionState == ConstructionState.Completed;
            });
        }

        public IEnumerable<Building> GetBuildingsCompletedBy(sbyte playerIndex, BuildingType buildingType)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.type == buildingType && building.constructionState == ConstructionState.Completed;
            });
        }
        public IEnumerable<Building> GetBuildingsBy(sbyte playerIndex)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex;
            });
        }
        /// <summary>
        /// Every slot whose type is not a small tower, big tower or fortress, for all players, with
        /// no state or owner check, so empty slots may match too.
        /// </summary>
        public IEnumerable<Building> GetAllBuildingsExceptTowers()
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.type != BuildingType.SmallTower && building.type != BuildingType.BigTower && building.type != BuildingType.Fortress;
            });
        }
        /// <summary>
        /// Center coordinates of this player's buildings whose type is in buildingTypes; the list
        /// is searched for every slot.
        /// </summary>
        public IEnumerable<Coord> GetBuildingCoords(sbyte player, List<BuildingType> buildingTypes)
        {
            return GetBuildingCoordsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == player && buildingTypes.Contains(building.type);
            });
        }
        /// <summary>
        /// Completed buildings of one type belonging to any owner.
        /// </summary>
        public IEnumerable<Building> GetBuildingsCompletedBy(BuildingType buildingType)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.type == buildingType && building.constructionState == ConstructionState.Completed;
            });
        }
        /// <summary>
        /// Towers and fortresses of every player in every construction state.
        /// </summary>
        public IEnumerable<Building> GetAllTowers()
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.type == BuildingType.SmallTower || building.type == BuildingType.BigTower || building.type == BuildingType.Fortress;
            });
        }
        /// <summary>
        /// A null continent matches every continent; otherwise the continent is read from the tile
        /// at the building's door, not its center.
        /// </summary>
        public IEnumerable<Building> GetAllCompletedTowers(int? continent = null)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                // The map tile lookup runs for every slot before the type test, including slots
                // that are not towers.
                int buildingContinent = GameData.Instance.mapView.GetTile(building.door.x, building.door.y).continentIndex;
                bool continentmatch = !continent.HasValue || continent.Value == buildingContinent;
                return (building.type == BuildingType.SmallTower || building.type == BuildingType.BigTower || building.type == BuildingType.Fortress) && continentmatch && building.constructionState == ConstructionState.Completed;
            });
        }
        /// <summary>
        /// Returns indices rather than Buildings, for all tower kinds owned by playerIndex, in any
        /// construction state.
        /// </summary>
        public IEnumerable<int> GetAllTowersByPlayer(int playerIndex)
        {
            List<int> indices = new List<int>();
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                Building building = GetBuilding(buildingIndex);
                if (building.type == BuildingType.SmallTower || building.type == BuildingType.BigTower || building.type == BuildingType.Fortress)
                {
                    if (building.owningPlayerIndex == playerIndex)
                    { indices.Add(buildingIndex); }
                }
            }
            return indices;

        }
        /// <summary>
        /// Like GetAllTowersByPlayer, but only towers whose construction state equals state
        /// exactly.
        /// </summary>
        public IEnumerable<int> GetAllTowersByPlayerWithState(int playerIndex, ConstructionState state)
        {
            List<int> indices = new List<int>();
            for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
            {
                Building building = GetBuilding(buildingIndex);
                if (building.type == BuildingType.SmallTower || building.type == BuildingType.BigTower || building.type == BuildingType.Fortress)
                {
                    if (building.owningPlayerIndex == playerIndex && state == building.constructionState)
                    { indices.Add(buildingIndex); }
                }
            }
            return indices;

        }
        /// <summary>
        /// Averages the centers of this player's small towers in any construction state; big towers
        /// and fortresses are ignored. With no small towers it returns (0, 0), which the placement
        /// methods above treat as an invalid point.
        /// </summary>
        public Coord CalculateCenterOfPlayer(sbyte playerIndex)
        {
            List<Building> town = GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.type == BuildingType.SmallTower;
            }).ToList();
            int centerX = 0;
            int centerY = 0;
            foreach (Building building in town)
            {
                centerX += building.center.x;
                centerY += building.center.y;
            }

            if (town.Count() != 0)
            {
                // Integer division truncates: towers at (10, 20) and (13, 25) sum to (23, 45) and
                // give (11, 22).
                return new Coord((ushort)(centerX / town.Count()), (ushort)(centerY / town.Count()));
            }
            else
            {
                return new Coord(0, 0);
            }
        }

        /// <summary>
        /// Picks the lowest digging effort with Aggregate seeded by the first spot. The comparison
        /// keeps the right-hand spot on a tie, so among equal minima the last one in the list wins.
        /// Example: efforts [3, 1, 1] yield the third spot. The list must not be empty.
        /// </summary>
        private BuildingSpot GetBestBuildingSpotByDiggingEffort(List<BuildingSpot> spots)
        {
            return spots.Aggregate(spots.First(),
                (a, b) => a.diggingEffort < b.diggingEffort ? a : b);
        }

        /// <summary>
        /// BuildingType.Any as the type returns every building this player owns.
        /// </summary>
        public IEnumerable<Building> GetBuildingsBy(sbyte playerIndex, BuildingType buildingType)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && (building.type == buildingType || buildingType == BuildingType.Any);
            });
        }
        /// <summary>
        /// Same filter as GetBuildingsCompletedBy(playerIndex, buildingType).
        /// </summary>
        public IEnumerable<Building> GetCompletedBuildingsBy(sbyte playerIndex, BuildingType buildingType)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.type == buildingType && building.constructionState == ConstructionState.Completed;
            });
        }
        /// <summary>
        /// Center coordinates of this player's buildings matching either of two types; the next
        /// overload takes a single type.
        /// </summary>
        public IEnumerable<Coord> GetBuildingCoords(sbyte playerIndex, BuildingType buildingType, BuildingType buildingType2)
        {
            return GetBuildingCoordsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && (building.type == buildingType || building.type == buildingType2);
            });
        }        public IEnumerable<Coord> GetBuildingCoords(sbyte playerIndex, BuildingType buildingType)
        {
            // Center coordinates of this player's buildings of one type, in any construction
            // state.
            return GetBuildingCoordsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.type == buildingType;
            });
        }

        /// <summary>
        /// A null constructionStates array accepts every state; otherwise the building's state must
        /// be one listed.
        /// </summary>
        public IEnumerable<Building> GetBuildingsBy(sbyte playerIndex, BuildingType buildingType, ConstructionState[] constructionStates)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.type == buildingType && (constructionStates == null || constructionStates.Contains(building.constructionState));
            });
        }
        /// <summary>
        /// This player's buildings in exactly one construction state, of any type.
        /// </summary>
        public IEnumerable<Building> GetBuildingsForPlayerBy(sbyte playerIndex, ConstructionState constructionState)
        {
            return GetBuildingsBy(i =>
            {
                Building building = GetBuilding(i);
                return building.owningPlayerIndex == playerIndex && building.constructionState == constructionState;
            });
        }

        /// <summary>
        /// Looks for a building whose center lies near p by trying offsets from 0 to 9 on each
        /// axis, in four sign combinations per step, and returns the first list position matched,
        /// or -1. The list is filled in slot order, so a position in it equals the building index.
        /// </summary>
        public int GetBuildingIndexNearCoord(Point p)
        {
            List<Building> buildings = new List<Building>();
            for (int index = 0; index <= GetMaxBuildingIndex(); index++)
            {
                buildings.Insert(index, GetBuilding(index));
            }
            // deviationX only ever counts up from 0, so the loop stops once it reaches 10.
            for (int deviationX = 0; deviationX < 10 && deviationX > -10; deviationX++)
            {
                for (int deviationY = 0; deviationY < 10 && deviationY > -10; deviationY++)
                {
                    int maxIndex;
                    // Each FindIndex scans the whole list again, so up to 400 scans can run before
                    // giving up.
                    maxIndex = buildings.FindIndex(b => b.center.x == p.x + deviationX && b.center.y + deviationY == p.y);
                    if (maxIndex > 0)
                    {
                        return maxIndex;
                    }
                    maxIndex = buildings.FindIndex(b => b.center.x == p.x + deviationX && b.center.y - deviationY == p.y);
                    if (maxIndex > 0)
                    {
                        return maxIndex;
                    }
                    maxIndex = buildings.FindIndex(b => b.center.x == p.x - deviationX && b.center.y + deviationY == p.y);
                    if (maxIndex > 0)
                    {
                        return maxIndex;
                    }
                    maxIndex = buildings.FindIndex(b => b.center.x == p.x - deviationX && b.center.y - deviationY == p.y);
                    if (maxIndex > 0)
                    {
                        return maxIndex;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Same offset search as GetBuildingIndexNearCoord, but returns every building at the first
        /// offset that matches rather than an index.
        /// </summary>
        public IEnumerable<Building> GetBuildingNearCoord(Point p)
        {
            List<Building> buildings = new List<Building>();
            for (int index = 0; index <= GetMaxBuildingIndex(); index++)
            {
                buildings.Insert(index, GetBuilding(index));
            }
            for (int deviationX = 0; deviationX < 10 && deviationX > -10; deviationX++)
            {
                for (int deviationY = 0; deviationY < 10 && deviationY > -10; deviationY++)
                {
                    Building[] buildingsFound;
                    // All buildings matching the same offset are returned together, so the result
                    // can hold more than one building.
                    buildingsFound = buildings.Where(b => b.center.x == p.x + deviationX && b.center.y + deviationY == p.y).ToArray();
                    if (buildingsFound.Any())
                    {
                        return buildingsFound;
                    }
                    buildingsFound = buildings.Where(b => b.center.x == p.x + deviationX && b.center.y - deviationY == p.y).ToArray();
                    if (buildingsFound.Any())
                    {
                        return buildingsFound;
                    }
                    buildingsFound = buildings.Where(b => b.center.x == p.x - deviationX && b.center.y + deviationY == p.y).ToArray();
                    if (buildingsFound.Any())
                    {
                        return buildingsFound;
                    }
                    buildingsFound = buildings.Where(b => b.center.x == p.x - deviationX && b.center.y - deviationY == p.y).ToArray();
                    if (buildingsFound.Any()) {
                        return buildingsFound;
                    }
                }
            }
            // Null, not an empty sequence, when nothing lies within the offsets tried; callers
            // must check for null.
            return null;
        }

        /// <summary>
        /// Chooses the BestBuildingSpot search that fits the building's type and returns its scored
        /// spots for the given tiles. Types without a dedicated search are logged and fall back to
        /// the generic FindBuildingSpot. The faction supplies the player index, current eco sector,
        /// race and, for some types, stored coordinates such as fish, river or rice tiles.
        /// </summary>
        public IEnumerable<ScoredBuildingSpot> GetScoredBuildingSpots(CustomBuilding building, Faction faction, HashSet<Coord> maptileCoords, bool skipLandOwnerCheck ) {
	    switch (building.Type)
	    {
		case BuildingType.Apiary:
            return BestBuildingSpot.FindBestConstructionPositionApiary(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, skipLandOwnerCheck);
		case BuildingType.Bakery:
            return BestBuildingSpot.FindBestConstructionPositionBakery(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.Barracks:
            return BestBuildingSpot.FindBestConstructionPositionBarracks(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.Butcher:
            return BestBuildingSpot.FindBestConstructionPositionButcher(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.Farm:
            return BestBuildingSpot.FindBestConstructionPositionFarm(faction.playerIndex, faction.race, faction.currentEcoSectorIndex(), maptileCoords, skipLandOwnerCheck);
		case BuildingType.Fishery:
            return BestBuildingSpot.FindBestConstructionPositionFishery(faction.playerIndex, faction.race, faction.currentEcoSectorIndex(), maptileCoords, faction.ownedFishCoords, skipLandOwnerCheck);
		case BuildingType.GoldSmelter:
            return BestBuildingSpot.FindBestConstructionPositionGoldSmelter(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.IronSmelter:
            return BestBuildingSpot.FindBestConstructionPositionIronSmelter(faction.playerIndex, faction.startPosition, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.PigFarm:
            return BestBuildingSpot.FindBestConstructionPositionPigFarm(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.StoneCutter:
            return BestBuildingSpot.FindBestConstructionPositionStoneCutter(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, skipLandOwnerCheck);
		case BuildingType.SawMill:
            return BestBuildingSpot.FindBestConstructionPositionSawmill(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.SmallTempleRomans:
            return BestBuildingSpot.FindBestConstructionPositionSmallTempleRomans(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.ToolSmith:
            return BestBuildingSpot.FindBestConstructionPositionToolSmith(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.Forester:
            return BestBuildingSpot.FindBestConstructionPositionForester(faction.playerIndex, faction.race, faction.currentEcoSectorIndex(), maptileCoords, skipLandOwnerCheck);
		case BuildingType.Waterwork:
            return BestBuildingSpot.FindBestConstructionPositionWaterwork(faction.playerIndex, faction.race, faction.currentEcoSectorIndex(), maptileCoords, faction.ownedRiverCoords, building.Variant, skipLandOwnerCheck);
		case BuildingType.WeaponSmith:
            return BestBuildingSpot.FindBestConstructionPositionWeaponSmith(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.WoodCutter:
            // Variant1 uses the regular woodcutter search with 30 as its numeric argument; any
            // other variant uses the wandering woodcutter search.
            return building.Variant == BuildingVariant.Variant1 ? BestBuildingSpot.FindBestConstructionPositionWoodCutter(faction.playerIndex, 30, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck) : BestBuildingSpot.FindBestConstructionPositionWanderingWoodCutter(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, skipLandOwnerCheck);
		case BuildingType.RiceFarm:
            return BestBuildingSpot.FindBestConstructionPositionRiceFarm(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, faction.ownedRiceCoords, skipLandOwnerCheck);
		case BuildingType.Winery:
            return BestBuildingSpot.FindBestConstructionPositionWinery(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, skipLandOwnerCheck);
		case BuildingType.WindMill:
            return BestBuildingSpot.FindBestConstructionPositionWindMill(faction.playerIndex, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		case BuildingType.CoalMine:
		case BuildingType.GoldMine:
		case BuildingType.IronMine:
		case BuildingType.SulfurMineAsia:
		case BuildingType.GemMine:
		case BuildingType.SulfurMineAmazon:
            // All mine types share one search, which receives the concrete mine type and variant
            // so it can tell them apart.
            return BestBuildingSpot.FindBestConstructionPositionMine(faction.playerIndex, faction.currentEcoSectorIndex(), 500, building.Type, maptileCoords, building.Variant, skipLandOwnerCheck);
		case BuildingType.Pyramid:
		case BuildingType.BigTemple2:
		case BuildingType.BigTemple3:
		case BuildingType.SmallTempleAsia:
		case BuildingType.SmallTempleAmazon:
		case BuildingType.BigTempleAmazon:
            // Temples without their own case share the generic search, the same call the default
            // branch makes.
            return BestBuildingSpot.FindBuildingSpot(faction.playerIndex, building.Type, faction.currentEcoSectorIndex(), maptileCoords, building.Variant, skipLandOwnerCheck);
		case BuildingType.SmallHouse:
		case BuildingType.MiddleHouse:
		case BuildingType.LargeHouse:
            return BestBuildingSpot.FindBestConstructionPositionHouse(faction.playerIndex, faction.currentEcoSectorIndex(), maptileCoords, building.Type, faction.race, building.Variant, skipLandOwnerCheck);
		case BuildingType.Market:
            return BestBuildingSpot.FindBestConstructionPositionMarket(faction.playerIndex, faction.startPosition, 500, faction.currentEcoSectorIndex(), maptileCoords, faction.race, skipLandOwnerCheck);
		default:
		{
			// The log marks the type as not yet handled by a dedicated search, but a result is
			// still returned through the generic search.
			GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "PlaceNextBuilding: Playerindex: " + faction.playerIndex + " Building: " + building + "  to be implemented ");
                    return BestBuildingSpot.FindBuildingSpot(faction.playerIndex, building.Type, faction.currentEcoSectorIndex(), maptileCoords, building.Variant, skipLandOwnerCheck);
                }
            }
        }
        /// <summary>
        /// Creates the building on the scored spot; for types that need a working area, a
        /// WorkingArea entry is also queued after the game accepts the building.
        /// </summary>
        public bool PlaceBuilding(sbyte playerIndex, ScoredBuildingSpot scoredBuildingSpot, Queue<WorkingArea> setWorkingArea)
        {
            // Only the seven types in HasBuildingWorkingArea take the queuing path; everything
            // else is a plain CreateBuilding call.
            if (HasBuildingWorkingArea(scoredBuildingSpot.GetBuildingType()))
            {
                return PlaceBuildingWithWorkingArea(playerIndex, scoredBuildingSpot, setWorkingArea);
            }
            else
            {
                if (gameApi.CreateBuilding(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y, playerIndex, scoredBuildingSpot.GetBuildingType()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Apiary, Farm, Forester, RiceFarm, Winery, Waterwork and Fishery are the types that need
        /// a working area after placement.
        /// </summary>
        private bool HasBuildingWorkingArea(BuildingType buildingType)
        {
            if (buildingType == BuildingType.Apiary || buildingType == BuildingType.Farm || buildingType == BuildingType.Forester || buildingType == BuildingType.RiceFarm || buildingType == BuildingType.Winery || buildingType == BuildingType.Waterwork || buildingType == BuildingType.Fishery)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The WorkingArea is enqueued only after a successful CreateBuilding, so a refused
        /// placement leaves the queue unchanged.
        /// </summary>
        private bool PlaceBuildingWithWorkingArea(sbyte playerIndex, ScoredBuildingSpot scoredBuildingSpot, Queue<WorkingArea> setWorkingArea)
        {
            if (gameApi.CreateBuilding(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y, playerIndex, scoredBuildingSpot.GetBuildingType()))
                {
                    // The entry records the building type and the spot coordinate that was used to
                    // create it.
                    setWorkingArea.Enqueue(new WorkingArea(scoredBuildingSpot.GetBuildingType(), new Coord(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y)));
                    return true;
                }
                else
                {
                    return false;
                }
        }
        /// <summary>
        /// Crushes this player's completed small towers that have a worker and no enemy-owned field
        /// within minDistanceToEnemy, until the running count would drop below 2. Nothing happens
        /// when the player has two or fewer completed small towers.
        /// </summary>
        public void CrushTowersNotNeeded(sbyte playerIndex, int minDistanceToEnemy )
        {
            // Only completed small towers are considered; big towers and fortresses are never
            // crushed here.
            List<Building> allSmallTowers = GetBuildingsBy(playerIndex, BuildingType.SmallTower, new ConstructionState[1] { ConstructionState.Completed }).ToList();
            int numTowerLeft = allSmallTowers.Count();
            // numTowerLeft starts as the total and is decremented for every tower that is skipped
            // as unmanned or crushed.
            if (numTowerLeft > 2)
            {
                foreach (Building smallTower in allSmallTowers)
                {
                    Building building = smallTower;
                    // A tower with workerSettlerIndex 0 is never crushed, but it still lowers the
                    // running count.
                    if (building.workerSettlerIndex == 0)
                    {
                        numTowerLeft--;
                    }
                    else
                    {
                        bool enemyClose = false;
                        Coord coordOfTower = new Coord(building.center.x, building.center.y);
                        // Every field within minDistanceToEnemy of the tower center is checked,
                        // together with all owners listed on each field.
                        IEnumerable<MapField> fieldsAroundMilitary = GameData.Instance.mapView.GetFieldsAround(coordOfTower, minDistanceToEnemy);
                        // Enemies are every player index outside this player's team; the list is
                        // rebuilt for each manned tower.
                        List<int> listofEnemy = GameData.Instance.playerFunctions.GetListOfPlayindexNotInTeam(GameData.Instance.playerFunctions.GetTeamBy(playerIndex)).ToList();
                        foreach (MapField field in fieldsAroundMilitary)
                        {
                            foreach (sbyte owner in field.owners)
                            {
                                if (listofEnemy.Contains(owner))
                                {
                                    enemyClose = true;
                                    break;
                                }
                            }
                            if (enemyClose)
                            {
                                break;
                            }
                        }
                        // Example: three manned towers with no enemies nearby give counts 3, 2, 1;
                        // the first two are crushed (3 ≥ 2, 2 ≥ 2) and the third is kept.
                        if (!enemyClose && numTowerLeft >= 2)
                        {
                            // The index is looked up again by exact center; if no match is found,
                            // nothing is crushed.
                            int index = GetBuildingsIndexBy(playerIndex, BuildingType.SmallTower, coordOfTower);
                            if (index >= 0 && index <= GetMaxBuildingIndex())
                            {
                                GameData.Instance.gameApi.CrushBuilding(index);
                            }
                            // The count is lowered even if the slot lookup failed, so a missing
                            // tower still uses up one place.
                            numTowerLeft--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Crushes the building of this type centered at center and, if the game accepts, frees its
        /// footprint from faction.blockedCoords. It returns false when no building matches or the
        /// game refuses.
        /// </summary>
        public bool CrushBuilding(Faction faction, BuildingType buildingType, Coord center)
        {
		// The lookup needs an exact center match with owner and type, so a center that is off by
		// one tile finds nothing.
		int buildingIndex = GameData.Instance.buildingFunctions.GetBuildingsIndexBy(faction.playerIndex, buildingType, center);
		// The crush runs only after the index passes the range check, and blockedCoords is changed
		// only when the crush returned true.
		if (buildingIndex < 0 || buildingIndex > GetMaxBuildingIndex() || !GameData.Instance.gameApi.CrushBuilding(buildingIndex))
			return false;
            // The footprint comes from BuildingSize.GetCoords for the same type and race, matching
            // how buildings' tiles are computed in PlaceBuildingClosestToPreference.
            foreach (Coord coordOfCrushedBuilding in BuildingSize.GetCoords(center, buildingType, faction.race))
            {
                faction.blockedCoords.Remove(coordOfCrushedBuilding);
            }
            return true;
        }

        /// <summary>
        /// Filters every slot by owner, continent at the door tile, type, state and polygon.
        /// anyPlayer matches any owned building and skips owner -1. Listing Any in
        /// the states lets every state pass.
        /// NotStarted matches only Placed and DiggingInProgress. A null area matches
        /// everywhere, and areaNegated inverts the area test. An exception stops the scan and
        /// returns the indices collected so far.
        /// </summary>
        public List<int> GetBuildingIndexessInArea(Polygon areaToSearchIn, PlayerNumber player, BuildingType[] buildingTypes, ConstructionState[] constructionStates, bool areaNegated, int? continent = null)
        {
            // Indices found before an exception stay in this list and are returned from the catch
            // path.
            List<int> listofBuildings = new List<int>();
            try
            {
                for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
                {
                    Building building = GetBuilding(buildingIndex);
                    // The door tile gives the continent even when no continent filter is set, so
                    // every slot costs one tile lookup.
                    int buildingContinent = GameData.Instance.mapView.GetTile(building.door.x, building.door.y).continentIndex;

                    bool continentmatch = !continent.HasValue || continent.Value == buildingContinent;

                    if (((player.anyPlayer && building.owningPlayerIndex != -1) || (building.owningPlayerIndex == player.playerIndex)) && continentmatch)
                    {
                        if (buildingTypes.Contains(BuildingType.Any) || buildingTypes.Contains(building.type))
                        {
                            if (constructionStates.Contains(ConstructionState.Any) || constructionStates.Contains(building.constructionState) || (constructionStates.Contains(ConstructionState.NotStarted) && (building.constructionState == ConstructionState.Placed || building.constructionState == ConstructionState.DiggingInProgress)) || (constructionStates.Contains(ConstructionState.Any) && building.constructionState != ConstructionState.Completed))
                            {
                                // The polygon test uses the building's center, not its door,
                                // whereas the continent test above uses the door.
                                bool isPointInPolygon = areaToSearchIn == null || Utilities.IsPointInPolygon(building.center, areaToSearchIn.points);
                                if (areaNegated)
                                {
                                    isPointInPolygon = !isPointInPolygon;
                                }
                                if (isPointInPolygon)
                                {
                                    listofBuildings.Add(buildingIndex);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, "ScriptService", " error in getBuildings" + ex.Message);
            }
            return listofBuildings;
        }
        /// <summary>
        /// Applies the same owner, continent, type, state and area filters as
        /// GetBuildingIndexessInArea, but collects the Building values instead of their indices. An
        /// exception is logged under ScriptService.className and the buildings gathered so far are
        /// returned.
        /// </summary>
        public List<Building> GetBuildingsInArea(Polygon areaToSearchIn, PlayerNumber player, BuildingType[] buildingTypes, ConstructionState[] constructionStates, bool areaNegated, int? continent = null)
        {
            List<Building> listofBuildings = new List<Building>();
            try
            {
                for (int buildingIndex = 0; buildingIndex <= GetMaxBuildingIndex(); buildingIndex++)
                {
                    Building building = GetBuilding(buildingIndex);
                    int buildingContinent = GameData.Instance.mapView.GetTile(building.door.x, building.door.y).continentIndex;

                    bool continentmatch = !continent.HasValue || continent.Value == buildingContinent;

                    if (((player.anyPlayer && building.owningPlayerIndex != -1) || (building.owningPlayerIndex == player.playerIndex)) && continentmatch)
                    {
                        if (buildingTypes.Contains(BuildingType.Any) || buildingTypes.Contains(building.type))
                        {
                            if (constructionStates.Contains(ConstructionState.Any) || constructionStates.Contains(building.constructionState) || (constructionStates.Contains(ConstructionState.NotStarted) && (building.constructionState == ConstructionState.Placed || building.constructionState == ConstructionState.DiggingInProgress)) || (constructionStates.Contains(ConstructionState.Any) && building.constructionState != ConstructionState.Completed))
                            {
                                bool isPointInPolygon = areaToSearchIn == null || Utilities.IsPointInPolygon(building.center, areaToSearchIn.points);
                                if (areaNegated)
                                {
                                    isPointInPolygon = !isPointInPolygon;
                                }
                                if (isPointInPolygon)
                                {
                                    listofBuildings.Add(building);
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " error in getBuildings" + ex.Message);
            }
            return listofBuildings;
        }
        /// <summary>
        /// Counts settlers standing on the building's door coordinate, then adds one for each
        /// occupied tile to the right of the center: two tiles for a small tower, three for a big
        /// tower or fortress. Any other building type returns -1 regardless of the settlers
        /// counted. Example: a big tower with one settler at the door and tiles x+1 and x+3
        /// occupied gives 3.
        /// </summary>
        public static int GetAmountOfUnitsInTower(Building building, List<Settler> settlersInTowers)
        {
            int unitsInTower = 0;
            // Matching is by exact door coordinate against the passed list, so only settlers in
            // that list count at the door.
            List<Settler> temptowers = settlersInTowers.Where(settler => settler.currentCoord.x == building.door.x && settler.currentCoord.y == building.door.y).ToList();
            if (temptowers.Count > 0) {
                unitsInTower += temptowers.Count;
            }

            // Each tile check reads settlerIndex at center.x plus an offset on the same row; a
            // non-zero index counts as one unit.
            if (building.type == BuildingType.SmallTower)
            {
                    if (GameData.Instance.mapView.GetTile((ushort)(building.center.x + 1), building.center.y).settlerIndex != 0) {
                        unitsInTower ++;
                    }
                    if (GameData.Instance.mapView.GetTile((ushort)(building.center.x + 2), building.center.y).settlerIndex != 0) {
                        unitsInTower ++;
                    }
                    return unitsInTower;
            }
            else if (building.type == BuildingType.BigTower)
            {
                    // Big towers check one tile more than small towers, at center.x + 3.
                    if (GameData.Instance.mapView.GetTile((ushort)(building.center.x + 1), building.center.y).settlerIndex != 0) {
                        unitsInTower ++;
                    }
                    if (GameData.Instance.mapView.GetTile((ushort)(building.center.x + 2), building.center.y).settlerIndex != 0) {
                        unitsInTower ++;
                    }
                    if (GameData.Instance.mapView.GetTile((ushort)(building.center.x + 3), building.center.y).settlerIndex != 0) {
                        unitsInTower ++;
                    }
                    return unitsInTower;
            }
            else if (building.type == BuildingType.Fortress)
            {
                // The fortress checks the same three tiles as the big tower.
                if (GameData.Instance.mapView.GetTile((ushort)(building.center.x+1), building.center.y).settlerIndex != 0) {
                    unitsInTower ++;
                }
                if (GameData.Instance.mapView.GetTile((ushort)(building.center.x +2), building.center.y).settlerIndex != 0) {
                    unitsInTower ++;
                }
                if (GameData.Instance.mapView.GetTile((ushort)(building.center.x +3), building.center.y).settlerIndex != 0) {
                    unitsInTower ++;
                }
                return unitsInTower;
            }
            // -1 tells callers the building is not a tower type; a real count is never negative.
            return -1;
        }
    }
}
