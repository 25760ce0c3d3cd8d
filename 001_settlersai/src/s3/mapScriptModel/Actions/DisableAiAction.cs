/*
 * Turns off a player's AI faction and its anti-stuck status, or those of every player when the
 * parameter means any player. parse only builds a PlayerNumber from the whole parameter string and
 * keeps the raw string for the warning log. execute then switches the state held in
 * GameData.Instance.factions and AntiStuckService.status.
 */
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisableAiAction: ScriptActionBase
    {
        private string parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_AI];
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
            // A specific player is handled only when its faction slot exists. A valid index with a
            // null faction falls through to the anyPlayer check and, failing that, to the warning.
            if ( ai.playerIndex >= 0 && GameData.Instance.factions[ai.playerIndex] != null)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " disable AI " + ai.playerIndex);
                GameData.Instance.factions[ai.playerIndex].DisableAi();
                GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI " + ai.playerIndex);
                // AntiStuckService.status is indexed the same way as factions.
                AntiStuckService.status[ai.playerIndex] = false;
                GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AntiStuck for "+ ai.playerIndex);

            }
            else if ( ai.anyPlayer)
            {
                // Bounded by both playerCountInGame and the factions length, so a count larger
                // than the array stops at the array's end. Empty slots are skipped.
                for (var i = 0; i < ScriptService.playerCountInGame && i < GameData.Instance.factions.Length; i++)
                {

                    GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI " + i);
                    GameData.Instance.logger.Log(-1, ScriptService.className, " data is:  "+ GameData.Instance.factions[i]?.ToString());
                    if (GameData.Instance.factions[i] != null)
                    {
                     
                        GameData.Instance.factions[i].DisableAi();
                        GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI " + i);
                        
                        AntiStuckService.status[i] = false;
                        GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AntiStuck for " + i);

                    }
                }
                
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot disabled AI for " + parameterString);
            }
            
            // Returns true in every branch, including the warning, so a parameter that matches no
            // player does not fail the step.
            return true;
           
        }
    }
}
