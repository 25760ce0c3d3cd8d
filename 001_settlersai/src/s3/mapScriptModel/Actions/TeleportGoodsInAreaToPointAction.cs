/*
 * Teleports piles of chosen goods of a player from an area to a named script point. parse stores
 * the split parameters. execute resolves the amount and area, asks the pile functions for matching
 * piles up to that amount, and passes them with the target coordinate to teleportGoods.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;
using settlers_ai.functions;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel.Actions {
    public class TeleportGoodsInAreaToPointAction : ScriptActionBase {

		string areaName;
		PlayerNumber player;
		ItemType[] itemTypes;
		string amountOrVariable;
		string targetPoint;

		public override string isAction(){
			return ScriptAction.listOfActions[ScriptAction.TELEPORT_GOODS];
		}
		/// <summary>
		/// Pieces are player, area (optional leading "!"), item types joined by "|", amount or
		/// variable name, and target point name; a missing piece or unknown item name returns
		/// false.
		/// </summary>
		public override  bool parse(string parameterString){
			try{
				string[] pieces = parameterString.Split(';');
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parse Action: teleport:"+parameterString);

				player = new PlayerNumber (pieces [0]); 
				areaName = pieces[1];
				string[] itemNames = pieces [2].Split ('|');
				itemTypes = new ItemType[itemNames.Length];
				for (int i = 0; i < itemNames.Length; i++) {
					itemTypes [i] = (ItemType)Enum.Parse (typeof(ItemType), itemNames [i]);
				}
				amountOrVariable = pieces[3];
				targetPoint = pieces[4];
			}catch(Exception e){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parsing failed in: "+isAction()+" with: "+parameterString +" error: "+e.StackTrace);
				return false;
			}
			return true;
		}

		public override  bool execute(){
			// A literal integer is tried first, then the numeric variable map; otherwise the
			// amount stays 0.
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

			// A failed area lookup leaves area null and areaNegated as read from the name.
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

			// Only the first point of the target polygon is used as the destination.
			Polygon area2 = ScriptService.pointMap[targetPoint];

			List<int> list = GameData.Instance.pileFunctions.getPilesInArea(player,itemTypes,amount,area,areaNegated);
			GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"selected:"+list.Count+" teleport Goods in Area: "+area?.name+" for player: "+player.playerIndex+" goods: "+string.Join(",",itemTypes)+" amount:"+ amount);

			ScriptFunctions.teleportGoods (list, area2.points [0]);


			return true;
		}

	}
}
