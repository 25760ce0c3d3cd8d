/*
 * Lifts a ban on a good for one player, or for any player. parse splits "player;good" into a
 * PlayerNumber and the good's name. execute queues for removal every disable-good condition whose
 * first action parameters equal "index;good". In the any-player form it tries each player index
 * from 0 to 19 in turn.
 */
using System;
using System.Linq;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class EnableGoodForPlayerAction : ScriptActionBase
    {
        private PlayerNumber player;
        private string itemType;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_GOOD_FOR_PLAYER];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                // A string without ';' has no second part, so parameters[1] throws and parse
                // returns false.
                string[] parameters = parameterString.Split(';');
                player = new PlayerNumber(parameters[0] ?? "");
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
            if (player.anyPlayer)
            {
                // The any-player form does not consult the game's player count. It tests the fixed
                // indexes 0 to 19, so a condition for index 20 or higher is never matched here.
                for (int i = 0; i < 20; i++)
                {
                    foreach (var condition in ScriptService.mapExt.conditions)
                    {
                        if (condition.name.StartsWith("_ACTION_DISABLEGOOD_FROM_ACTION"))
                        {
                            if (condition.actions[0].parameters.Equals(i+";"+itemType))
                            {
                                ScriptService.ConditionsToRemove = ScriptService.ConditionsToRemove.AsEnumerable().Append(condition.name).ToArray();
                                GameData.Instance.logger.Log(-1, ScriptService.className,
                                    " Enabled Good for Any Player :" + i+" item:"+itemType);

                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var condition in ScriptService.mapExt.conditions)
                {
                    if (condition.name.StartsWith("_ACTION_DISABLEGOOD_FROM_ACTION"))
                    {
                        // Only this one player's conditions are matched. The same good banned for
                        // another index stays banned.
                        if (condition.actions[0].parameters.Equals(player.playerIndex+";"+itemType))
                        {
                            ScriptService.ConditionsToRemove = ScriptService.ConditionsToRemove.AsEnumerable().Append(condition.name).ToArray();
                            GameData.Instance.logger.Log(-1, ScriptService.className, " Enabled Good for Player :"+player.playerIndex+ " item:"+itemType);
                            
                        }
                    }
                }
            }

            return true;
        }
    }
}
