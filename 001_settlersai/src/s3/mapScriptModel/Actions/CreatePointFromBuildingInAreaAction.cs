/*
 * Turns the door of one of a player's buildings into a named map point that later script steps can
 * look up. parse reads the parameters from getParameters into fields and resolves the area name
 * against ScriptService.areaMap, so the area must be defined before this action is parsed. execute
 * finds the player's matching buildings in the area and, unless the other type is Any, keeps the
 * one nearest to a building of that other type. It then shifts that building's door by the offsets
 * and writes the result into ScriptService.pointMap under pointName.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class CreatePointFromBuildingInAreaAction: ScriptActionBase
    {
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CREATE_POINT_FROM_BUILDING_IN_AREA];
        }
        PlayerNumber player;
        BuildingType buildingType;
        /// <summary>
        /// Construction states accepted both for the searched buildings and, in execute, for the
        /// other building type.
        /// </summary>
        ConstructionState[] states;
        BuildingType otherBuildingType;
        /// <summary>
        /// Upper bound on center-to-center distance; a distance equal to it still counts.
        /// </summary>
        int maxDistance;

        Polygon area;
        int xOffset;
        int yOffset;
        string pointName;
        /// <summary>
        /// Set from a leading '!' before the lookup runs, so it can be true even when the lookup
        /// fails and area stays null.
        /// </summary>
        bool areaNegated = false;
        public override bool parse(string parameterString)
        {
            try
            {
                // Expected order: player, building type, states joined by '|', other building
                // type, max distance, area name, x offset, y offset, point name. A missing entry
                // or an unparsable value throws, and parse returns false.
                var parameter = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(parameter[0]);
                buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), parameter[1]);
                var arraystates = parameter[2].Split('|');
                states = new ConstructionState[arraystates.Length];
                for (var c = 0; c < arraystates.Length; c++)
                {
                    // Enum.Parse is case-sensitive here, so each state must match a
                    // ConstructionState name exactly.
                    states[c] = (ConstructionState)Enum.Parse(typeof(ConstructionState), arraystates[c]);
                }

                otherBuildingType = (BuildingType)Enum.Parse(typeof(BuildingType), parameter[3]);
                maxDistance = int.Parse(parameter[4]);
                // Area lookup errors are caught here instead of by the outer handler, so an
                // unknown area does not fail the parse. area keeps its prior value, which is null
                // on a fresh instance.
                try
                {
                    areaNegated = parameter[5].StartsWith("!");
                    if (areaNegated)
                    {
                        area = ScriptService.areaMap[parameter[5].Substring(1)];
                    } else
                    {
                        area = ScriptService.areaMap[parameter[5]];
                    }
                }
                catch (Exception) 
                { 
                    GameData.Instance.logger.Log(-1, ScriptService.className, parameter[5] + " area does not exist. asume whole map"); 
                }
                xOffset = int.Parse(parameter[6]);
                yOffset = int.Parse(parameter[7]);
                pointName = parameter[8];
                
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + ex.StackTrace);
                return false;
            }


            return true;

        }
        public override bool execute()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "Create Point:" + pointName + " at:" + buildingType.ToString() +" near: "+otherBuildingType.ToString()+ " with maxDistance: "+maxDistance .ToString()+ " in Area: " + area?.name);
            // Candidates are the player's buildings of the one type, in the given states, inside
            // the area or outside it when negated.
            var buildingIdxs = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, player, new BuildingType[] { buildingType }, states, areaNegated).ToArray();
            if (buildingIdxs.Any())
            {
                Building[] otherBuildings = null;
                Coord? door = null;

                // With BuildingType.Any no distance check is made, and the first candidate's door
                // is used.
                if (otherBuildingType != BuildingType.Any)
                {
                    otherBuildings = GameData.Instance.buildingFunctions.GetBuildingsBy((sbyte)player.playerIndex, otherBuildingType, states).ToArray();

                    // Keeps the door of the candidate whose center is closest to any other
                    // building, counting only distances up to maxDistance. With maxDistance 10 and
                    // distances 12, 7, 9 in that order, 12 is skipped, 7 is taken and 9 is not
                    // below 7. A tie keeps the earlier pair.
                    var minDistance = int.MaxValue;
                    for (var i = 0; i < buildingIdxs.Length; i++)
                    {
                        
                        for (var j = 0; j < otherBuildings.Length; j++)
                        {
                            var bui = GameData.Instance.buildingFunctions.GetBuilding(buildingIdxs[i]);
                            var distance = Utilities.GetDistance(bui.center, otherBuildings[j].center);
                            if ( distance <= maxDistance && distance < minDistance)
                            {
                                minDistance = distance;
                                door = bui.door;
                            }
                        }
                        var building = GameData.Instance.buildingFunctions.GetBuilding(buildingIdxs[0]);
                        // Only true when the player has no building of the other type; the first
                        // candidate's door is then used regardless of distance.
                        if ((otherBuildings == null || otherBuildings.Length == 0  ) )
                        {
                            door = building.door;
                        }
                    }
                } else
                {
                    door = GameData.Instance.buildingFunctions.GetBuilding(buildingIdxs[0]).door;
                }
                
                // Reached when other buildings exist but none lies within maxDistance. The step
                // still returns true, though no point is written.
                if (!door.HasValue)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Building does no exist. cannot create point");
                    return true;
                }
                
                var pol = new Polygon();
                var p = new Point();
                p.name = pointName;
                p.x = door.Value.x + xOffset;
                p.y = door.Value.y + yOffset;
                pol.points = new Point[] { p };
                // Stored as a one-point polygon; an existing point with the same name is replaced.
                ScriptService.pointMap[pointName] = pol;

                    GameData.Instance.logger.Log(-1, ScriptService.className, "created point at: " + p.x + "/" + p.y);
                return true;
            }
            // False only when no candidate building was found.
            return false;
        }
    }
}
