/*
 * Sets the trade count of one item for the building nearest a named point. parse stores the point,
 * the item type and the amount as text. execute resolves the amount at run time, first as an
 * integer and then as a name in ScriptService.variableMapFromGameNumber. It then passes the amount
 * to gameApi.ChangeItemTradeCount together with the building index found near the point's first
 * coordinate.
 */
using settlers_ai.common;
using System;
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeItemTradeCountAction : ScriptActionBase
    {
        Polygon pointOfBuilding;
        ItemType item;
        /// <summary>
        /// Kept as text so that a variable's current value is used each time execute runs.
        /// </summary>
        string amountOrVariable;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_TRADE_COUNT];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = ScriptFunctions.getParameters(parameterString);
                this.pointOfBuilding = ScriptService.pointMap[sParts[0]];
                this.item = (ItemType)Enum.Parse(typeof(ItemType), sParts[1]);
                this.amountOrVariable = sParts[2];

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
            var index = GameData.Instance.buildingFunctions.GetBuildingIndexNearCoord(pointOfBuilding.points[0]);
            // If neither the integer parse nor the variable lookup succeeds, amount stays 0 and 0
            // is still sent.
            int amount = 0;
            try
            {
                amount = Int32.Parse(this.amountOrVariable);
            }
            catch (Exception _)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[this.amountOrVariable];
                }
                catch (Exception __)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }

            // The byte cast keeps only the low 8 bits in an unchecked context, so 300 is sent as
            // 44 and -1 as 255.
            GameData.Instance.gameApi.ChangeItemTradeCount(index, (int)item, (byte)amount);

            return true;
        }


    }
}
