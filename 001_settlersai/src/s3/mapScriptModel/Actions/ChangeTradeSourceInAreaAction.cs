/*
 * Switches the trade source mode for up to a given number of one player's buildings that match
 * type and construction state within an area, outside it when the name starts with "!", or on the
 * whole map when the area is unknown. parse stores the filters and the amount token. execute turns
 * the token into a number, asks buildingFunctions for the matching building indexes, and calls
 * gameApi.ChangeTradeSource on the first of them up to that number.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTradeSourceInAreaAction : ScriptActionBase
	{
		private PlayerNumber pl;
		private Polygon area;
		private BuildingType[] buildings;
		private byte onlyProductionBuildings;
		private ConstructionState[] constructionStates;
		private string variableOrAmount;
		private bool areaNegated;

		public override string isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_SOURCE_IN_AREA];
		}


		public override Boolean parse(string parameterString)
		{
			try
			{
				// Order: player, area, building types, construction states, amount or variable
				// name, mode; types and states are "|"-separated enum names.
				string[] param = ScriptFunctions.getParameters(parameterString);
				pl = new PlayerNumber(param[0]);
				// This inner catch only logs, leaving area null so the query spans the whole map
				// while parsing continues.
				try
				{
					areaNegated = param[1].StartsWith("!");
					if (areaNegated)
					{
						area = ScriptService.areaMap[param[1].Substring(1)];
					}
					else
					{
						area = ScriptService.areaMap[param[1]];
					}
				}
				catch (Exception)
				{
					GameData.Instance.logger.Log(-1, ScriptService.className,
						$"{param[1]} area does not exist. asume whole map");
				}

				// Any unknown type or state name makes Enum.Parse throw, and the outer catch then
				// fails the whole parse.
				string[] buildParam = param[2].Split('|');
				buildings = new BuildingType[buildParam.Length];
				for (int i = 0; i < buildParam.Length; i++)
				{
					buildings[i] = (BuildingType)Enum.Parse(typeof(BuildingType), buildParam[i]);
				}

				buildParam = param[3].Split('|');
				constructionStates = new ConstructionState[buildParam.Length];
				for (int i = 0; i < buildParam.Length; i++)
				{
					constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), buildParam[i]);
				}

				variableOrAmount = param[4];

				onlyProductionBuildings = (byte)(param[5] == "onlyProductionBuildings" ? 1 : 0);
			}
			catch (Exception e)
			{
				GameData.Instance.logger.Log(-1, ScriptService.className,
					$" parsing failed in: {isAction()} with: {parameterString} error: {e.StackTrace}");
				return false;
			}

			return true;
		}

		public override bool execute()
		{
			GameData.Instance.logger.Log(-1, ScriptService.className, $"get amount for: {variableOrAmount}");
			// The amount is resolved at execute time, so a variable gives its value at that
			// moment; a literal integer is tried first, then the variable map, and if both fail it
			// stays 0 and nothing changes.
			int amountToChange = 0;
			try
			{
				amountToChange = Int32.Parse(variableOrAmount);
			}
			catch (Exception)
			{
				try
				{
					amountToChange = ScriptService.variableMapFromGameNumber[variableOrAmount];
				}
				catch (Exception)
				{
					GameData.Instance.logger.Log(-1, ScriptService.className,
						$"cant get amount for: {variableOrAmount} no integer and nothing stored in variables");
				}
			}

			List<int> overlays = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates,
				areaNegated:areaNegated);

			// The loop stops at the smaller of match count and amount, e.g. 5 matches with amount
			// 2 changes the first two; negative indexes are skipped but still use up the amount.
			for (int i = 0; i < overlays.Count && i < amountToChange; i++)
			{
				if (overlays[i] >= 0)
				{
					Building b = GameData.Instance.buildingFunctions.GetBuilding(overlays[i]);
					GameData.Instance.logger.Log(-1, ScriptService.className,
						$"change TradeSource  to only production:{onlyProductionBuildings} building {overlays[i]} area negated {areaNegated} {b.type} at {b.center.x}/{b.center.y}");
					GameData.Instance.gameApi.ChangeTradeSource(overlays[i], onlyProductionBuildings);
				}
			}

			return true;
		}
	}
}
