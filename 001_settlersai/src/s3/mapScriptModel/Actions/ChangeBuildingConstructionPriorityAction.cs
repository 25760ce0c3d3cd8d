/*
 * Looks up a named point, finds the building index near its first coordinate and asks gameApi to
 * change that building's construction priority. parse reads the point name and an integer priority
 * through ScriptFunctions.getParameters. execute logs the building and then calls
 * ChangeBuildingConstructionPriority, casting the priority to ushort.
 */
using settlers_ai.common;
using System;
using System.Linq;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class ChangeBuildingConstructionPriorityAction : ScriptActionBase
    {
        int prio;
        Polygon p;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_CONSTRUCTION_PRIORITY];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = ScriptFunctions.getParameters(parameterString);
                this.p = ScriptService.pointMap[sParts[0]];
                this.prio = Int32.Parse(sParts[1]);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + this.isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override bool execute()
        {
            // Both lookups use points[0] of the stored polygon. The building fetched with First is
            // used only for the log line, and a negative index skips the API call.
            var index = GameData.Instance.buildingFunctions.GetBuildingIndexNearCoord(p.points[0]);
            var building = GameData.Instance.buildingFunctions.GetBuildingNearCoord(p.points[0]).First();
            GameData.Instance.logger.Log(-1, ScriptService.className, "set Priority " + prio + " to building " + index + " " + building.type + " at " + building.center.x + "/" + building.center.y);
            if (index >= 0)
            {
                // The int priority is cast to ushort here, while parse accepts any Int32 value.
                GameData.Instance.gameApi.ChangeBuildingConstructionPriority(index, (ushort)this.prio);
            }
            return true;
        }
    }
}
