/*
 * Clears the per-player tower-crushing flag in CrushManager.towerCrushingEnabledStatus for one
 * player or for all of them. parse stores the raw string and builds a PlayerNumber from it.
 * execute writes false at that index, or across the whole array for "any", and otherwise only logs
 * a warning.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisableAiTowerCrushingAction: ScriptActionBase
    {
        private string parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_AI_TOWER_CRUSHING];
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
            // The index is not checked against the array, so one beyond its length throws here at
            // execute time rather than during parse.
            if (ai.playerIndex >= 0)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI Tower Crushing " + ai.playerIndex);
                
                CrushManager.towerCrushingEnabledStatus[ai.playerIndex] = false;
            }
            else if (ai.anyPlayer)
            {
                // Every slot in the array is cleared, however many players are in the game.
                for (var i = 0; i < CrushManager.towerCrushingEnabledStatus.Length; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " disabled AI Tower Crushing " + i);
                
                    CrushManager.towerCrushingEnabledStatus[i] = false;
                }
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot disabled AI Tower Crushing for " + parameterString);
            }

            // Returns true in all three branches.
            return true;
        }
    }
}
