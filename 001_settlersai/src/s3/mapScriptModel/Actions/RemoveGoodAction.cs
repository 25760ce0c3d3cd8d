/*
 * Removes goods piles of listed item types for a player, inside or outside a named area. parse
 * stores the amount as text, along with the area and its negation flag. execute turns the amount
 * into an integer the same way the other amount-based actions do. It then calls
 * pileFunctions.RemovePilesInArea once per item type and logs the count each call returns.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class RemoveGoodAction : ScriptActionBase
    {
        
        private PlayerNumber player;
        private string amountOrVariable;
        private Polygon areaToSearchIn;
        private ItemType[] itemEnums;
        private bool areaNegated;


        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.REMOVE_GOOD];
        }



        public override bool parse(string parameterString)
        {
            try
            {

                // Parameters: 0 player, 1 '|'-joined item types, 2 amount or variable name, 3 area
                // name with an optional leading '!'.
                string[] param = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(param[0]);
                String[] itemStrings = param[1].Split('|');
                itemEnums = new ItemType[itemStrings.Length];
                for (int i = 0; i < itemStrings.Length; i++)
                {
                    itemEnums[i] = (ItemType)Enum.Parse(typeof(ItemType), itemStrings[i]);
                }
                
                amountOrVariable = param[2];

                // A failed area lookup is caught here so the rest of the line still counts as
                // parsed; the area stays null and only the log says the whole map is meant.
                try
                {
                        areaNegated = param[3].StartsWith("!");
                        if (areaNegated)
                        {
                        areaToSearchIn = ScriptService.areaMap[param[3].Substring(1)];
                        }
                        else
                        {
                            areaToSearchIn = ScriptService.areaMap[param[3]];
                        }
                }
                catch (Exception e)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, param[3] + " area does not exist. asume whole map");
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
            }
            catch (Exception e)
            {
                // Falls back to a stored number variable; if neither works, amount stays 0 for
                // every item type.
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception ee)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }
            foreach (ItemType g in itemEnums)
            {
                // The same amount is passed for each item type in turn; it is not shared across
                // the types.
                int removedGoods = GameData.Instance.pileFunctions.RemovePilesInArea(player,g, amount, areaToSearchIn, areaNegated);
                GameData.Instance.logger.Log(-1, ScriptService.className, "Removed good amount: " + removedGoods + " of type " + g);
            }
            return true;
        }
    }
}
