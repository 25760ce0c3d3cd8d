using settlers_ai.functions;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    /// <summary>
    /// Clears a defending group's entries so DefendTowers can form it again. The key format
    /// "playerIndex/continent/_continent_group" must match the one ScriptFunctions uses.
    /// </summary>
    public class DefendGroupResetAction : ScriptActionBase
    {

        PlayerNumber player;
        string group = "";
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DEFEND_GROUP_RESET];
        }
        public override bool parse(string parameterString)
        {
            try
            {
                var temp = parameterString.Split(';');
                player = new PlayerNumber(temp[0]);
                group = temp[1];
               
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
            // The group is stored once per continent of the player's towers.
            foreach (string key in ScriptFunctions.defendingGroups.Keys.ToList())
            {
                string continent = key.Split('/')[1];
                if (key == player.playerIndex + "/" + continent + "/_" + continent + "_" + group)
                {
                    ScriptFunctions.defendingGroups.Remove(key);
                }
            }

            return true;

        }
    }
}
