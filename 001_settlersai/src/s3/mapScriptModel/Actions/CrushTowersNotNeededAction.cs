/*
 * Has the building functions demolish a player's towers that are not needed, given a distance to
 * the enemy. parse reads the player and the distance, and execute passes both on without further
 * checks.
 */
using System;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class CrushTowersNotNeededAction     : ScriptActionBase
    {
        private PlayerNumber player;
        private int distanceToEnemy;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CRUSH_TOWERS_NOT_NEEDED];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var par = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(par[0]);
                // A distance that is not an integer throws, and parse then returns false.
                distanceToEnemy = Int32.Parse(par[1]);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }


        public override bool execute()
        {
            // The player index is cast to sbyte for the call. The result is not checked, and the
            // action always reports success.
            GameData.Instance.buildingFunctions.CrushTowersNotNeeded((sbyte)player.playerIndex, distanceToEnemy);
            return true;
        }
    }
}
