/*
 * Script action that orders an attack against a target player with a percentage of soldiers of a
 * given type. The attack comes from one player, or from every non-neutral player in turn. parse
 * splits the parameters on semicolons itself, and execute hands each attacker to
 * ScriptFunctions.Attack.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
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
                // Splits on ';' directly rather than through ScriptFunctions.getParameters. There
                // are four parameters in order: attacker, target, percentage, soldier type.
                string[] tempParameters = parameterString.Split(';');
                attacker = new PlayerNumber(tempParameters[0]);
                attacking = new PlayerNumber(tempParameters[1]);
                amountPercentage = Int32.Parse(tempParameters[2]);
                soldierType = (SoldierType)Enum.Parse(typeof(SoldierType), tempParameters[3]);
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
            // For "any player" each index in turn attacks, while the field keeps holding anyPlayer
            // so that every run attacks with all players.
            if (attacker.anyPlayer)
            {
                //all player aside from the neutral player
                for (int index = 1; index <= ScriptService.playerCountInGame; index++)
                {
                    // Built from the 1-based string of the loop counter. With playerCountInGame 3,
                    // the attackers are "1", "2" and "3".
                    PlayerNumber currentAttacker = new PlayerNumber("" + index);
                    ScriptFunctions.Attack(currentAttacker, attacking, amountPercentage, soldierType);
                }
            }
            else
            {
                // The target is passed unchanged, even when it is itself the any-player value.
                ScriptFunctions.Attack(attacker, attacking, amountPercentage, soldierType);
            }
            return true;
        }
    }
}
