using settlers_ai.functions;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    /// <summary>
    /// Clears a defending group's entry so DefendTowers can form it again. The key format
    /// "playerIndex/group" must match the one ScriptFunctions uses.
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
            if (ScriptFunctions.defendingGroups.ContainsKey(player.playerIndex+"/"+group))
            {

                // The entry is set to null rather than removed, so the key stays in the
                // dictionary.
                ScriptFunctions.defendingGroups[player.playerIndex + "/" + group] = null;
            }

            return true;

        }
    }
}
