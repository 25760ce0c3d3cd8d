/*
 * Resets the work radius of the building found near a named point. The building index is resolved
 * once in parse, from the first coordinate of that point in ScriptService.pointMap. execute only
 * passes the stored index to gameApi.ResetWorkRadius.
 */
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
   public class ResetWorkRadiusAction : ScriptActionBase
    {

    

        private int buildingIndex;



        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.RESET_WORK_RADIUS];
        }




        public override bool parse(string parameterString)
        {
            try
            {

                // The whole parameter string is used as the point name; it is not split.
                Polygon p = ScriptService.pointMap[parameterString];
                buildingIndex = GameData.Instance.buildingFunctions.GetBuildingIndexNearCoord(p.points[0]);

                // -1 means no building was found near the point; parse then fails without a log
                // line, unlike the exception path.
                if (buildingIndex == -1)
                {
                    return false;
                } 




            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;



        }



        public override bool execute()   {


            GameData.Instance.gameApi.ResetWorkRadius(buildingIndex);
            return true;
        }




        }
}
