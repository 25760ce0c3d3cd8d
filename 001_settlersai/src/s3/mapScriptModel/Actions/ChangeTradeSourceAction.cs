/*
 * Switches the trade source mode of a single building. parse resolves the point name to its
 * polygon right away, so the point must already exist in ScriptService.pointMap when parsing.
 * execute finds the building near that point's first coordinate and passes its index and a 0 or 1
 * flag to gameApi.ChangeTradeSource.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTradeSourceAction : ScriptActionBase
	{
		private Polygon pointOfBuilding;
		private byte onlyProductionBuildings;

		public override string isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_SOURCE];
		}


		public override Boolean parse(string parameterString)
		{
			try
			{
				string[] param = ScriptFunctions.getParameters(parameterString);
				pointOfBuilding = ScriptService.pointMap[param[0]];
				// The flag is 1 only for the exact string "onlyProductionBuildings"; any other
				// value gives 0.
				onlyProductionBuildings = (byte)(param[1] == "onlyProductionBuildings" ? 1 : 0);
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
			var overlay = GameData.Instance.buildingFunctions.GetBuildingIndexNearCoord(pointOfBuilding.points[0]);
			// First() throws when no building is near the coordinate, and execute has no catch.
			Building b = GameData.Instance.buildingFunctions.GetBuildingNearCoord(pointOfBuilding.points[0]).First();
			GameData.Instance.logger.Log(-1, ScriptService.className,
				$"CHANGE TRADE SOURCE:{b.type} to onlyProductionBuildings:{onlyProductionBuildings} playerindex:{b.owningPlayerIndex}");
			GameData.Instance.gameApi.ChangeTradeSource(overlay, onlyProductionBuildings);
			return true;
		}
	}
}
