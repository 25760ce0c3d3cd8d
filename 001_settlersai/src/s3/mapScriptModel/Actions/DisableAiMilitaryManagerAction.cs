/*
 * Clears the per-player flag in MilitaryManager.enabledStatus for one player or for all of them.
 * parse keeps the raw string and builds a PlayerNumber from it. execute writes false at that
 * index, or in every slot of the array when the player is "any", and otherwise only logs a
 * warning.
 */
using settlers_ai.aiBehavior.s3.military;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisableAiMilitaryManagerAction: ScriptActionBase
    {
        private string parameterString;
        

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_AI_MILITARY_MANAGER];
        }

   


        PlayerNumber ai;
        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;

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
            // Unlike the AI action, no faction check is made here; playerIndex must lie within
            // enabledStatus.
            if (ai.playerIndex >= 0)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI Military Manager " + ai.playerIndex);
                MilitaryManager.enabledStatus[ai.playerIndex] = false;
            }
            else if (ai.anyPlayer)
            {
                // Covers the whole array rather than playerCountInGame, so slots of players not in
                // the game are cleared too.
                for (var i = 0; i < MilitaryManager.enabledStatus.Length; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI Military Manager " + i);
                    MilitaryManager.enabledStatus[i] = false;
                }
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot disabled AI Military Manager for " + parameterString);
            }

            // Always true, even after the warning.
            return true;

        }
    }
}
