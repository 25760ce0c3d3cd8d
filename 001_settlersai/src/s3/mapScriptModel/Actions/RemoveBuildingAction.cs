/*
 * Destroys up to a given number of a player's buildings that match listed types and construction
 * states, inside or outside a named area. parse keeps the amount as raw text. execute resolves
 * that text either as an integer literal or as a name in ScriptService.variableMapFromGameNumber,
 * so a variable set by an earlier action is read at the moment this one runs. Matching building
 * indexes come from buildingFunctions.GetBuildingIndexessInArea and are crushed in the order
 * returned.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class RemoveBuildingAction : ScriptActionBase
    {
        private PlayerNumber player;
        private BuildingType[] buildings;
        private Polygon areaToSearchIn;
        private ConstructionState[] constructionStates;
        private string amountOrVariable;
        private Boolean areaNegated;



        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.REMOVE_BUILDING];
        }



        public override bool parse(string parameterString)
        {
            try
            {
                // Parameters: 0 player, 1 '|'-joined building types, 2 area name with an optional
                // leading '!', 3 '|'-joined construction states, 4 optional amount or variable
                // name.
                string[] param = ScriptFunctions.getParameters(parameterString);



                player = new PlayerNumber(param[0]);

                String[] buildingstrings = param[1].Split('|');
                buildings = new BuildingType[buildingstrings.Length];
                for (int i = 0; i < buildingstrings.Length; i++)
                {
                    buildings[i] = (BuildingType)Enum.Parse(typeof(BuildingType), buildingstrings[i]);
                }

                try
                {
                        // The '!' prefix means the search covers everything outside the area; it
                        // is stripped before the lookup. If the lookup throws, the flag keeps its
                        // value, the area field stays null, and the message treats that as the
                        // whole map.
                        areaNegated = param[2].StartsWith("!");
                        if (areaNegated)
                        {
                        areaToSearchIn = ScriptService.areaMap[param[2].Substring(1)];
                        } else
                    { 
                        areaToSearchIn = ScriptService.areaMap[param[2]];
                        }

                 }   catch (Exception e)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, param[2] + " area does not exist. asume whole map");
                }
                String[] stateStrings = param[3].Split('|');
                constructionStates = new ConstructionState[stateStrings.Length];
                for (int i = 0; i < stateStrings.Length; i++)
                {
                    constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), stateStrings[i]);
                }
                if (param.Length == 5)
                {
                  amountOrVariable = param[4];
                }  else
                {
                    // With only four parameters the amount defaults to 999.
                    amountOrVariable = "999";
                }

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
            int amount = 0;
            try
            {
                amount = Int32.Parse(amountOrVariable);
            } catch (Exception e)
            {
                // The text is not an integer, so it is tried as a variable name; if that also
                // fails, amount stays 0 and the loop below crushes nothing.
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception ee)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: "+amountOrVariable+" no integer and nothing stored in variables");
                }
            }
            // $amountOrVariable := amount to be removed...
            GameData.Instance.logger.Log(-1, ScriptService.className, "about to crush for " +amount+ " buildings of type:" + String.Join(",", buildings));
            List<int>  indexes = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(areaToSearchIn, player, buildings, constructionStates, areaNegated);
            
            int count = 0;
            GameData.Instance.logger.Log(-1, ScriptService.className, "found "+ indexes?.Count+" buildings to crush");
            foreach (int i in indexes)
            {
                // vì cần xóa với amount ít hơn, chỉ cần remove nhà với ( i < total)
                if (count >= amount)
                {
                    break;
                }
                GameData.Instance.logger.Log(-1, ScriptService.className, "Crush Building: " + i + " " );
                // count increases only after a crush. With amount 2 and five matches, the first
                // two indexes are crushed and the loop stops at the third.
                GameData.Instance.gameApi.CrushBuilding(i);
                count++;
            }
            
            return true;
        }
    }
}
