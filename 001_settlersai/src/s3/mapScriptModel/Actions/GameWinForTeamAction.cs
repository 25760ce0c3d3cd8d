/*
 * Wins the game for a team by making all players outside it lose. parse resolves the team and
 * stores the indexes from GetListOfPlayindexNotInTeam. execute walks those indexes, logging each
 * one, and calls LooseGameForPlayer with the building functions.
 */
using System;
using System.Collections.Generic;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class GameWinForTeamAction : ScriptActionBase
    {
        IEnumerable<int> playerIndexesOfPlayersInOtherTeams;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.GAME_WIN_FOR_TEAM];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                // Failures in TeamNumber or in the lookup go to the catch, and parse returns false
                // with the list unset. execute must therefore only run after a true parse.
                TeamNumber team = new TeamNumber(parameterString, GameData.Instance.playerFunctions);
                
                playerIndexesOfPlayersInOtherTeams =
                    GameData.Instance.playerFunctions.GetListOfPlayindexNotInTeam((uint) team.teamNumber);
                GameData.Instance.logger.Log(-1, ScriptService.className, "parsed teamIndex = " +
                    team.teamNumber.ToString());
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " parsing failed in: " + isAction() + " with: " +
                    parameterString + " error: " +
                    ex.StackTrace);
                return false;
            }

            return true;
        }

        public override bool execute()
        {
            // If the team holds every player, the list is empty and no one loses, yet execute
            // still returns true.
            foreach (var playerIndex in playerIndexesOfPlayersInOtherTeams)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "crushing towers for playerIndex: "+playerIndex.ToString());
                GameData.Instance.playerFunctions.LooseGameForPlayer(
                    GameData.Instance.buildingFunctions,
                    playerIndex);
            }

            return true;
        }
    }
}
