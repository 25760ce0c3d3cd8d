/*
 * Sets the per-player flag in MilitaryManager.enabledStatus to true for one player or for every
 * slot. parse stores its input and builds a PlayerNumber from it. execute writes the flag at
 * playerIndex, or across the whole array for "any", and otherwise only logs a warning.
 */
using settlers_ai.aiBehavior.s3.military;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class EnableAiMilitaryManagerAction: ScriptActionBase
    {
        private string parameterString;
        PlayerNumber ai;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_AI_MILITARY_MANAGER];
        }

        public override bool parse(string input)
        {
            parameterString = input;
            try
            {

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
            // Unlike EnableAiAction, no faction check is made; playerIndex must lie within
            // enabledStatus.
            if (ai.playerIndex >= 0)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " enable AI " + ai.playerIndex);
                MilitaryManager.enabledStatus[ai.playerIndex] = true;
            }
            else if (ai.anyPlayer)
            {
                // Runs over the full array, not only the players in the game.
                for (var i = 0; i < MilitaryManager.enabledStatus.Length; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " enable AI " + i);
                    MilitaryManager.enabledStatus[i] = true;
                }
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot enable AI for " + parameterString);
            }

            // Always true, even when only the warning was logged.
            return true;

        }
    }
}
