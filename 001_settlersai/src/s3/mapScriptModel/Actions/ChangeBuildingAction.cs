/*
 * Parses a script command and, when run, rewrites matching buildings directly in the game's
 * building array through the unsafe gameDataApi pointer. parse must succeed before execute,
 * because execute only reads the fields that parse fills: the player, area, building type and
 * construction state filters, and the replacement type and state. execute asks buildingFunctions
 * for the indexes of buildings that match the filters. For each index it overwrites the type
 * and/or the construction state. When the new state has the underlying value zero, it also resets
 * the settler and weapon counters to fixed values.
 */
using settlers_ai.common;
using System;
using System.Linq;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeBuildingAction : ScriptActionBase
    {
        /// <summary>
        /// Stays null on a first parse when the area name is not found in ScriptService.areaMap,
        /// and is passed on to the building query as it is.
        /// </summary>
        Polygon area;

        PlayerNumber player;
        BuildingType[] buildingTypes;
        int amount;
        ConstructionState[] constructionStates;
        /// <summary>
        /// Set from a leading '!' on the area name and passed to GetBuildingIndexessInArea together
        /// with the area.
        /// </summary>
        bool areaNegated = false;
        ConstructionState newConstructionState;
        BuildingType newBuildingType;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING];
        }

        /// <summary>
        /// Expected fields in order: player, amount, area name with an optional leading '!',
        /// '|'-separated construction states, '|'-separated building types, new construction state,
        /// new building type. Splits on ';' directly rather than through
        /// ScriptFunctions.getParameters. Any failure in the outer block is logged with its stack
        /// trace and makes parse return false.
        /// </summary>
        public override bool parse(string parameterString)
        {

            try
            {
                var sParts = parameterString.Split(';');
                this.player = new PlayerNumber(sParts[0]);
                this.amount = Int32.Parse(sParts[1]);
                // The area lookup has its own catch, so an unknown area name is logged and parsing
                // continues instead of failing.
                try
                {
                    areaNegated = sParts[2].StartsWith("!");
                    if (areaNegated)
                    {
                        this.area = ScriptService.areaMap[sParts[2].Substring(1)];
                    }
                    else
                    {
                        this.area = ScriptService.areaMap[sParts[2]];
                    }
                }
                catch (Exception _)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, sParts[2] + " area does not exist. asume whole map");

                }


                var cst = sParts[3].Split('|');
                this.constructionStates = new ConstructionState[cst.Length];
                for (int i = 0; i < cst.Length; i++)
                {
                    this.constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), cst[i]);
                }
                // When the parsed states include the raw value 252, the list is handed to
                // EvaluationFunctions.addAllBuildingConstructionStates and replaced by what it
                // returns.
                if (this.constructionStates.Contains((ConstructionState)252))
                {
                    this.constructionStates = EvaluationFunctions.addAllBuildingConstructionStates(this.constructionStates.ToList()).ToArray();
                }


                var bt = sParts[4].Split('|');
                this.buildingTypes = new BuildingType[bt.Length];
                for (int i = 0; i < bt.Length; i++)
                {
                    this.buildingTypes[i] = (BuildingType)Enum.Parse(typeof(BuildingType), bt[i]);
                }


                this.newConstructionState = (ConstructionState)Enum.Parse(typeof(ConstructionState), sParts[5]);
                // A new state of NotStarted or NotFinished throws, and the outer catch turns that
                // into a false return.
                if (this.newConstructionState == ConstructionState.NotStarted || this.newConstructionState == ConstructionState.NotFinished)
                {
                    throw new Exception("Invalid new Construction State. aborting.");
                }

                this.newBuildingType = (BuildingType)Enum.Parse(typeof(BuildingType), sParts[6]);

            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + this.isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override bool execute()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "UNSAFE FUNCTION ");
            GameData.Instance.logger.Log(-1, ScriptService.className, " change Building in Area: " + area?.name +
                                                                                      " for player: " + player.playerIndex + 
                                                                                      " building types: " + String.Join(",", buildingTypes) +
                                                                                      " amount:" + amount +
                                                                                      " states: " + String.Join(",", constructionStates));


            // Only the area, player, building types, construction states and negation flag feed
            // this query.
            var bIndexes = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, player, buildingTypes, constructionStates,areaNegated);

            GameData.Instance.logger.Log(-1, ScriptService.className, " selected buildings count from Area:" + bIndexes.Count);

            // No matching buildings is not treated as an error, so the action still reports
            // success.
            if (bIndexes.Count == 0)
            {
                return true;
            }

            foreach (var bIndex in bIndexes)
            {
                // BuildingType.Any and ConstructionState.Any mean that the existing value is kept,
                // so either change can be applied on its own.
                if (newBuildingType != BuildingType.Any)
                {
                    ScriptService.gameDataApi->buildings[bIndex].type = newBuildingType;
                }

                if (newConstructionState != ConstructionState.Any)
                {
                    ScriptService.gameDataApi->buildings[bIndex].constructionState = newConstructionState;
                }

                // This check runs after the type write above, so the settler count comes from the
                // new type when one was set. For example, turning a building into a MiddleHouse
                // with a new state of value 0 gives remainingSettlers 30.
                if (newConstructionState == 0)
                {
                    // Fixed settler counts: SmallHouse 10, MiddleHouse 30, LargeHouse 100, Pyramid
                    // and the three big temple types 1, every other type 0.
                    if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.SmallHouse) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 10; }
                    else if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.MiddleHouse) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 30; }
                    else if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.LargeHouse) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 100; }
                    else if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.Pyramid) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 1; }
                    else if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.BigTemple2) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 1; }
                    else if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.BigTempleAmazon) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 1; }
                    else if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.BigTemple3) { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 1; }
                    else { ScriptService.gameDataApi->buildings[bIndex].remainingSettlers = 0; }

                    // Fortress, BigTower and SmallTower get one requested sword and zero for every
                    // other requested or assigned weapon.
                    if (ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.Fortress ||
                        ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.BigTower ||
                        ScriptService.gameDataApi->buildings[bIndex].type == BuildingType.SmallTower)
                    {
                        ScriptService.gameDataApi->buildings[bIndex].numRequestedBows = 0;
                        ScriptService.gameDataApi->buildings[bIndex].numRequestedSpears = 0;
                        ScriptService.gameDataApi->buildings[bIndex].numRequestedSwords = 1;
                        ScriptService.gameDataApi->buildings[bIndex].numAssignedBows = 0;
                        ScriptService.gameDataApi->buildings[bIndex].numAssignedSwords = 0;
                        ScriptService.gameDataApi->buildings[bIndex].numAssignedSpears = 0;
                    }

                    // Reads the building back through buildingFunctions.GetBuilding to log the
                    // value that is now stored.
                    GameData.Instance.logger.Log(-1, ScriptService.className, "set Things to " + GameData.Instance.buildingFunctions.GetBuilding(bIndex).remainingSettlers);
                }
            }


            return true;
        }
    }
}
