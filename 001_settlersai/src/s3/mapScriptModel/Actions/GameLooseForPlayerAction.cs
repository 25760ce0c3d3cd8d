/*
 * Makes one named player lose the game. parse turns the raw string into a PlayerNumber and keeps
 * the string for logging. execute passes the player index, together with the building functions,
 * to LooseGameForPlayer.
 */
using System;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class GameLooseForPlayerAction : ScriptActionBase
    {
        private PlayerNumber player;
        private string parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.GAME_LOOSE_FOR_PLAYER];
        }

        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;
            try
            {
                player = new PlayerNumber(parameterString);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " parsing failed in: " + isAction() + " with: " +
                                                                          parameterString + " error: " +
                                                                          e.StackTrace);
                return false;
            }

            return true;
        }

        public override bool execute()
        {
            // The any-player form and negative indexes are refused with only a log line. execute
            // still returns true, so the caller sees no failure.
            if (player.playerIndex >= 0&&player.anyPlayer==false)
                 GameData.Instance.playerFunctions.LooseGameForPlayer(
                    GameData.Instance.buildingFunctions,
                    player.playerIndex);
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className," action not executed playerIndex < 0 or any player "+parameterString);
            }

            return true;
        }
    }
}
