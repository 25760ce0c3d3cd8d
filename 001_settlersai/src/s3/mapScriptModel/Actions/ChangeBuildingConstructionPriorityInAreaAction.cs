/*
 * Changes the construction priority of a limited number of buildings selected by player, area,
 * building types and construction states. parse stores the filters, stores the priority as a
 * ushort and keeps the amount as raw text. execute turns that text into a number at run time and
 * queries matching building indexes from buildingFunctions. It then calls
 * gameApi.ChangeBuildingConstructionPriority for the first of them, in the order they are
 * returned.
 */
using settlers_ai.common;
using System;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeBuildingConstructionPriorityInAreaAction : ScriptActionBase
    {

        BuildingType[] buildings;
        ConstructionState[] constructionStates;
        /// <summary>
        /// Kept as text so that a variable name is resolved when execute runs, not when the script
        /// is parsed.
        /// </summary>
        String variableOrAmount;
        Polygon area;
        bool areaNegated = false;
        PlayerNumber pl;
        ushort prio;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_CONSTRUCTION_PRIORITY_IN_AREA];
        }

        /// <summary>
        /// Fields in order: player, area name with an optional leading '!', '|'-separated building
        /// types, '|'-separated construction states, amount or variable name, priority.
        /// UInt16.Parse rejects values outside 0 to 65535, which fails the whole parse.
        /// </summary>
        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = ScriptFunctions.getParameters(parameterString);
                this.pl = new PlayerNumber(sParts[0]);
                // An unknown area name is logged and leaves area unset instead of failing the
                // parse.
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
                this.variableOrAmount = sParts[4];

                this.prio = UInt16.Parse(sParts[5]);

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
            // The amount is first read as a literal integer and then looked up in
            // ScriptService.variableMapFromGameNumber. If both fail, amount stays 0 and no
            // building is changed.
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


            var bIndexes = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates, areaNegated);
            // The loop stops at whichever limit comes first. For example, 5 matches with an amount
            // of 3 change the first 3, and a zero or negative amount changes none.
            for (int i = 0; i < bIndexes.Count && i < amount; i++)
            {
                // Negative indexes in the result are skipped.
                if (bIndexes[i] >= 0)
                {
                    var building = GameData.Instance.buildingFunctions.GetBuilding(bIndexes[i]);
                    GameData.Instance.logger.Log(-1, ScriptService.className, "set Priority " + prio + " to building " + bIndexes[i] + " " + building.type + " at " + building.center.x + "/" + building.center.y);
                    GameData.Instance.gameApi.ChangeBuildingConstructionPriority(bIndexes[i], this.prio);
                }
            }
            return true;
        }
    }
}
