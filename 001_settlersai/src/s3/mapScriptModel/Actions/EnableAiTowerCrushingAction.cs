/*
 * Sets the tower-crushing flag in CrushManager.towerCrushingEnabledStatus to true for one player
 * or for every slot. parse stores its input and builds a PlayerNumber from it. execute writes the
 * flag at playerIndex, or in all slots when the number means any player, and otherwise logs a
 * warning.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class EnableAiTowerCrushingAction: ScriptActionBase
    {
        private string parameterString;
        PlayerNumber ai;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_AI_TOWER_CRUSHING];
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
            // A non-negative index is used directly, so it must lie within the array or execute
            // throws.
            if (ai.playerIndex >= 0)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " enable AI Tower Crushing" + ai.playerIndex);

                CrushManager.towerCrushingEnabledStatus[ai.playerIndex] = true;
            }
            else if (ai.anyPlayer)
            {
                // Every slot is set, including those of players not in the game.
                for (var i = 0; i < CrushManager.towerCrushingEnabledStatus.Length; i++)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " enable AI Tower Crushing " + i);

                    CrushManager.towerCrushingEnabledStatus[i] = true;
                }
            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot enable AI Tower Crushing for " + parameterString);
            }

            // Success is reported in all three branches.
            return true;
        }
    }
}
