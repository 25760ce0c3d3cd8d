/*
 * Sends a player's units along a named path. parse splits a ';'-separated string into the player,
 * '|'-separated settler types, the path name, an amount or variable name and the move mode.
 * Settler states and an HP filter may follow. execute resolves the amount and calls
 * ScriptFunctions.moveUnitsInPath, using the path's first point as the target.
 */
using System;
using settlers_ai.aiBehavior;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MoveUnitsAction : ScriptActionBase
    {
        private Polygon pathToMoveOn;
        private MoveMode moveMode;
        private PlayerNumber player;
        private SettlerType[] settlerTypes;
        private string amountOrVariable;
        private SettlerState[] settlerStates;
        private string hpOperator = ">=";
        private int hp;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MOVE_UNITS];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                // Fields 0 to 4 are required. A missing field or an unknown enum name throws, and
                // parse returns false.
                string[] parameters = parameterString.Split(';');
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " parse Action: ACTION_MOVEUNITS :" + parameters[2]);
                player = new PlayerNumber(parameters[0]);
                string[] settlerTyes = parameters[1].Split('|');
                settlerTypes = new SettlerType[settlerTyes.Length];
                for (int i = 0; i < settlerTyes.Length; i++)
                {
                    settlerTypes[i] = (SettlerType) Enum.Parse(typeof(SettlerType), settlerTyes[i]);
                }

                // The path is looked up while parsing, so it must already be in
                // ScriptService.pathMap at that point.
                pathToMoveOn = ScriptService.pathMap[parameters[2]];
                amountOrVariable = parameters[3];
                moveMode = (MoveMode) Enum.Parse(typeof(MoveMode), parameters[4]);
                // Without a sixth field, the state filter is the single value SettlerState.Any.
                if (parameters.Length > 5)
                {
                    settlerTyes = parameters[5].Split('|');
                    settlerStates = new SettlerState[settlerTyes.Length];
                    for (int i = 0; i < settlerTyes.Length; i++)
                    {
                        settlerStates[i] = (SettlerState) Enum.Parse(typeof(SettlerState), settlerTyes[i]);
                    }
                }
                else
                {
                    settlerStates = new SettlerState[1];
                    settlerStates[0] = SettlerState.Any;
                }

                // Fields 6 and 7 give the HP operator and value. When they are absent, the
                // defaults ">=" and 0 stay.
                if (parameters.Length > 6)
                {
                    hpOperator = parameters[6];
                    hp = int.Parse(parameters[7]);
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
                // Example: "5" gives 5. "enemies" is not a number, so it is looked up in
                // variableMapFromGameNumber when the action runs. If that lookup also fails,
                // amount stays 0 and only a log line is written.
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
            // A failed amount lookup still reaches this call, with amount 0.
            ScriptFunctions.moveUnitsInPath(pathToMoveOn, moveMode, player, pathToMoveOn.points[0], settlerTypes,
                amount, settlerStates,hpOperator, hp);
            return true;
        }
    }
}
