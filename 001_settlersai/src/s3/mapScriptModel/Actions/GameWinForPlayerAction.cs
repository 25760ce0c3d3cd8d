/*
 * Wins the game for one player by making every player outside that player's team lose. parse looks
 * up the player's team and stores the indexes of players not in it. execute calls
 * LooseGameForPlayer for each of those indexes, and the winner's teammates are left untouched.
 */
using System;
using System.Collections.Generic;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class GameWinForPlayerAction : ScriptActionBase
    {
        private IEnumerable<int> playerIndexesOfPlayersInOtherTeams;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.GAME_WIN_FOR_PLAYER];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                PlayerNumber player = new PlayerNumber(parameterString);
                // A win needs a concrete player. The any-player form or a negative index makes
                // parse log a warning and return false, which leaves
                // playerIndexesOfPlayersInOtherTeams unset.
                if (player.anyPlayer == false && player.playerIndex >= 0)
                {
                    uint teamIndex = GameData.Instance.playerFunctions.GetTeamBy((sbyte) player.playerIndex);
                    playerIndexesOfPlayersInOtherTeams =
                        GameData.Instance.playerFunctions.GetListOfPlayindexNotInTeam(teamIndex);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " WARNING cannot win game for InvalidPlayer "+parameterString);
                    return false;
                }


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
            // Example: players 0 and 1 are in one team and player 2 in another. Winning for player
            // 0 makes only player 2 lose.
            foreach (var playerIndex in playerIndexesOfPlayersInOtherTeams)
            {
                GameData.Instance.playerFunctions.LooseGameForPlayer(
                    GameData.Instance.buildingFunctions,
                    playerIndex);
            }

            return true;
        }
    }
}
