/*
 * Enables or disables the building nearest a named point. parse keeps the point and the status
 * word. execute finds the building index near the point's first coordinate and calls
 * gameApi.ChangeBuildingStatus. It passes true when the word is "enabled" in any letter case and
 * false for any other word.
 */
using settlers_ai.common;
using System;
using System.Linq;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class ChangeBuildingStatusAction : ScriptActionBase
    {
        Polygon p;
        string buildingStatus;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_BUILDING_STATUS];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = ScriptFunctions.getParameters( parameterString );
                this.p = ScriptService.pointMap[sParts[0]]; 
                this.buildingStatus = sParts[1];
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
            // The building fetched with First supplies the type and center for the log only. A
            // negative index skips the API call.
            var index = GameData.Instance.buildingFunctions.GetBuildingIndexNearCoord(p.points[0]);
            var building = GameData.Instance.buildingFunctions.GetBuildingNearCoord(p.points[0]).First();
            GameData.Instance.logger.Log(-1, ScriptService.className, "changeStatus " + buildingStatus + " building " + index + " " + building.type + " at " + building.center.x + "/" + building.center.y + " stop:" + buildingStatus.ToLower().Equals("enabled"));
            if (index >= 0)
            {
                // ToLower makes the comparison case-insensitive: "Enabled" gives true, while
                // "disabled" or any other text gives false.
                GameData.Instance.gameApi.ChangeBuildingStatus(index, this.buildingStatus.ToLower().Equals("enabled"));
            }
            return true;
        }
    }
}
