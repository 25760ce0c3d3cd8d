/*
 * Resets the work radius of up to a given number of a player's buildings that match types and
 * construction states, inside or outside a named area. parse reads the player, the area with its
 * negation flag, the building types, the states and the amount text. execute converts the amount
 * from a literal or a stored number variable and fetches matching indexes from
 * buildingFunctions.GetBuildingIndexessInArea. It resets each one through gameApi.ResetWorkRadius,
 * logging its type and centre first.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class ResetWorkRadiusInAreaAction : ScriptActionBase
    {
        private BuildingType[] buildings;
        private ConstructionState[] constructionStates;
        private string variableOrAmount;
        private Polygon area;
        
        private PlayerNumber pl;
        private Boolean areaNegated;


        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.RESET_WORK_RADIUS_IN_AREA];
        }




        public override bool parse(string parameterString)
        {
            try
            {
                // The parameter order differs from the remove-building action: 0 player, 1 area
                // with an optional '!', 2 building types, 3 construction states, 4 amount or
                // variable name. Field 4 is required here.
                string[] param = ScriptFunctions.getParameters(parameterString);

                pl = new PlayerNumber(param[0]);

                // A lookup failure is caught so parsing continues with a null area, which the log
                // describes as the whole map.
                try
                {
                        areaNegated = param[1].StartsWith("!");
                        if (areaNegated)
                        {
                    area = ScriptService.areaMap[param[1].Substring(1)];
                        } else
                        {
                            area = ScriptService.areaMap[param[1]];
                        }
                } catch (Exception e)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, param[1] + " area does not exist. asume whole map");
                }
                String[] buildingstrings = param[2].Split('|');
                buildings = new BuildingType[buildingstrings.Length];
                for (int i = 0; i < buildingstrings.Length; i++)
                {
                    buildings[i] = (BuildingType)Enum.Parse(typeof(BuildingType), buildingstrings[i]);
                }
                String[] stateStrings = param[3].Split('|');
                constructionStates = new ConstructionState[stateStrings.Length];
                for (int i = 0; i < stateStrings.Length; i++)
                {
                    constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), stateStrings[i]);

                }
                
                variableOrAmount = param[4];

            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;



        }



        public override bool execute()
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "get amount for: " + variableOrAmount);
            int amount = 0;
            try
            {
                amount = Int32.Parse(variableOrAmount);
            }
            catch (Exception e)
            {
                // The text is not a literal, so it is read as a stored number; if that also fails,
                // amount stays 0 and the loop below runs zero times.
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[variableOrAmount];
                }
                catch (Exception ee)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + variableOrAmount + " no integer and nothing stored in variables");
                }
            }

            List<int> indexes = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates,
                 areaNegated);
            // The loop stops at whichever limit comes first: with 3 indexes and amount 5 all three
            // are reset, and with amount 2 only the first two.
            for (int i = 0; i < indexes.Count &&  i < amount;i++)
            {
                
                // Negative entries are skipped but still count toward the amount, since i advances
                // on every pass.
                if (indexes[i] >=0)
                {
                    Building b = GameData.Instance.buildingFunctions.GetBuilding(indexes[i]);
                    GameData.Instance.logger.Log(-1, ScriptService.className, "reset WorkArea building "+indexes[i]+ " "+b.type + " at " + b.center.x+"/"+b.center.y);
                    GameData.Instance.gameApi.ResetWorkRadius(indexes[i]);
                }
            }
            return true;
        }




    }
}
