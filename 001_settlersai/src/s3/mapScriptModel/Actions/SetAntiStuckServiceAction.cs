/*
 * Script action that turns the anti-stuck service on or off for one player or for all players.
 * parse reads a player and a status word, and execute writes the flag into
 * AntiStuckService.status.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SetAntiStuckServiceAction : ScriptActionBase
    {
        bool enabled;
        PlayerNumber player;

        public override string isAction()
        {

            return ScriptAction.listOfActions[ScriptAction.SET_ANTI_STUCK_SERVICE];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                // A missing second parameter throws here, which is logged, and parse returns
                // false.
                var parameters = ScriptFunctions.getParameters(parameterString);

                player = new PlayerNumber(parameters[0]);
                // Only the exact text Enabled turns the service on; any other word, including
                // another letter case, turns it off.
                enabled = parameters[1] == "Enabled";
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
           
            // Index 0 is never written here. A player above 0 is set directly; with anyPlayer,
            // indices 1 up to but not including the smaller of playerCountInGame and the factions
            // length are set. execute returns true in every case.
            if (player.playerIndex > 0)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " enable AntiStuck for: " + player.playerIndex);
                AntiStuckService.status[player.playerIndex] = enabled;
            }
            else if(player.anyPlayer)
            {
                for (int i = 1; i < ScriptService.playerCountInGame && i < GameData.Instance.factions.Length ; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " enable AntiStuck for: " + i);
                    AntiStuckService.status[i] = enabled;
                }
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot change status for AntiStuckService ");
            }

            return true;
        }
    }
}
