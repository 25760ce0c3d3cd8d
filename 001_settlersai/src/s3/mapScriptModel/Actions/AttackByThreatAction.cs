/*
 * Script action that calls ScriptFunctions.DefendTowers for one attacker, or for each non-neutral
 * player in turn. It passes a percentage of soldiers of a given type, three threat distances, a
 * group name and true. When the target is the any-player value, the targets are replaced, per
 * attacker, by the living players outside that attacker's team; the helper at the bottom finds
 * them. parse fills the distances and group either from optional fifth and sixth parameters or
 * from built-in defaults.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class AttackByThreatAction : ScriptActionBase
    {
        PlayerNumber attacker, playerToAttack;
        /// <summary>
        /// The defaults 200, 120 and 50 are the field initializers. parse sets them again when no
        /// optional parameters are given, so a reparsed instance does not keep earlier values.
        /// </summary>
        Int32 amountPercentage, lowThreatDistance = 200, mediumThreatDistance = 120, highThreatDistance = 50;
        SoldierType soldierType;
        String group ="";
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ATTACK_BY_THREAT];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                string[] tempParameters = parameterString.Split(';');
                attacker = new PlayerNumber(tempParameters[0]);
                playerToAttack = new PlayerNumber(tempParameters[1]);
                amountPercentage = Int32.Parse(tempParameters[2]);
                soldierType = (SoldierType)Enum.Parse(typeof(SoldierType), tempParameters[3]);
                // More than four parameters means the optional block is present. That block then
                // needs a sixth parameter for the group; without it the index throws and parse
                // returns false.
                if (tempParameters.Length > 4)
                {
                    lowThreatDistance = Int32.Parse(tempParameters[4]);
                    mediumThreatDistance = Int32.Parse(tempParameters[4]);
                    highThreatDistance = Int32.Parse(tempParameters[4]);
                    group = tempParameters[5];
                }
                else
                {
                    lowThreatDistance = 200;
                    mediumThreatDistance = 120;
                    highThreatDistance = 50;
                    // "NONE" is passed on as the group name when no group is given.
                    group = "NONE";
                }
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

            if (attacker.anyPlayer)
            {
                //all player aside from the neutral player
                for (int index = 1; index <= ScriptService.playerCountInGame; index++)
                {
                    PlayerNumber currentAttacker = new PlayerNumber("" + index);
                    // With a fixed target each attacker defends against the target itself, as in
                    // the single-attacker branch.
                    PlayerNumber[] attack = new PlayerNumber[] { playerToAttack };
                    if(playerToAttack.anyPlayer)
                    {
                        // Recomputed for each attacker, since the team, and thus the enemy list,
                        // can differ per attacker.
                        attack = getPlayersNotInSameTeamAlive(currentAttacker);
                    }
                    ScriptFunctions.DefendTowers(currentAttacker,attack, amountPercentage, soldierType, lowThreatDistance, mediumThreatDistance, highThreatDistance, group, true);
                }
            }
            else
            {
                PlayerNumber[] attack = new PlayerNumber[] { playerToAttack };
                if (playerToAttack.anyPlayer)
                {
                    attack = getPlayersNotInSameTeamAlive(attacker);
                }
                ScriptFunctions.DefendTowers(attacker, attack, amountPercentage, soldierType, lowThreatDistance, mediumThreatDistance, highThreatDistance,group, true);
            }
            return true;
        }

        /// <summary>
        /// Returns the living players outside p0's team as PlayerNumber values. The array is empty
        /// when every player outside the team is dead.
        /// </summary>
        private PlayerNumber[] getPlayersNotInSameTeamAlive(PlayerNumber p0)
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, "check Team for PlayerIndex: " + p0.playerIndex);

            // The team id comes from p0.playerIndex cast to sbyte, the same index form the other
            // player lookups use.
            uint team = GameData.Instance.playerFunctions.GetTeamBy((sbyte)p0.playerIndex);
            GameData.Instance.logger.Log(-1, ScriptService.className, "get players For Not in Team: " + team);

            int[] listOfPlayindexesNotInTeam = GameData.Instance.playerFunctions.GetListOfPlayindexNotInTeam(team).ToArray();
            List<PlayerNumber> playersNotInTeam = new List<PlayerNumber>();

            for (int playerIndex = 0; playerIndex < listOfPlayindexesNotInTeam.Length; playerIndex++)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className,  " check playerIndex notInSameTeamAlive: " + listOfPlayindexesNotInTeam[playerIndex] + " alive: " + PlayerFunctions.IsAlive(listOfPlayindexesNotInTeam[playerIndex]));
                if (PlayerFunctions.IsAlive(listOfPlayindexesNotInTeam[playerIndex]))
                {
                    // The stored index is turned back into the 1-based string form by adding one.
                    // Index 2 becomes "3", matching the strings the attacker loops build.
                    playersNotInTeam.Add(new PlayerNumber("" + (listOfPlayindexesNotInTeam[playerIndex]+1)));
                    GameData.Instance.logger.Log(-1, ScriptService.className, " add playerIndex notInSameTeamAlive: " + listOfPlayindexesNotInTeam[playerIndex]);
                }
            }
            return playersNotInTeam.ToArray();
        }
    }
}
