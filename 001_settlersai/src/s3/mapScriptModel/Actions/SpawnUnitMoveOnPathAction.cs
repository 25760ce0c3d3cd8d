/*
 * Script action that spawns units of a settler type for a player at the first point of a named
 * path, then produces a move action for them along that path. parse resolves the path name through
 * ScriptService.pathMap. execute resolves the amount and spawns the units. It then passes
 * currentAction and the raw parameter string to ScriptFunctions.createMoveActionFromCurrentAction,
 * together with the move-units action name.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SpawnUnitMoveOnPathAction : ScriptActionBase
    {
        Polygon pathToMoveOn;
        /// <summary>
        /// Public and not set by parse. execute forwards it unchanged to build the follow-up move
        /// action.
        /// </summary>
        public String currentAction;
        // spawn
        SettlerType? settlerType;
        PlayerNumber player;
        String amountOrVariable;
        String parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.SPAWN_UNIT_MOVE_ON_PATH];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                this.parameterString = parameterString;
                String[] tempParameters = ScriptFunctions.getParameters(parameterString);
                GameData.Instance.logger.Log(-1, ScriptService.className, " run Action: spawnUnitMoveOnPath :" + tempParameters[2]);
                player = new PlayerNumber(tempParameters[0]);
                settlerType = (SettlerType)Enum.Parse(typeof(SettlerType), tempParameters[1]);
                // An unknown path name makes the lookup throw, so the parse fails.
                pathToMoveOn = ScriptService.pathMap[tempParameters[2]];
                amountOrVariable = tempParameters[3];
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }

            return true;
        }

        public override Boolean execute()
        {
            // Same amount rule as the pioneer capture action: a literal integer first, then the
            // variable map, otherwise 0.
            Int32 amount = 0;
            try
            {
                amount = Int32.Parse(amountOrVariable);
            }
            catch (Exception)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }

            // Spawning uses only points[0], so an empty path makes this index throw.
            ScriptFunctions.spawnUnits(pathToMoveOn.points[0], settlerType, player, amount);

            // The stored raw parameter string is reused here, which is why parse keeps it.
            ScriptFunctions.createMoveActionFromCurrentAction(currentAction, parameterString, ScriptAction.listOfActions[ScriptAction.MOVE_UNITS]);
            return true;
        }
    }
}
