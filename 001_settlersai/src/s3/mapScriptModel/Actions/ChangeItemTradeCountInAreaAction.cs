/*
 * Sets the trade count of several item types on a limited number of buildings selected by player,
 * area, building types and construction states. parse stores the filters, the list of goods and
 * the amount as raw text. execute resolves that text into a number, asks buildingFunctions for
 * matching building indexes and calls gameApi.ChangeItemTradeCount for each good on each of the
 * first selected buildings. The resolved amount serves two purposes: it caps how many buildings
 * are changed and it is the trade count that is written.
 */
using settlers_ai.common;
using System;
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeItemTradeCountInAreaAction : ScriptActionBase
    {
        PlayerNumber pl;
        Polygon area;
        BuildingType[] buildings;
        ConstructionState[] constructionStates;
        /// <summary>
        /// Parsed from a '|'-separated list of ItemType names; each name must match an enum member,
        /// or the parse fails.
        /// </summary>
        ItemType[] goods;
        string variableOrAmount;
        bool areaNegated = false;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_TRADE_COUNT_IN_AREA];
        }

        /// <summary>
        /// Fields in order: player, area name with an optional leading '!', '|'-separated building
        /// types, '|'-separated construction states, '|'-separated goods, amount or variable name.
        /// </summary>
        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = ScriptFunctions.getParameters(parameterString);
                this.pl = new PlayerNumber(sParts[0]);
                // A missing area name is logged and leaves area unset without failing the parse.
                try
                {
                    areaNegated = sParts[1].StartsWith("!");
                    if (areaNegated)
                    {
                        area = ScriptService.areaMap[sParts[1].Substring(1)];
                    }
                    else
                    {
                        area = ScriptService.areaMap[sParts[1]];
                    }
                }
                catch (Exception _)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, sParts[1] + " area does not exist. asume whole map");
                }
                var bt = sParts[2].Split('|');
                this.buildings = new BuildingType[bt.Length];
                for (int i = 0; i < bt.Length; i++)
                {
                    this.buildings[i] = (BuildingType)Enum.Parse(typeof(BuildingType), bt[i]);
                }
                var cst = sParts[3].Split('|');
                this.constructionStates = new ConstructionState[cst.Length];
                for (int i = 0; i < cst.Length; i++)
                {
                    this.constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), cst[i]);
                }

                var ts = sParts[4].Split('|');
                this.goods = new ItemType[ts.Length];
                for (int i = 0; i < ts.Length; i++)
                {
                    this.goods[i] = (ItemType)Enum.Parse(typeof(ItemType), ts[i]);
                }

                this.variableOrAmount = sParts[5];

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
            GameData.Instance.logger.Log(-1, ScriptService.className, "get amount for: " + variableOrAmount);
            // A literal integer is tried first, then ScriptService.variableMapFromGameNumber. If
            // both fail, amount stays 0 and the loop below does nothing.
            int amount = 0;
            try
            {
                amount = Int32.Parse(this.variableOrAmount);
            }
            catch (Exception _)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[this.variableOrAmount];
                }
                catch (Exception __)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + variableOrAmount + " no integer and nothing stored in variables");
                }
            }


            var bIndexes = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates,areaNegated);
            // The same amount limits the number of buildings. For example, with 5 matches and an
            // amount of 3, three buildings each get a trade count of 3.
            for (int i = 0; i < bIndexes.Count && i < amount; i++)
            {
                // Negative indexes in the result are skipped.
                if (bIndexes[i] >= 0)
                {
                    var building = GameData.Instance.buildingFunctions.GetBuilding(bIndexes[i]);
                    GameData.Instance.logger.Log(-1, ScriptService.className, "change ItemTradeCount to :" + amount + " building " + bIndexes[i] + " negated area" +areaNegated + " " + building.type + " at " + building.center.x + "/" + building.center.y + " goods" + goods.Length);

                    // Each selected building gets the same amount for every listed good, so 2
                    // buildings and 3 goods make 6 API calls.
                    for (int j = 0; j < goods.Length; j++)
                    {
                        // The byte cast keeps the low 8 bits in an unchecked context, so an amount
                        // of 300 would be sent as 44.
                        GameData.Instance.gameApi.ChangeItemTradeCount(bIndexes[i], (int)this.goods[j], (byte)amount);
                    }
                }
            }
            return true;
        }
    }
}
