/*
 * Sends a player's units that are inside a named area, or outside it with a '!' prefix, along a
 * named path. parse reads, separated by ';', the player, settler types, path, amount or variable,
 * move mode, area, settler states and an optional HP filter. execute resolves the amount, logs the
 * request and calls ScriptFunctions.moveUnitsInAreaOnPath with the path's first point as the
 * target. Unlike MoveUnitsAction, the settler-state field is required here.
 */
using System;
using settlers_ai.aiBehavior;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MoveUnitsInAreaAction : ScriptActionBase
    {
        private MoveMode moveMode;
        private Polygon pathToMoveOn;
        private Polygon area;
        private bool areaNegated;
        private PlayerNumber player;
        private SettlerType[] settlerTypes;
        private string amountOrVariable;
        private SettlerState[] settlerStates;
        private string hpOperator = ">=";
        private int hp;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_IN_AREA];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                string[] parameters = parameterString.Split(';');
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " run Action: ACTION_MOVEUNITS Area:" + parameters[2]);


                pathToMoveOn = ScriptService.pathMap[parameters[2]];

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
                    // A leading '!' sets areaNegated and is stripped before the lookup. For
                    // example, "!Base" reads area "Base" and marks it negated.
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
                    // A missing or unknown area is not a parse failure. area keeps its current
                    // value, null on a fresh instance, and only a warning is logged.
                    GameData.Instance.logger.Log(-1, ScriptService.className,
                        parameters[5] + " area does not exist. asume whole map");
                }


                // Field 6 is required. If it is missing, this line throws and the outer catch
                // returns false, even though a missing field 5 alone was tolerated above.
                settlerTyes = parameters[6].Split('|');
                settlerStates = new SettlerState[settlerTyes.Length];
                for (int i = 0; i < settlerTyes.Length; i++)
                {
                    settlerStates[i] = (SettlerState) Enum.Parse(typeof(SettlerState), settlerTyes[i]);
                }

                // The HP filter is read only when field 8 exists. Otherwise hpOperator stays ">="
                // and hp stays 0.
                if (parameters.Length > 8)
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
                // The amount is either a literal integer or the name of a variable in
                // variableMapFromGameNumber. It is read on every execute, so the variable's
                // current value is used. If it is neither, amount stays 0 and a log line is
                // written.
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

            
            // area?.name keeps this log line from throwing when no area was found.
            GameData.Instance.logger.Log(-1, ScriptService.className,
                " moveUnit in Area: " + area?.name + " for player: " + player.playerIndex + " settler: " +
                String.Join(",",settlerTypes) + " amount:" + amount + " state: " + String.Join(",",settlerStates)+
                " towoards path: "+pathToMoveOn.name);
            // The whole path is passed, and its first point is passed separately as the target
            // point.
            ScriptFunctions.moveUnitsInAreaOnPath(pathToMoveOn, moveMode, player, settlerTypes, pathToMoveOn.points[0],
                amount, area, settlerStates, areaNegated, hpOperator,hp);
            return true;
        }
    }
}
