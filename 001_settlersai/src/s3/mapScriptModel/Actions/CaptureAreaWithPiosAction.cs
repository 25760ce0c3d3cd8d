/*
 * Script action that makes sure a player has enough pioneers for an area capture, then registers a
 * pioneer job for that area. The amount is resolved at execute time, either as a literal integer
 * or from the game-number variable map, so a variable can change between parse and run. If
 * pioneers fall short, free carriers are converted until the gap closes or the carriers run out.
 * The job is then registered with ScriptService.addPioJob whether or not the full amount was
 * reached.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class CaptureAreaWithPiosAction : ScriptActionBase
    {
        PlayerNumber player;
        Polygon area;
        String amountOrVariable, variableName,strat;
        
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CAPTURE_AREA_WITH_PIOS];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                String[] tempParameters = parameterString.Split(';');
                player = new PlayerNumber(tempParameters[0]);
                // The area name is resolved at parse time, so an unknown name fails the parse.
                area = ScriptService.areaMap[tempParameters[1]];
                amountOrVariable = tempParameters[2];
                // strat comes from the fifth parameter; when that is absent it falls back to the
                // fourth, as before.
                variableName = tempParameters[3];
                strat = tempParameters.Length > 4 ? tempParameters[4] : tempParameters[3];
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }

            return true;
        }

        public override Boolean execute()
        {
            Int32 amount = 0;
            try
            {
                // A literal integer wins. Only when it does not convert is the string tried as a
                // variable name, and if that also fails the amount stays 0.
                amount = Int32.Parse(amountOrVariable);
            }
            catch (Exception)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }

            var idPios = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp(player.playerIndex, SettlerType.Pioneer).ToList();
            GameData.Instance.logger.Log(-1, ScriptService.className, "available pios: " + idPios.Count() + " vs amount needed " + amount);
            // With an amount of 0 this block is skipped and the job is registered straight away.
            if (idPios.Count() < amount)
            {
                var idFreeCarrier = GameData.Instance.settlerFunctions.GetIndexListOfFreeCarriers(player.playerIndex).ToList();
                GameData.Instance.logger.Log(-1, ScriptService.className, " free carriers of player : " + idFreeCarrier.Count() + " player:" + player.playerIndex);

                // Example: 5 needed and 2 pioneers gives toCreate 3. With 2 free carriers, both
                // are converted and toCreate ends at 1.
                int toCreate = amount - idPios.Count();
                GameData.Instance.logger.Log(-1, ScriptService.className, "freeCarrier: " + idFreeCarrier.Count());
                if (idFreeCarrier.Any())
                {
                    // Carriers are converted in list order, and the loop stops at whichever runs
                    // out first, the gap or the carrier list.
                    for (int i = 0; (toCreate > 0) && i < idFreeCarrier.Count(); i++)
                    {
                        GameData.Instance.logger.Log((sbyte)player.playerIndex, ScriptService.className, " carrier to pio: " + i);
                        GameData.Instance.gameApi.ConvertSettler(idFreeCarrier.ElementAt(i), (byte)SettlerType.Pioneer);
                        toCreate--;
                        idPios.Add(idFreeCarrier.ElementAt(i));
                    }
                }
                else
                {
                    // Without free carriers, the action stops only when the player has no pioneer
                    // at all. With at least one pioneer, the job is still registered for the full
                    // amount.
                    if (!idPios.Any())
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, " no free carriers and no pios available. Action failed to execute. try again lter to recruit pios");
                        // Returns true here as well, so the caller sees the same result as after
                        // registering a job.
                        return true;
                    }
                }
            }
            // Receives the full requested amount, not the number of pioneers actually available.
            ScriptService.addPioJob(player, area, amount, variableName, strat);

            return true;
        }
    }
}
