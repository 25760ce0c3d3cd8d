/*
 * Defines a named four-corner area around an existing named point. parse reads the point name, the
 * new area name, and integer width and height. execute builds the corners from the first
 * coordinate of the point and stores the result under the new name. If the point is unknown, it
 * logs an error instead.
 */
using System;
using System.Linq;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class CreateAreaAroundPointAction     : ScriptActionBase
    {
        private string pointName;
        private string areaName;

        int xOffset;
        int yOffset;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CREATE_AREA_AROUND_POINT];
        }

        /// <summary>
        /// A width or height that is not an integer makes int.Parse throw, and parse then returns
        /// false.
        /// </summary>
        public override bool parse(string parameterString)
        {
            try
            {
                string[] para = parameterString.Split(';');
                /*
                 * $arg[0] point_name
                 * $arg[1] area_name
                 * $arg[2] w
                 * $arg[3] h
                 */

                GameData.Instance.logger.Log(-1, ScriptService.className, " parse Action: ACTION_CreateAreaFromPoint:" + parameterString);
                pointName = para[0];
                areaName = para[1];
                xOffset = int.Parse(para[2]);
                yOffset = int.Parse(para[3]);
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
            GameData.Instance.logger.Log(-1, ScriptService.className, "Create Area: " + areaName + " from point:" + pointName + " width:" + xOffset + " height:" + yOffset);
            // An unknown point name only logs an error. The action still returns true, and no area
            // is created.
            if (ScriptService.pointMap.ContainsKey(pointName))
            {
                // Only the first coordinate of the stored point is used as the centre.
                var point = ScriptService.pointMap[pointName];
                var p1 = new Point();
                p1.name = "topLeft";
                // Half sizes use integer division plus one tile of margin; for a point at 100/100
                // with width 10 and height 6 the corners are TL 94/96, TR 106/96, BR 110/104 and
                // BL 98/102.
                p1.x = point.points[0].x - (xOffset / 2) - 1;
                p1.y = point.points[0].y - (yOffset / 2) - 1;

                var p2 = new Point();
                p2.name = "topRight";
                p2.x = point.points[0].x + (xOffset / 2)+1;
                p2.y = point.points[0].y - (yOffset / 2) - 1;

                var p4 = new Point();
                p4.name = "bottomLeft";
                // The bottom corners are shifted right by half the height plus one, so the shape
                // leans to the right rather than forming an upright rectangle.
                p4.x = point.points[0].x - (xOffset / 2) - 1 + (yOffset / 2) + 1;
                p4.y = point.points[0].y + (yOffset / 2) - 1;


                var p3 = new Point();
                p3.name = "bottomRight";
                p3.x = point.points[0].x + (xOffset / 2)+1+(yOffset / 2) + 1;
                p3.y = point.points[0].y + (yOffset / 2)+1;

                var area = new Polygon();
                area.name = areaName;
                area.type = Polygon.TYPE_AREA;
                // Corners are listed in the order TL, TR, BR, BL so they trace the outline in
                // sequence.
                area.points = new Point[] { p1, p2, p3,p4 };
                GameData.Instance.logger.Log(-1, ScriptService.className, "create new area with points: TL: "+p1.x+"/"+p1.y+ " TR: "+p2.x+"/"+p2.y+ " BR: "+p3.x+"/"+p3.y+ " BL: "+p4.x+"/"+p4.y+ " ");
                // The area is written into pointMap under areaName, replacing any entry already
                // stored under that name.
                ScriptService.pointMap[areaName] = area;

            }
            else
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "Error. point does not exist ");
            }
            return true;
        }
    }
}
