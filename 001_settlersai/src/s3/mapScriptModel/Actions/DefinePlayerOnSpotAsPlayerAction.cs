/*
 * Maps a script player number to whichever game player is on a named point. All the work happens
 * in parse: it reads the point from ScriptService.pointMap, asks playerFunctions for the player at
 * its first coordinate and stores the result in PlayerNumber.mapping. The point must therefore
 * exist before this action is parsed, and execute only reports success.
 */
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DefinePlayerOnSpotAsPlayerAction: ScriptActionBase
    {
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DEFINE_PLAYER_ON_SPOT_AS_PLAYER];
        }
        Polygon pointToCheck;
        int playerNumber;
        public override bool parse(string parameterString)
        {
            try
            {
                var parameters = functions.ScriptFunctions.getParameters(parameterString);
               
                pointToCheck = ScriptService.pointMap[parameters[0]];
                playerNumber = int.Parse(parameters[1]);
                // Only the polygon's first point is used, with its coordinates cast to ushort.
                var p = GameData.Instance.playerFunctions.getPlayerNumberOnPoint((ushort)pointToCheck.points[0].x,
                    (ushort)pointToCheck.points[0].y);
                // Overwrites any earlier mapping for the same number.
                PlayerNumber.mapping[playerNumber] = p;
                GameData.Instance.logger.Log(-1, ScriptService.className, " map Player on Spot:" + pointToCheck.points[0].x + "/" + pointToCheck.points[0].y + " ("+ p + ") as :" + playerNumber);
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
            return true;
        }
    }
}
