/*
 * Moves the work area of some of a player's buildings to a new spot chosen by a named preference.
 * parse reads the player, area, building types, construction states, amount and preference into
 * fields, and execute uses them later. execute finds the matching buildings and takes up to the
 * requested amount of them in the order they are returned. For each one,
 * getClosestPointByPreference gathers free tiles within 15 tiles of the building and scores
 * candidate spots with the rule the preference names. It then sends the best-scored spot to the
 * game as the building's new work center.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class ChangeWorkcenterInAreaAction     : ScriptActionBase
    {
        /// <summary>
        /// Filled from a '|' separated list in parse; a building must match one of these types to
        /// be moved.
        /// </summary>
        BuildingType[] buildings;
        ConstructionState[] constructionStates;
        /// <summary>
        /// Kept as text until execute, so a variable name resolves to the value it holds when the
        /// action runs, not when it was parsed.
        /// </summary>
        string variableOrAmount;
        Polygon area;
        PlayerNumber pl;
        string preference;
        /// <summary>
        /// Set when the area name starts with "!" and passed on with the area to the building
        /// search.
        /// </summary>
        bool areaNegated;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_WORKCENTER_IN_AREA];
        }

        /// <summary>
        /// Expects parameters in the order player, area, building types, construction states,
        /// amount or variable, and preference. Any exception outside the inner area lookup makes
        /// the action fail to parse.
        /// </summary>
        public override bool parse(string parameterString)
        {
            try
            {
                var par = ScriptFunctions.getParameters(parameterString);
                    // get player playerNumber
                pl = new PlayerNumber(par[0]);

                // get area
                try
                {
                    // A leading "!" is stripped before the lookup, so "!base" looks up "base" and
                    // marks the area as negated.
                    areaNegated = par[1].StartsWith("!");
                    if (areaNegated)
                    {
                        area = ScriptService.areaMap[par[1].Substring(1)];
                    }
                    else
                    {
                        area = ScriptService.areaMap[par[1]];
                    }
                    
                }
                catch (System.Exception e)
                {
                    // A missing area name is logged and swallowed, so parsing goes on and area
                    // keeps whatever value it had before.
                    GameData.Instance.logger.Log(-1, ScriptService.className, par[1] + " area does not exist. asume whole map");
                }

                // "WoodCutter|StoneCutter" gives two entries. A name that is not a member of the
                // enum makes Enum.Parse throw, which reaches the outer catch and fails the whole
                // parse.
                var buildingList = par[2].Split('|');
                buildings = new BuildingType[buildingList.Length];
                for (int i = 0; i < buildingList.Length; i++)
                {
                    buildings[i] = (BuildingType)Enum.Parse(typeof(BuildingType), buildingList[i]);
                }
                var stateList = par[3].Split('|');
                constructionStates = new ConstructionState[stateList.Length];
                for (int i = 0; i < stateList.Length; i++)
                {
                    constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), stateList[i]);
                }

                // number of buildings you want to change
                variableOrAmount = par[4];

                //the preffered work area
                preference = par[5];
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always returns true, even when the amount cannot be resolved or no building matches.
        /// </summary>
        public override bool execute()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "get amount for: " + variableOrAmount);
            int amount = 0;
            try
            {
                // A literal number such as "3" is used directly. Any other text falls through to a
                // lookup in the numeric variable map.
                amount = int.Parse(variableOrAmount);
            }
            catch (Exception e)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[variableOrAmount];
                }
                catch (Exception ee)
                {
                    // When neither lookup works the amount stays 0, so the loop below moves no
                    // building.
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + variableOrAmount +" no integer and nothing stored in variables");
                }
            }

            var indexOfbuildings= GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates, areaNegated);
            // Stops at whichever is smaller, the found count or the amount. With 5 matches and an
            // amount of 3, only the first three indexes are changed.
            for (int i = 0; i < indexOfbuildings.Count && i<amount; i++)
            {
                // Negative entries in the index list are skipped, and no spot is computed for
                // them.
                if (indexOfbuildings[i] >= 0)
                {
                    // get coords for best preffered spot
                    var building = GameData.Instance.buildingFunctions.GetBuilding(indexOfbuildings[i]);
                    var  spot = getClosestPointByPreference( building);

                    GameData.Instance.logger.Log(-1, ScriptService.className, "change Workcenter to "+preference +" building "+indexOfbuildings[i].ToString()+" "+building.type.ToString() + " at " + building.center.x.ToString() + "/" + building.center.y.ToString() + " to: "+spot.x.ToString()+"/"+spot.y.ToString());
                    if (indexOfbuildings[i] >= 0)
                    {
                        GameData.Instance.gameApi.ChangeWorkCenter(indexOfbuildings[i], spot.x, spot.y);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the candidate tile set and scores it with the branch that matches preference. The
        /// spot with the best score is returned.
        /// </summary>
        private BuildingSpot getClosestPointByPreference(Building building)
        {
            List<Coord> coordsAMap = new List<Coord>();

            // check for 15 tiles around building
            coordsAMap = MapFunctions.GetCoordsAroundBuilding(new Building[] { building }, 15);


            // The faction is needed to get the footprint of this building type, whose tiles are
            // then removed from the candidates.
            Race race = GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)pl.playerIndex);

            //remove tiles form building
            coordsAMap = coordsAMap.Except(BuildingSize.GetCoords(new Coord(building.center.x, building.center.y), building.type, race)).ToList();

            GameData.Instance.logger.Log(-1, ScriptService.className, "leftover Tiles to use after buildings: " + coordsAMap.Count().ToString());
            // remove tile form objects
            coordsAMap = coordsAMap.Where(cord => GameData.Instance.mapView.GetTile(cord.x,cord.y).objectId==0).ToList();
            GameData.Instance.logger.Log(-1, ScriptService.className, "leftover Tiles to use after objects: " + coordsAMap.Count().ToString());


            GameData.Instance.logger.Log(-1, ScriptService.className, "got owned tiles " + coordsAMap.Count().ToString());
            // Every scoring branch below receives the player's eco sector index together with the
            // remaining candidate tiles.
            int ecoSector = GameData.Instance.playerFunctions.GetEcoSectorIndex((sbyte)pl.playerIndex);

            ScoredBuildingSpot[] spots = null;
            
            // The two "Fields" preferences score spots as a WoodCutter would and then add a bonus.
            // Each spot gains one point for each wood or stone tile found within 10 tiles of it.
            if (preference == "FieldsWithTree")
            {
                spots = BestBuildingSpot.GetAllBuildingsSpotsBy((sbyte)pl.playerIndex, BuildingType.WoodCutter, coordsAMap.ToHashSet(), ecoSector, BuildingVariant.Variant1).ToArray();
                // adapt score by number of wood tiles
                for (int i = 0; i < spots.Length; i++)
                {
                    // For example, a spot scored 40 with 7 wood tiles around it ends at 47. A
                    // count of 0 leaves the score unchanged.
                    var numberOfWoodTiles = MapFunctions.GetNumberOfWoodAround(new Coord() { x = spots[i].GetBuildingSpot().x,y = spots[i].GetBuildingSpot().y},10,(sbyte)pl.playerIndex);
                    if (numberOfWoodTiles>0)
                        spots[i].SetBuildingScore(spots[i].GetBuildingScore()+numberOfWoodTiles);
                }
            }
            else if (preference == "FieldsWithStone")
            {
                spots = BestBuildingSpot.GetAllBuildingsSpotsBy((sbyte)pl.playerIndex, BuildingType.WoodCutter, coordsAMap.ToHashSet(), ecoSector, BuildingVariant.Variant1).ToArray();
                // adapt score by number of stones
                for (int i = 0; i < spots.Length; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "checking spot: "+i);
                    var numberOfStoneTiles = MapFunctions.GetNumberOfStonesAround(new Coord() { x = spots[i].GetBuildingSpot().x, y = spots[i].GetBuildingSpot().y }, 10, (sbyte)pl.playerIndex);
                    if (numberOfStoneTiles > 0)
                        spots[i].SetBuildingScore(spots[i].GetBuildingScore() + numberOfStoneTiles);
                }
            }
            else if (preference== "FieldsWithRiver") 
            {
                    // These branches share one scorer and differ only in the tile test passed as a
                    // lambda. Here it is river tiles, and below it is planting, fishing, grain,
                    // rice, wine, trees and planks.
                    spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.IsRiver((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "SupportsPlanting") 
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsPlanting((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference=="SupportsFishing")
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsFishing((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference=="SupportsGrain")
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsGrain((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference=="SupportsRice")
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsRice((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "SupportsWine")
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsWine((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "SupportsTrees")
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsTrees((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "SupportsPlank")
            {
                spots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, coordsAMap.ToHashSet(), building.type, race, (x, y) => GameData.Instance.mapView.SupportsPlank((ushort)x, (ushort)y,-1), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "ResourceTypeCOAL")
            {
               // Mine preferences use a separate scorer that takes the resource type to look for
               // instead of a tile test.
               spots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.COAL,coordsAMap.ToHashSet(),BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "ResourceTypeGEMS")
            {
                spots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.GEMS, coordsAMap.ToHashSet(), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "ResourceTypeGOLD")
            {
                spots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.GOLD, coordsAMap.ToHashSet(), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "ResourceTypeIRON")
            {
                spots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.IRON, coordsAMap.ToHashSet(), BuildingVariant.Variant1).ToArray();
            }
            else if (preference == "ResourceTypeSULFUR")
            {
                spots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.SULFUR, coordsAMap.ToHashSet(), BuildingVariant.Variant1).ToArray();
            }

            // A preference string matching no branch leaves spots null. The null-conditional then
            // passes null on to GetBestSpotByScore.
            return BestBuildingSpot.GetBestSpotByScore(spots?.ToList()).GetBuildingSpot();
        }
    }
}
