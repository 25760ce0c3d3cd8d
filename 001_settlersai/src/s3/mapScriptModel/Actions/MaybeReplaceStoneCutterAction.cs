/*
 * Lets a map script ask the economy code to check a player's stone cutters. parse reads the player
 * number. execute passes that player's faction from GameData.Instance.factions to
 * CrushManager.CheckStoneCutters.
 */
using System;
using settlers_ai.aiBehavior;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MaybeReplaceStoneCutterAction : ScriptActionBase
    {
        private PlayerNumber player;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MAYBE_REPLACE_STONE_CUTTER];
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
            // Only an index inside the factions array with a non-null faction is checked.
            // Otherwise execute returns false and CheckStoneCutters is not called.
            if (player.playerIndex < GameData.Instance.factions.Length &&
                GameData.Instance.factions[player.playerIndex] != null)
            {
                CrushManager.CheckStoneCutters(GameData.Instance.factions[player.playerIndex]);
                return true;
            }

            return false;
        }
    }
}
