/*
 * Forbids goods for one player through ScriptFunctions.disableGoodForPlayer. parse runs
 * getParameters, keeps the array and the raw string, and builds the player from the first entry.
 * execute passes the whole array, player entry included, to the helper and logs before and after.
 */
using settlers_ai.functions;
using settlers_ai.services;

using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisbaleGoodForPlayerAction : ScriptActionBase
    {

        PlayerNumber player;
        string[] filledInParameters;
        string parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_GOOD_FOR_PLAYER];
        }
        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;
            try
            {

                filledInParameters = ScriptFunctions.getParameters(parameterString);
                // A null first entry is replaced by an empty string before PlayerNumber sees it. A
                // missing entry still throws and fails the parse.
                player = new PlayerNumber(filledInParameters[0] ?? "");
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + ex.StackTrace);
                return false;
            }


            return true;


           


        }

        public override bool execute()
        {

            GameData.Instance.logger.Log(-1, ScriptService.className, " about to execute action ");
            ScriptFunctions.disableGoodForPlayer(player, filledInParameters);
            GameData.Instance.logger.Log(-1, ScriptService.className, " execute disable building action with params: " + parameterString);

            // Always true; the helper's outcome is not checked.
            return true;
        }
    }
}
