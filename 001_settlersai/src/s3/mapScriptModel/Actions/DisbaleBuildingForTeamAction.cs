/*
 * Forbids buildings for every player of a team by calling ScriptFunctions.disableBuildingForPlayer
 * once per team member. parse builds a TeamNumber from the whole parameter string and looks up the
 * team's player indexes at that time. execute turns each index into a PlayerNumber and passes the
 * split parameters along.
 */
using settlers_ai.functions;
using settlers_ai.services;

using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DisbaleBuildingForTeamAction : ScriptActionBase
    {
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DISABLE_BUILDING_FOR_TEAM];
        }

        string[] tempParameters;
        TeamNumber teamToBeDisabled;
        IEnumerable<int> playersInTeam;
        public override bool parse(string parameterString)
        {

            try
            {
                // Split directly on ';' rather than through getParameters, and the team entry
                // stays first in the array handed to the helper.
                tempParameters = parameterString.Split(';');
                teamToBeDisabled = new TeamNumber(parameterString, GameData.Instance.playerFunctions);
                // Team membership is fetched during parse, and execute uses this stored sequence.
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
            // One is added to each index to form the PlayerNumber text, so team index 0 becomes
            // player "1".
            for (int i = 0; i < playersInTeam.Count(); i++)
            {
                ScriptFunctions.disableBuildingForPlayer(new PlayerNumber((playersInTeam.ElementAt(i) + 1) + ""), tempParameters);
                // The logged number is the loop position i, not the player index.
                GameData.Instance.logger.Log(-1, ScriptService.className, " (Team) Disable building for Player :" + i);
            }
            return true;
        }
    }
}
