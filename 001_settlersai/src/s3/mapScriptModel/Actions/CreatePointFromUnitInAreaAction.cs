/*
 * Creates a named map point at a blended position of a player's units of one type in an area.
 * parse reads the player, unit type, states, an amount, the area, the offsets, the point name and
 * an optional hit-point filter. The amount is either a number or a variable name. The area is
 * resolved at parse time and the amount at execute time. execute asks settlerFunctions for
 * matching unit indexes, reads their coordinates from the game data through an unsafe pointer and
 * writes the offset position into ScriptService.pointMap.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class CreatePointFromUnitInAreaAction : ScriptActionBase
    {
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CREATE_POINT_FROM_UNIT_IN_AREA];
        }
        SettlerType settlerType;
        PlayerNumber player;
        /// <summary>
        /// Held as ints because GetUnitsInArea takes the states as a list of ints.
        /// </summary>
        int[] states;
        Polygon area;
        int xOffset;
        int yOffset;
        string pointName;
        /// <summary>
        /// Kept as text so execute can resolve it either as a literal integer or as a key in
        /// variableMapFromGameNumber.
        /// </summary>
        string variableOrAmount;
        bool areaNegated = false;
        /// <summary>
        /// The defaults, operator '&gt;=' with 0 hp, apply when no hit-point filter is given.
        /// </summary>
        int hp = 0;
        string  hpOperator = ">=";
        public override bool parse(string parameterString)
        {
            try
            {
                
                var parameter = ScriptFunctions.getParameters(parameterString);

                player = new PlayerNumber(parameter[0]);
                settlerType = (SettlerType)Enum.Parse(typeof(SettlerType), parameter[1]);
                var arraystates = parameter[2].Split('|');
                states = new int[arraystates.Length];
                for (var c = 0; c < arraystates.Length; c++)
                {
                    states[c] = (int)(SettlerState)Enum.Parse(typeof(SettlerState), arraystates[c]);
                }
                variableOrAmount = parameter[3];
                try
                {
                    areaNegated = parameter[4].StartsWith("!");
                    if (areaNegated)
                    {
                        area = ScriptService.areaMap[parameter[4].Substring(1)];
                    }
                    else
                    {
                        area = ScriptService.areaMap[parameter[4]];
                    }
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, parameter[4] + " area does not exist. asume whole map");
                }
                xOffset = int.Parse(parameter[5]);
                yOffset = int.Parse(parameter[6]);
                pointName = parameter[7];

                // The filter takes two extra parameters, operator then value. A ninth parameter
                // without a tenth throws and fails the parse.
                if (parameter.Length > 8)
                {
                    hpOperator = parameter[8];
                    hp = int.Parse(parameter[9]);
                }



                
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + ex.StackTrace);
                return false;
            }


            return true;

        }
        public override unsafe bool execute()
        {

            GameData.Instance.logger.Log(-1, ScriptService.className, "Create Point:" + pointName + " at:" + settlerType.ToString() + " in Area: " + area?.name);

            var varibaleAmount = 0;
            try
            {
                // For example, "5" gives 5, while "myVar" fails int.Parse and is looked up in
                // variableMapFromGameNumber. If neither works, the amount stays 0 and execute
                // continues.
                varibaleAmount = int.Parse(variableOrAmount);
            }
            catch (Exception)
            {
                try
                {
                    varibaleAmount = ScriptService.variableMapFromGameNumber[variableOrAmount];
                }
                catch (Exception)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + variableOrAmount + " no integer and nothing stored in variables");
                }
            }


            var settlerIdxs = GameData.Instance.settlerFunctions.GetUnitsInArea(player, new SettlerType[] { settlerType }, area, varibaleAmount, states.ToList(),areaNegated,hpOperator,hp);
            // Finding no matching units is not a failure: the step returns true without writing a
            // point.
            if (settlerIdxs.Count == 0) { return true; }


            // int.MaxValue marks that no position is set yet, so the first settler seeds x and y.
            var x = int.MaxValue;
            var y = int.MaxValue;

            //avg position 
            for (var idx = 0; idx < settlerIdxs.Count; idx++)
            {
                // Dereferences the shared game data pointer, and settlerIdxs index into its
                // settlers array; this is why the method is unsafe.
                var settler = (*ScriptService.gameDataApi).settlers[settlerIdxs[idx]];

                if (x == int.MaxValue || y == int.MaxValue)
                {
                    x = settler.currentCoord.x;
                    y = settler.currentCoord.y;
                } else
                {

                    // Each later settler is blended in by halving with integer division, so later
                    // units weigh more than in a plain mean. For x coordinates 0, 10, 20 this
                    // gives 0, then (0+10)/2 = 5, then (5+20)/2 = 12.
                    x = (x + settler.currentCoord.x)/2;
                    y = (y + settler.currentCoord.y)/2;
                }
            }

            var pol = new Polygon();
            var p = new Point();
            p.name = pointName;
            p.x = x + xOffset;
            p.y = y + yOffset;
            pol.points = new Point[] { p };
            // Replaces any point already stored under pointName.
            ScriptService.pointMap[pointName] = pol;

            return true;


        }
    }
}
