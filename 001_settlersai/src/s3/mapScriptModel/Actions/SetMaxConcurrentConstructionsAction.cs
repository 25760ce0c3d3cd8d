/*
 * Sets the maximum number of concurrent constructions in ScriptService.buildingQueue, for one
 * player or for every player, optionally only for players of a given faction. parse keeps the
 * amount as text. execute resolves it from a literal or a stored number variable and writes it
 * into the matching queue entries.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SetMaxConcurrentConstructionsAction : ScriptActionBase
    {
        
        private PlayerNumber player;
        private Race faction;
        private string amountOrVariable;
      


        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.SET_MAX_CONCURRENT_CONSTRUCTIONS];
        }




        public override bool parse(string parameterString)
        {
            try
            {
                // Parameters: 0 player, 1 faction name (Race.Any matches every faction), 2 amount
                // or variable name.
                string[] param = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(param[0]);

                faction = (Race)Enum.Parse(typeof(Race), param[1]);
               

                amountOrVariable = param[2];


            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;



        }



        public override bool execute()
        {

            int amount = 0;
            try
            {
                amount = Int32.Parse(amountOrVariable);
            }
            catch (Exception e)
            {
                // If neither a literal nor a stored variable yields a number, amount stays 0 and
                // is still written to the queues.
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception ee)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }
            if (player.anyPlayer)
            {
            // For any player, every queue slot is visited and its position is used as the player
            // index for the faction check; for example, faction Any writes the amount into all
            // slots.
            for (int i = 0; i < ScriptService.buildingQueue.Length; i++)
            {
                    if (faction == Race.Any || faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte) i))
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "set max ConcurrentConstructions for playerIndex: " + player.playerIndex);

                    
                        ScriptService.buildingQueue[i].maxConcurrentBuildings = amount;
                    }
                }
            }
            else
            {
                // A single player must have an index from 0 to 19 and a matching faction;
                // otherwise nothing changes and only a message is logged.
                if (player.playerIndex >= 0 && player.playerIndex < 20
                    && (faction == Race.Any || faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)player.playerIndex)))
                {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "set max ConcurrentConstructions for playerIndex: " + player.playerIndex);


                        ScriptService.buildingQueue[player.playerIndex].maxConcurrentBuildings = amount;
                } else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Cannot set maxConcurrentConstructions for player:" + player.playerIndex +" "+faction);
                }



            }

            return true;
        }

    }
}
