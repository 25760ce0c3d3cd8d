/*
 * Makes every player of one team lose. parse resolves the team number through playerFunctions,
 * fills playerIndexesOfPlayersInOtherTeams from GetListOfPlayIndexInTeam for that team, and logs
 * the team and its size. execute logs the count again and calls LooseGameForPlayer for each stored
 * index, passing the building functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class GameLooseForTeamAction : ScriptActionBase
    {
        IEnumerable<int> playerIndexesOfPlayersInOtherTeams;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.GAME_LOOSE_FOR_TEAM];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parse Loose Game for Team: " + parameterString);
                TeamNumber team = new TeamNumber(parameterString, GameData.Instance.playerFunctions);

                playerIndexesOfPlayersInOtherTeams = GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam((uint)team.teamNumber);
                
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " parsed Loose Game for Team: " + team.teamNumber);
                
                // Count() walks the sequence only for the log. An empty team logs 0, and execute
                // then calls nothing.
                GameData.Instance.logger.Log(-1, ScriptService.className,
                    " players in Team: " + playerIndexesOfPlayersInOtherTeams.Count());
                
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
            GameData.Instance.logger.Log(-1, ScriptService.className,
                " exec Loose Game for Team: " + playerIndexesOfPlayersInOtherTeams.Count());
            
            // Players are handled one after another. Nothing here catches, so an exception from
            // LooseGameForPlayer stops the remaining players from being processed.
            foreach (var playerIndexesOfPlayersInOtherTeam in playerIndexesOfPlayersInOtherTeams)
            {
                GameData.Instance.playerFunctions.LooseGameForPlayer(
                    GameData.Instance.buildingFunctions,
                    playerIndexesOfPlayersInOtherTeam);
            }

            return true;
        }
    }
}
