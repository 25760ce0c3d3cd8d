/*
 * Redirects the trade target of one building to a fixed point. parse resolves the building's
 * location from ScriptService.areaMap and the target from ScriptService.pointMap, so both must
 * exist when parsing. execute takes the first coordinate of each, finds the building near the
 * first, and passes the target's coordinates cast to ushort to gameApi.ChangeTradeTarget.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTradeTargetAction : ScriptActionBase
	{
		private Polygon pointOfBuilding;
		private Polygon pointTarget;

		public override string isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_TARGET];
		}

		public override Boolean parse(string parameterString)
		{
			try
			{
				string[] param = ScriptFunctions.getParameters(parameterString);
				pointOfBuilding = ScriptService.areaMap[param[0]];
				pointTarget = ScriptService.pointMap[param[1]];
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
				$"ChangeTradeTarget:{b.type} to x:{(ushort)pointTarget.points[0].x} y:{(ushort)pointTarget.points[0].y} playerindex:{b.owningPlayerIndex}");
			GameData.Instance.gameApi.ChangeTradeTarget(overlay, (ushort)pointTarget.points[0].x, (ushort)pointTarget.points[0].y);
			return true;
		}
	}
}
