using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    /// <summary>
    /// Sends soldiers of one player, or of every player, against a given player.
    /// </summary>
    public class AttackByDistanceAction : ScriptActionBase
    {
        PlayerNumber attacker, attacking;
        Int32 amountPercentage;
        SoldierType soldierType;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ATTACK_BY_DISTANCE];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                string[] tempParameters = parameterString.Split(';');
                attacker = new PlayerNumber(tempParameters[0]);
                attacking = new PlayerNumber(tempParameters[1]);
                // Share of soldiers as a percentage, passed to Attack unchanged.
                amountPercentage = Int32.Parse(tempParameters[2]);
                soldierType = (SoldierType)Enum.Parse(typeof(SoldierType), tempParameters[3]);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log((sbyte)-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override Boolean execute()
        {
            // For "any player" the field is overwritten with each index in turn, so after one run
            // it no longer holds anyPlayer and later runs attack with the last player only.
            if (attacker.anyPlayer)
            {
                //all player aside from the neutral player
                for (int index = 1; index < ScriptService.playerCountInGame; index++)
                {
                    attacker = new PlayerNumber("" + index);
                    ScriptFunctions.Attack(attacker, attacking, amountPercentage, soldierType);
                }
            }
            else
            {
                ScriptFunctions.Attack(attacker, attacking, amountPercentage, soldierType);
            }
            return true;
        }
    }
}
