/*
 * Sends a player's units from an area, or from outside it with '!', to a named point. The
 * parameter layout matches MoveUnitsInAreaAction, except that field 2 names an entry in
 * ScriptService.pointMap instead of a path. execute resolves the amount and calls
 * moveUnitsInAreaOnPath with that point's polygon as the path and its first point as the target.
 */
using System;
using settlers_ai.aiBehavior;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MoveUnitsInAreaToPointAction : ScriptActionBase
    {
        private MoveMode moveMode;
        private Polygon pointToMoveTo;
        private Polygon area;
        private PlayerNumber player;
        private SettlerType[] settlerTypes;
        private string amountOrVariable;
        private SettlerState[] settlerStates;
        private bool areaNegated;
        private string hpOperator = ">=";
        private int hp;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_IN_AREA_TO_POINT];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                string[] parameters = parameterString.Split(';');
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " parse Action: ACTION_MOVEUNITSToPoint:" + parameters[2]);


                // The point is stored as a Polygon taken from pointMap, and execute uses its first
                // point as the destination.
                pointToMoveTo = ScriptService.pointMap[parameters[2]];

                moveMode = (MoveMode) Enum.Parse(typeof(MoveMode), parameters[4]);
                player = new PlayerNumber(parameters[0]);
                string[] settlerTyes = parameters[1].Split('|');
                settlerTypes = new SettlerType[settlerTyes.Length];
                for (int i = 0; i < settlerTyes.Length; i++)
                {
                    settlerTypes[i] = (SettlerType) Enum.Parse(typeof(SettlerType), settlerTyes[i]);
                }

                amountOrVariable = parameters[3];
                try
                {
                    // Example: "!Camp" looks up area "Camp" and passes areaNegated as true, while
                    // "Camp" passes it as false.
                    areaNegated = parameters[5].StartsWith("!");
                    if (areaNegated)
                    {
                        area = ScriptService.areaMap[parameters[5].Substring(1)];
                    }
                    else
                    {
                        area = ScriptService.areaMap[parameters[5]];
                    }
                }
                catch (Exception e)
                {
                    // An unknown area or a missing field 5 only logs a warning. area stays null on
                    // a fresh instance, and parsing continues.
                    GameData.Instance.logger.Log(-1, ScriptService.className,
                        parameters[5] + " area does not exist. asume whole map");
                }


                // Settler states are required here. Without field 6, the outer catch makes parse
                // return false.
                settlerTyes = parameters[6].Split('|');
                settlerStates = new SettlerState[settlerTyes.Length];
                for (int i = 0; i < settlerTyes.Length; i++)
                {
                    settlerStates[i] = (SettlerState) Enum.Parse(typeof(SettlerState), settlerTyes[i]);
                }

                // With more than seven fields, fields 7 and 8 are read as the HP operator and
                // value. Otherwise ">=" and 0 stay.
                if (parameters.Length > 7)
                {
                    hpOperator = parameters[7];
                    hp = int.Parse(parameters[8]);
                }

            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " +
                                                                          parameterString + " error: " +
                                                                          ex.StackTrace);
                return false;
            }

            return true;
        }

        public override bool execute()
        {
            int amount = 0;
            try
            {
                // The amount is a literal integer or a variable name looked up in
                // variableMapFromGameNumber on every execute. If both fail, amount is 0 and only a
                // log line is written.
                amount = int.Parse(amountOrVariable);
            }
            catch (Exception e)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception ex)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " +
                        amountOrVariable+" no integer and nothing stored in variables");
                }
                
            }

            
            // This log line reports only how many settler types and states were given, not their
            // names.
            GameData.Instance.logger.Log(-1, ScriptService.className,
                " moveUnit in Area: " + area?.name + " for player: " + player.playerIndex + " settler: " +
                settlerTypes.Length + " amount:" + amount + " state: " + settlerStates.Length);
            // pointToMoveTo serves both as the path argument and, through points[0], as the target
            // point.
            ScriptFunctions.moveUnitsInAreaOnPath(pointToMoveTo, moveMode, player, settlerTypes, pointToMoveTo.points[0],
                amount, area, settlerStates,areaNegated, hpOperator,hp);
            return true;
        }
    }
}
