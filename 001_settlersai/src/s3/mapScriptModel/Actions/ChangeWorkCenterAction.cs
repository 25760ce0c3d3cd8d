/*
 * Reads a script action that takes two named points: it finds the building nearest the first and
 * sets that building's work center to the first coordinate of the second.
 */
using System;
using System.Linq;
using settlers_ai.functions;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeWorkCenterAction : ScriptActionBase
	{
		private Polygon pointBuilding;
		private Polygon pointWorkcenter;

		public override String isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_WORK_CENTER];
		}

		public override bool parse(String parameterString)
		{
			try
			{
				String[] split = ScriptFunctions.getParameters(parameterString);
				// Both names must exist in ScriptService.pointMap; a missing key throws and parse
				// returns false.
				pointBuilding = ScriptService.pointMap[split[0]];
				pointWorkcenter = ScriptService.pointMap[split[1]];
			}
			catch (Exception e)
			{
				GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
				return false;
			}

			return true;
		}

		public override bool execute()
		{
			// A negative index means no building was found, and execute returns false without
			// calling the game.
			int building = GameData.Instance.buildingFunctions.GetBuildingIndexNearCoord(pointBuilding.points[0]);
			if (building < 0)
			{
				return false;
			}
			// Fetched only for the log line; its type and center are reported next to the new
			// target.
			var buildingObj = GameData.Instance.buildingFunctions.GetBuildingNearCoord(pointBuilding.points[0]).First();
			GameData.Instance.logger.Log(-1, ScriptService.className,
				"change Workcenter to " + pointWorkcenter.name + " building " + building + " " + buildingObj.type.ToString()
				+ " at " + buildingObj.center.x + "/" + buildingObj.center.y + " to: " + pointWorkcenter.points[0].x + "/" + pointWorkcenter.points[0].y);

			if (building >= 0)
			{
				// Only the first point of each named polygon is used, and the target is cast to
				// ushort.
				GameData.Instance.gameApi.ChangeWorkCenter(building, (ushort)pointWorkcenter.points[0].x, (ushort)pointWorkcenter.points[0].y);
				return true;
			}

			return false;
		}
	}
}
