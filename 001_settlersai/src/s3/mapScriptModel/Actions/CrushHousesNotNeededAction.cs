/*
 * Asks the economy crush manager to tear down a player's houses that it judges not needed. The
 * player is read from the first parameter. execute looks up that player's faction and skips with a
 * log message when it is null.
 */
using System;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class CrushHousesNotNeededAction     : ScriptActionBase
    {
        private PlayerNumber player;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CRUSH_HOUSES_NOT_NEEDED];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var par = ScriptFunctions.getParameters(parameterString);
                 player = new PlayerNumber(par[0]);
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
            // The faction list is indexed directly by the player index, so the index must be
            // within the list's range.
            if (GameData.Instance.factions[player.playerIndex]!=null)
            {
                CrushManager.CrushNotNeededHouses(GameData.Instance.factions[player.playerIndex]);
            }
            else
            {
                // When the player has no faction, the skip is logged, and the action still returns
                // true.
                GameData.Instance.logger.Log(-1, ScriptService.className, "cannot execute crushHouse Action reason: faction null for player "+player.playerIndex);

            }
            return true;
        }
    }
}
