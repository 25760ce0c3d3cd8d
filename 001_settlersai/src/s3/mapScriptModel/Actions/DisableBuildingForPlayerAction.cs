/*
 * Forbids buildings for one player by passing the parsed parameter list to
 * ScriptFunctions.disableBuildingForPlayer. parse runs getParameters once and reads the player
 * from the first entry. execute hands the same array, player entry included, to that helper.
 */
using settlers_ai.functions;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisableBuildingForPlayerAction : ScriptActionBase
    {

        string[] filledInParameters;
        PlayerNumber player;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_BUILDING_FOR_PLAYER];
        }






        public override bool parse(string parameterString)
        {
            try
            {

                // Kept whole, first entry included, because execute passes the full array on.
                filledInParameters = ScriptFunctions.getParameters(parameterString);
                GameData.Instance.logger.Log(-1, ScriptService.className, " about to execute action ");

                GameData.Instance.logger.Log(-1, ScriptService.className, " execute disable building action with params: " + parameterString);
                // A missing first entry throws, and parse returns false.
                player = new PlayerNumber(filledInParameters[0]);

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
            // Always reports success; the helper's outcome is not checked.
            ScriptFunctions.disableBuildingForPlayer(player, filledInParameters);
            


            return true;
        }
    }
}
