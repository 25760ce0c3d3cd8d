/*
 * Appends a blocker entry naming a building type to the building queues of the matching players.
 * parse stores the player, race filter and building type; execute adds one entry per matching
 * queue and always returns true.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;
using settlers_ai.functions;
namespace settlers_ai.s3.mapScriptModel.Actions {
    public class WaitForBuildingInQueueToFinsihAction : ScriptActionBase {
		PlayerNumber player;
		Race faction;
		BuildingType buildingType;

		public override string isAction(){
			return ScriptAction.listOfActions[ScriptAction.WAIT_FOR_BUILDING_QUEUE_TO_FINISH];
		}
		public override  bool parse(string parameterString){
			try{
				string[] pieces = ScriptFunctions.getParameters(parameterString);
				player = new PlayerNumber(pieces[0]);
				faction = (Race) Enum.Parse(typeof(Race), pieces[1]);
				buildingType = (BuildingType) Enum.Parse(typeof(BuildingType), pieces[2]);
			}catch(Exception e){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parsing failed in: "+isAction()+" with: "+parameterString +" error: "+e.StackTrace);
				return false;
			}
			return true;
		}

		public override  bool execute(){
			// For Any player every queue index is tried, and index i is used as the player number
			// when comparing its race; Race.Any skips the race check.
			if (player.anyPlayer) {
				for (int i = 0; i < ScriptService.buildingQueue.Length; i++) {
					if (faction==Race.Any || faction == GameData.Instance.playerFunctions.GetPlayerFaction ((sbyte)i)) {
						BuildingInQueue blocker = new BuildingInQueue ();
						blocker.blocker = buildingType;
						ScriptService.buildingQueue [i].buildings.Add (blocker);
					  }
				 }
			} else {
				// A single player is only served when its index lies in 0 to 19 and its race
				// matches; otherwise nothing is added and the case is logged.
				if (player.playerIndex >= 0 && player.playerIndex < 20 && (faction==Race.Any || faction == GameData.Instance.playerFunctions.GetPlayerFaction ((sbyte)player.playerIndex))) {
					BuildingInQueue blocker = new BuildingInQueue ();
					blocker.blocker = buildingType;
					ScriptService.buildingQueue [player.playerIndex].buildings.Add (blocker);
				}else {
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, "Cannot add ADDBUILDINGTOQUEUEBYEXPANSIONRESOURCE for player:"+player.playerIndex +" "+faction);
				}
			}
			// The count is printed only when playerIndex lies inside the queue array; otherwise
			// "no" is logged.
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, "finished adding blocker by building to Player:"+player.playerIndex+" now has " + (player.playerIndex >= 0 && player.playerIndex < ScriptService.buildingQueue.Length ? ScriptService.buildingQueue[player.playerIndex].buildings.Count.ToString() : "no") + " items in queue");

			return true;
		}

	}
}
