/*
 * Lifts a ban on a good for all players of one team. parse reads "team;good" and keeps the team's
 * player indexes from GetListOfPlayIndexInTeam. execute walks those indexes and queues, for each
 * one, the disable-good conditions whose first action parameters are "index;good". execute must
 * follow a successful parse, which is where playersInTeam is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class EnableGoodForTeamAction : ScriptActionBase
    {
        private IEnumerable<int> playersInTeam;
        private string itemType;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_GOOD_FOR_TEAM];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                string[] parameters = parameterString.Split(';');
                TeamNumber team = new TeamNumber(parameters[0], GameData.Instance.playerFunctions);
                playersInTeam = GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam((uint) team.teamNumber);
                itemType = parameters[1];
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
                    if (condition.name.StartsWith("_ACTION_DISABLEGOOD_FROM_ACTION"))
                    {
                        // Example: indexes 0 and 2 with good "G" look for "0;G" and "2;G". A
                        // condition whose parameters carry anything more after the good is not
                        // equal and is skipped.
                        if (condition.actions[0].parameters.Equals(playerIndex + ";" + itemType))
                        {
                            ScriptService.ConditionsToRemove = ScriptService.ConditionsToRemove.AsEnumerable().Append(condition.name).ToArray();
                            GameData.Instance.logger.Log(-1, ScriptService.className,
                                " Enabled Good for Player :" + playerIndex + " " + itemType);

                        }
                    }
                }
            }

            return true;
        }
    }
}
