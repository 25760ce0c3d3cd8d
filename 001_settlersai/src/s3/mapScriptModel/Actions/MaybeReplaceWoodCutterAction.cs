/*
 * Works like the stone cutter action, but for wood cutters. parse reads a PlayerNumber, and
 * execute hands that player's faction to CrushManager.CheckWoodCutters.
 */
using System;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MaybeReplaceWoodCutterAction:ScriptActionBase
    {
        private PlayerNumber player;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MAYBE_REPLACE_WOODCUTTER];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                player = new PlayerNumber(parameterString);
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " +
                                                                          parameterString + " error: " +
                                                                          ex.StackTrace);
                return false;
            }

            return true;
        }

        public override bool execute()
        {
            // A player without a faction, or an index past the end of factions, makes execute
            // return false without calling CheckWoodCutters.
            if (player.playerIndex < GameData.Instance.factions.Length&&
                GameData.Instance.factions[player.playerIndex]!=null)
            {
                CrushManager.CheckWoodCutters(GameData.Instance.factions[player.playerIndex]);
                return true;
            }

            return false;
        }
    }
}
