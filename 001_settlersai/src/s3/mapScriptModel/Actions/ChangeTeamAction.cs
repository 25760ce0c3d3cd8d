/*
 * Moves a player into another team by writing the team number straight into the player's record in
 * the game data through the unsafe gameDataApi pointer. parse builds a PlayerNumber from the first
 * field and a TeamNumber from the second field together with GameData.Instance.playerFunctions.
 * execute does nothing when the player number stands for any player.
 */
using settlers_ai.common;
using System;
using settlers_ai.services;


namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeTeamAction : ScriptActionBase
    {
        PlayerNumber player;
        TeamNumber team;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_TEAM];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = parameterString.Split(';');
                this.player = new PlayerNumber(sParts[0]);
                this.team = new TeamNumber(sParts[1], GameData.Instance.playerFunctions);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + this.isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            GameData.Instance.logger.Log(-1, ScriptService.className, " parse chatText ok");
            return true;
        }

        public override bool execute()
        {
            // A single team change needs one concrete player index, so the any-player form is
            // skipped and still returns true.
            if (!player.anyPlayer)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "UNSAFE change team of playerindex: " + player.playerIndex + " with Team:" + ScriptService.gameDataApi->players[player.playerIndex].team + "to teamIndex" + team.teamNumber);
                // The write bypasses gameApi and goes directly into players[playerIndex], with the
                // team number cast to uint.
                ScriptService.gameDataApi->players[this.player.playerIndex].team = (uint)team.teamNumber;
            }
            return true;
        }
    }
}
