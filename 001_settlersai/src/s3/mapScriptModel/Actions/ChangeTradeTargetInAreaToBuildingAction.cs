/*
 * For up to a given number of one player's matching buildings in an area, sets each one's trade
 * target to the center of the nearest building of a chosen type owned by a target player, shifted
 * by fixed offsets. parse reads the source filters as the in-area trade source action does, then
 * the target player, target type and the two offsets. execute resolves the amount at run time,
 * lists the source buildings, and for each one searches the target candidates anew before calling
 * gameApi.ChangeTradeTarget.
 */
using System;
using System.Collections.Generic;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTradeTargetInAreaToBuildingAction : ScriptActionBase
	{
		private PlayerNumber pl;
		private Polygon area;
		private BuildingType[] buildings;
		private ConstructionState[] constructionStates;
		private string amountOrVariable;

		private PlayerNumber plTarget;
		private BuildingType targetBuilding;
		private int xOffset;
		private int yOffset;
		private bool areaNegated;

		public override string isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_TARGET_IN_AREA_TO_BUILDING];
		}


		public override Boolean parse(string parameterString)
		{
			try
			{
				// Order: player, area, types, states, amount or variable, target player, target
				// type, x offset, y offset; a non-integer offset fails the parse.
				string[] param = ScriptFunctions.getParameters(parameterString);
				pl = new PlayerNumber(param[0]);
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

				amountOrVariable = param[4];
				// target
				plTarget = new PlayerNumber(param[5]);
				targetBuilding = (BuildingType)Enum.Parse(typeof(BuildingType), param[6]);
				xOffset = Int32.Parse(param[7]);
				yOffset = Int32.Parse(param[8]);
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
			GameData.Instance.logger.Log(-1, ScriptService.className, $"get amount for: {amountOrVariable}");
			// A literal integer is tried first, then the variable map; if both fail the amount
			// stays 0 and no building is changed.
			int amountToChange = 0;
			try
			{
				amountToChange = Int32.Parse(amountOrVariable);
			}
			catch (Exception)
			{
				try
				{
					amountToChange = ScriptService.variableMapFromGameNumber[amountOrVariable];
				}
				catch (Exception)
				{
					GameData.Instance.logger.Log(-1, ScriptService.className,
						$"cant get amount for: {amountOrVariable} no integer and nothing stored in variables");
				}
			}

			List<int> overlays = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates, areaNegated:areaNegated);

			for (int i = 0; i < overlays.Count && i < amountToChange; i++)
			{
				if (overlays[i] >= 0)
				{
					Building b = GameData.Instance.buildingFunctions.GetBuilding(overlays[i]);
					GameData.Instance.logger.Log(-1, ScriptService.className,
						$"building change trade target {overlays[i]} {b.type} at {b.center.x}/{b.center.y}");

					// search for nearest target building
					List<int> targetBuildings = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(null,
						plTarget, new BuildingType[1] { targetBuilding }, new ConstructionState[1] { ConstructionState.Any }, areaNegated: areaNegated);
					// Linear minimum search; the strict comparison keeps the first candidate when
					// two are equally near.
					int minDistance = Int32.MaxValue;
					Building? buildingNearest = null;
					foreach (var targetBu in targetBuildings)
					{
						Building tBuilding = GameData.Instance.buildingFunctions.GetBuilding(targetBu);
						int distance = Utilities.GetDistance(b.center, tBuilding.center);
						if (distance < minDistance)
						{
							minDistance = distance;
							buildingNearest = tBuilding;
						}
					}

					// With no candidates the nullable stays empty and this source is skipped,
					// though it still uses up the amount.
					if (!buildingNearest.HasValue)
					{
						GameData.Instance.logger.Log(-1, ScriptService.className, "no target found. skipping ");
						continue;
					}
					// Offsets are added to the center before the ushort cast, so center x 100 with
					// offset -3 gives 97, while a negative sum wraps into a large value.
					GameData.Instance.logger.Log(-1, ScriptService.className, $"set to:{(ushort)(buildingNearest.Value.center.x + xOffset)} {(ushort)(buildingNearest.Value.center.y + yOffset)}");

					GameData.Instance.gameApi.ChangeTradeTarget(overlays[i], (ushort)(buildingNearest.Value.center.x + xOffset), (ushort)(buildingNearest.Value.center.y + yOffset));
				}
			}

			return true;
		}
	}
}
