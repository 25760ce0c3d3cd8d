/*
 * Lifts a building ban for every player of a team. parse splits "team;building", resolves the team
 * through playerFunctions and stores that team's player indexes. For each index, execute rebuilds
 * the "index;building" string and queues every disable-building condition whose first action
 * parameters equal it. execute needs a successful parse first, because playersInTeam is only set
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class EnableBuildingForTeamAction : ScriptActionBase
    {
        private string parameterString;
        private IEnumerable<int> playersInTeam;
        private string building;


        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_BUILDING_FOR_TEAM];
        }

        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;
            try
            {
                // A missing second field or a failing team lookup lands in the catch, and parse
                // returns false. Fields after the second are ignored.
                string[] parameters = parameterString.Split(';');
                TeamNumber team = new TeamNumber(parameters[0], GameData.Instance.playerFunctions);
                building = parameters[1];
                playersInTeam = GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam((uint) team.teamNumber);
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
            foreach (var playerIndex in playersInTeam)
            {
                foreach (var condition in ScriptService.mapExt.conditions)
                {
                    if (condition.name.StartsWith("_ACTION_DISABLEBUILDING_FROM_ACTION"))
                    {
                        // Example: with team players 1 and 3 and building "X", the strings tested
                        // are "1;X" and "3;X", and a condition for player 2 is kept. The log line
                        // prints the raw team parameter, not the player index.
                        if (condition.actions[0].parameters.Equals(playerIndex+";"+building))
                        {
                            ScriptService.ConditionsToRemove = ScriptService.ConditionsToRemove.AsEnumerable().Append(condition.name).ToArray();
                            GameData.Instance.logger.Log(-1, ScriptService.className, " Enabled building for Player :"+parameterString);
                        }
                    }
                }
            }

            return true;
        }
    }
}
