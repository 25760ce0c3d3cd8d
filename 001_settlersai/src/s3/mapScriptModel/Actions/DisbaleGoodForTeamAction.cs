/*
 * Forbids goods for every member of a team, with one disableGoodForPlayer call per player. parse
 * builds a TeamNumber from the whole parameter string and fetches the team's player indexes then.
 * execute converts each index to a PlayerNumber and passes the ';'-split parameters, with the team
 * entry still first.
 */
using settlers_ai.functions;
using settlers_ai.services;

using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisbaleGoodForTeamAction : ScriptActionBase
    {
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_GOOD_FOR_TEAM];
        }

        string[] tempParameters;
        TeamNumber teamToBeDisabled;
        IEnumerable<int> playersInTeam;

        public override bool parse(string parameterString)
        {
            try
            {
                tempParameters = parameterString.Split(';');
                teamToBeDisabled = new TeamNumber(parameterString, GameData.Instance.playerFunctions);
                playersInTeam = GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam((uint)teamToBeDisabled.teamNumber);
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

            for (int i = 0; i < playersInTeam.Count(); i++)
            {
                // Adding one to the index gives the player number text, so index 2 becomes "3".
                ScriptFunctions.disableGoodForPlayer(new PlayerNumber((playersInTeam.ElementAt(i) + 1) + ""), tempParameters);


            }
            // Returns true even for an empty team, where the loop does not run.
            return true;
        }
    }
}
