/*
 * Makes one player's soldiers defend the towers of another player or of a team, by handing the
 * parsed settings to ScriptFunctions.DefendTowers. parse splits the parameters on ';' into
 * defender, defended player, a percentage of soldiers, a soldier type and, optionally, threat
 * distance and group. execute expands an "any" defender into every player number from 1 to
 * playerCountInGame. It expands an "any" defended player into the living members of that player's
 * team, then calls DefendTowers once per defender.
 */
using settlers_ai.functions;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class DefendAction : ScriptActionBase
    {

        PlayerNumber defender;
        PlayerNumber defending;
        int amountPercentage;
        api.SoldierType soldierType;
        /// <summary>
        /// These defaults apply when only four parameters are given. parse also resets them in that
        /// case, so re-parsing with four parameters does not keep earlier values.
        /// </summary>
        int lowThreatDistance = 200;
        int mediumThreatDistance = 120;
        int highThreatDistance = 50;
        string group = "";
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.DEFEND];
        }
        public override bool parse(string parameterString)
        {
            try
            {
                var temp = parameterString.Split(';');
                defender = new PlayerNumber(temp[0]);
                defending = new PlayerNumber(temp[1]);
                amountPercentage = int.Parse(temp[2]);
                soldierType = (api.SoldierType)Enum.Parse(typeof(api.SoldierType), temp[3]);
                // The extended form needs both a fifth and a sixth parameter; with exactly five,
                // temp[5] throws and the parse fails.
                if (temp.Length > 4)
                {
                    lowThreatDistance = int.Parse(temp[4]);
                    mediumThreatDistance = int.Parse(temp[4]);
                    highThreatDistance = int.Parse(temp[4]);
                    group = temp[5];
                }
                else
                {
                    lowThreatDistance = 200;
                    mediumThreatDistance = 120;
                    highThreatDistance = 50;
                    // "NONE" is the group name used when no group is given.
                    group = "NONE";
                }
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
            if ( defender.anyPlayer)
            {
                // For "any" defender, the loop runs from 1 up to and including playerCountInGame. The
                // field defender is kept, so a later execute still sees anyPlayer.
                for (int i = 1; i <= ScriptService.playerCountInGame; i++)
                {
                    
                    PlayerNumber currentDefender = new PlayerNumber(i + "");
                    PlayerNumber[] pl = new PlayerNumber[] { defending };
                    if (defending.anyPlayer)
                    {
                        // An "any" defended player becomes the alive members of the team found for
                        // defending's playerIndex.
                        pl = getPlayersInSameTeamAlive(defending);
                    }
                    ScriptFunctions.DefendTowers(currentDefender, pl, amountPercentage, soldierType, lowThreatDistance, mediumThreatDistance, highThreatDistance, group, false);

                }
            } else
            {
                PlayerNumber[] pl = new PlayerNumber[] { defending };
                if (defending.anyPlayer)
                {
                    pl = getPlayersInSameTeamAlive(defending);
                }
                ScriptFunctions.DefendTowers(defender, pl, amountPercentage, soldierType, lowThreatDistance, mediumThreatDistance, highThreatDistance, group, false);
            }


            return true;
        }

        /// <summary>
        /// Returns the living players of p0's team as PlayerNumbers. When none are alive, the array
        /// is empty and DefendTowers receives an empty list.
        /// </summary>
        private PlayerNumber[] getPlayersInSameTeamAlive(PlayerNumber p0)
        {
            var team = GameData.Instance.playerFunctions.GetTeamBy((sbyte)p0.playerIndex);
            GameData.Instance.logger.Log(-1, ScriptService.className, "get players For Team: " + team);

            var playersInTeam = GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam(team).ToArray();
            List<PlayerNumber> alive = new List<PlayerNumber>();
            for (int i = 0; i < playersInTeam.Length; i++)
            {
                if (PlayerFunctions.IsAlive(playersInTeam[i]))
                {
                    // One is added to the team index to build the PlayerNumber, matching the
                    // 1-based numbers the execute loop passes in.
                    alive.Add(new PlayerNumber((playersInTeam[i] + 1) + ""));

                    GameData.Instance.logger.Log(-1, ScriptService.className, " add playerIndex inSameTeamAlive: " + playersInTeam[i]);
                }

            }
            return alive.ToArray();
        }
    }
}
