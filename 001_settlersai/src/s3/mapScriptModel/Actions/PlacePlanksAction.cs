/*
 * Places a plank from finished shipyards or landing places of a player toward the nearest water
 * tile. parse stores the player, area name, amount text and building filter. execute resolves area
 * and amount when it runs, so variables set after parsing are seen, and it places at most one
 * plank per call.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;
using settlers_ai.functions;
using System.Collections.Generic;
using System.Linq;
namespace settlers_ai.s3.mapScriptModel.Actions {
    public class PlacePlanksAction : ScriptActionBase {

		BuildingType[] buildings;
		string variableOrAmount;
		string areaName;
		PlayerNumber pl;
		bool areaNegated;

		public override string isAction(){
			return ScriptAction.listOfActions[ScriptAction.PLACE_PLANKS];
		}
		/// <summary>
		/// Pieces are player, area, amount or variable name, and building types joined by "|"; an
		/// unknown type name throws and returns false.
		/// </summary>
		public override  bool parse(string parameterString){
			try{
				string[] pieces = ScriptFunctions.getParameters(parameterString);
				pl = new PlayerNumber (pieces [0]);
				areaName = pieces [1];
				variableOrAmount = pieces [2];
				// Building types are separated by "|". If Any appears anywhere, the whole list
				// becomes Shipyard and LandingPlace.
				string[] buildingNames = pieces [3].Split ('|');
				buildings = new BuildingType[buildingNames.Length];
				for (int i = 0; i < buildingNames.Length; i++) {
					buildings [i] = (BuildingType)Enum.Parse (typeof(BuildingType), buildingNames [i]);
				}
				if (buildings.Contains (BuildingType.Any)) {
					buildings = new BuildingType[] {BuildingType.Shipyard, BuildingType.LandingPlace};
				}
			}catch(Exception e){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parsing failed in: "+isAction()+" with: "+parameterString +" error: "+e.StackTrace);
				return false;
			}
			return true;

		}

		public override  bool execute(){
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"get amount for: "+variableOrAmount);
			Polygon area = null;
			// A leading "!" negates the area; on a failed lookup area stays null and areaNegated
			// keeps the value read from the name.
			try {
				areaNegated = areaName.StartsWith ("!");
				if (areaNegated) {
					area = ScriptService.areaMap [areaName.Substring (1)];
				} else {
					area = ScriptService.areaMap [areaName];
				}
			} catch (Exception){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, areaName+" area does not exist. assume whole map");
			}

			// A literal integer is tried first, then the numeric variable map; if both fail the
			// amount is 0 and the loop below does nothing.
			int amount = 0;
			try{
				amount = int.Parse (variableOrAmount);
			}catch(Exception){
				try{
					amount = ScriptService.variableMapFromGameNumber [variableOrAmount];
				}catch(Exception){
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"cant get amount for: "+variableOrAmount+" no integer and nothing stored in variables");
				}
			}

			// Only buildings in the Completed construction state are selected.
			List<int> list = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area,pl,buildings, new ConstructionState[]{ConstructionState.Completed}, areaNegated);
			// Walks at most amount buildings and skips negative indexes. Buildings with no water
			// in reach are logged and passed over, and the method returns after the first plank.
			// Example: with amount 3 and list 5, 8, where building 5 has no water, the plank goes
			// to building 8 and the call ends.
			for(int i = 0; i < list.Count && i < amount;i++){
				if (list [i] >= 0) {
					Building b = GameData.Instance.buildingFunctions.GetBuilding (list [i]);
					Coord? landingCoord = ScriptFunctions.ClosestCoordAtWater (b.center);
					if(landingCoord.HasValue){
						GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, "Place Plank for building "+list[i]+" "+b.type+" at "+b.center.x+"/"+b.center.y+" to: "+landingCoord.Value.x+"/"+landingCoord.Value.y);
						if (list [i] >= 0)GameData.Instance.gameApi.PlacePlank (list [i], landingCoord.Value.x, landingCoord.Value.y);
						return true;
					} else {
						GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, "Cant Place Plank for building "+list[i]+" "+b.type+" at "+b.center.x+"/"+b.center.y+" No Water in reach");
					}

				}
			}
			return true;
		}

	}
}
