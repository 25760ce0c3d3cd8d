/*
 * Parses a team argument: "Any" sets anyTeam and leaves teamNumber at -1. A number is clamped to
 * the valid team range with a warning; for example, 7 with four teams becomes 3, and -2 becomes 0.
 */
using System;
using settlers_ai.functions;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel {
    public class TeamNumber {
		public bool anyTeam;
		public int teamNumber = -1;

		public TeamNumber(string what, PlayerFunctions playerFunctions){
			anyTeam = what.Equals ("Any");
			if (!anyTeam) {
				teamNumber = int.Parse (what);
				int teamCount = playerFunctions.GetTeamCountInGame ();
				if (teamNumber < 0) {
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, 
						"WARNING teamIndex < 0. Assuming Team 0");
					teamNumber = 0;
				} else if (teamNumber >= teamCount) {
					teamNumber = teamCount-1;
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, 
						"WARNING teamIndex > "+(teamCount-1)+". Assuming Team "+(teamCount-1));
				}
			
			}
		}
	}
}
