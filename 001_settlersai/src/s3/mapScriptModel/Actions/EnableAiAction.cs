/*
 * parse builds a PlayerNumber from the whole parameter string and keeps the string for the warning
 * log. execute calls EnableAi on the faction in GameData.Instance.factions and sets the matching
 * AntiStuckService.status slot to true. It does this for one player or, when the number means any
 * player, for each slot up to playerCountInGame.
 */
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    /// <summary>
    /// Turns on the AI for one player or for all players, and with it the anti-stuck service
    /// that the disable action turns off.
    /// </summary>
    public class EnableAiAction: ScriptActionBase
    {
        private string parameterString;
        PlayerNumber ai;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_AI];
        }

        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;
            try {

                ai = new PlayerNumber(parameterString);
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
            // A valid index whose faction slot is null falls through to the anyPlayer check and
            // then to the warning.
            if (ai.playerIndex >= 0 && GameData.Instance.factions[ai.playerIndex] != null)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " enable AI " + ai.playerIndex);
                GameData.Instance.factions[ai.playerIndex].EnableAi();
                AntiStuckService.status[ai.playerIndex] = true;
            }
            else if (ai.anyPlayer)
            {
                // Stops at whichever is smaller, playerCountInGame or the factions length. Null
                // slots are skipped, and their anti-stuck status is left unchanged.
                for (var i = 0; i < ScriptService.playerCountInGame && i < GameData.Instance.factions.Length; i++)
                {

                    GameData.Instance.logger.Log(-1, ScriptService.className, " enable AI " + i);
                    if (GameData.Instance.factions[i] != null)
                    {
                        GameData.Instance.factions[i].EnableAi();
                        AntiStuckService.status[i] = true;
                    }

                }

            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot enable AI for " + parameterString);
            }

            // True in every branch, the warning one included.
            return true;

        }
    }
}
