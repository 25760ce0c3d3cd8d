/*
 * Moves a script-selected set of a player's units onto a ferry by writing directly into the game's
 * settler array. parse splits the parameter string once and stores the filters in fields. execute
 * resolves the amount and the area, then selects matching units and ferries through
 * GetUnitsInArea. It then moves every selected unit to the first ferry found.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;
using settlers_ai.functions;
using System.Collections.Generic;
using System.Linq;
namespace settlers_ai.s3.mapScriptModel.Actions {
    public class AddUnitsToShipFromAreaAction : ScriptActionBase {

		/// <summary>
		/// Area name as given; a leading "!" marks the area as negated and is stripped before the
		/// lookup in execute.
		/// </summary>
		string areaName;
		PlayerNumber player;
		SettlerType[] settlerTypes;
		string hpOperator = ">=";
		int hp;
		SettlerState[] settlerStates;
		string amountOrVariable;

		public override string isAction(){
			return ScriptAction.listOfActions[ScriptAction.ADD_UNITS_TO_SHIP_FROM_AREA];
		}
		/// <summary>
		/// Expects seven semicolon-separated pieces: area, player, settler types joined by "|", hp
		/// operator, hp value, settler states joined by "|", and amount or variable name. A missing
		/// piece or an unknown enum name throws inside the try, is logged and returns false.
		/// </summary>
		public override  bool parse(string parameterString){
			try{
				string[] pieces = parameterString.Split(';');
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " run Action: teleport:"+parameterString);


				areaName = pieces[0];
				player = new PlayerNumber (pieces [1]);
			 	string[] settlerTypesStr = pieces [2].Split ('|');
				settlerTypes = new SettlerType[settlerTypesStr.Length];
				for (int i = 0; i < settlerTypesStr.Length; i++) {
					settlerTypes [i] = (SettlerType)Enum.Parse (typeof(SettlerType), settlerTypesStr [i]);
				}
				hpOperator = pieces [3];
				hp = int.Parse (pieces [4]);
				string[] settlerStatesStr = pieces [5].Split ('|');
				settlerStates = new SettlerState[settlerStatesStr.Length];
				for (int i = 0; i < settlerStatesStr.Length; i++) {
					settlerStates [i] = (SettlerState)Enum.Parse (typeof(SettlerState), settlerStatesStr [i]);
				}

				amountOrVariable = pieces[6];
			}catch(Exception e){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parsing failed in: "+isAction()+" with: "+parameterString +" error: "+e.StackTrace);
				return false;
			}
			return true;
		}

		public override unsafe bool execute(){
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"UNSAFE FUNCTION! execute action to add units on to ships");
			// The amount is a literal integer or, failing that, a key in the numeric variable map;
			// if both fail it stays 0 and is still passed on.
			int amount = 0;
			try{
				amount = int.Parse (amountOrVariable);
			}catch(Exception){
				try{
					amount = ScriptService.variableMapFromGameNumber [amountOrVariable];
				}catch(Exception){
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"cant get amount for: "+amountOrVariable+" no integer and nothing stored in variables");
				}
			}
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"amount parsed");
			// If the area lookup fails, area stays null and areaNegated keeps the value read from
			// the name.
			Polygon area = null;
			bool areaNegated = false;
			try {
				areaNegated = areaName.StartsWith ("!");
				if (areaNegated) {
					area = ScriptService.areaMap [areaName.Substring (1)];
				} else {
					area = ScriptService.areaMap [areaName];
				}
			} catch (Exception){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " area does not exist. asume whole map");
			}
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"area parsed");
			// A state list that contains Any is replaced by null, so the state filter is passed as
			// null rather than as a list of numbers.
			List<int> states = new List<int> ();
			if (settlerStates.Contains (global::settlers_ai.s3.api.SettlerState.Any)) {
				states = null;
			} else {
				foreach (SettlerState state in settlerStates) {
					states.Add ((int)state);
				}
			}

			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"about to select settlers");

			List<int> list = GameData.Instance.settlerFunctions.GetUnitsInArea(player,settlerTypes,area,amount,states,areaNegated,hpOperator,hp);
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"about to select ships");

			// Ferries are searched with no area, a cap of 999 and the same state and hp filters as
			// the units.
			List<int> shipList = GameData.Instance.settlerFunctions.GetUnitsInArea(player,new SettlerType[]{SettlerType.ShipFerry},null,999,states,false,hpOperator,hp);
			
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"selected settlers:"+list.Count+" moveUnits in Area: "+area?.name+" for player: "+player.playerIndex+" settler: "+string.Join(",",settlerTypes)+" amount:"+ amount + " state: "+ string.Join(",",settlerStates));
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"ships:" + shipList.Count+" ");
			// If no ferry matches, nothing is moved. Every unit goes
			// to the first ferry.
			if (shipList.Count == 0) {
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"no ferry found for player: "+player.playerIndex);
				return false;
			}
			Settler origShip = ScriptService.gameDataApi->settlers [shipList [0]];
			foreach (int builderId in list) {
				Settler b = ScriptService.gameDataApi->settlers[builderId];
				// The unit's old tile loses its settler index before the coordinates change.
				// Example: a ferry at 100/50 with target 120/40 gives the unit current 100/56 and
				// target 120/46.
				GameData.Instance.mapView.GetTilePointer(b.currentCoord.x, b.currentCoord.y)->settlerIndex = 0;
				ScriptService.gameDataApi->settlers [builderId].currentCoord.x = origShip.currentCoord.x;
				ScriptService.gameDataApi->settlers [builderId].currentCoord.y = (ushort)(origShip.currentCoord.y+6);
				ScriptService.gameDataApi->settlers [builderId].targetCoord.x = origShip.targetCoord.x;
				ScriptService.gameDataApi->settlers [builderId].targetCoord.y = (ushort)(origShip.targetCoord.y+6);
				ScriptService.gameDataApi->settlers [builderId].currentState = (ushort)settlers_ai.s3.api.SettlerState.UNIT_ON_FERRY;
			}
			return true;
		}

	}
}
