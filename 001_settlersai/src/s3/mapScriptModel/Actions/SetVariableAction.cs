/*
 * Assigns a value to a named script variable. parse splits the line into a target name and a
 * source; a source that parses as an integer is kept as a number, and anything else as text.
 * execute writes numbers into ScriptService.variableMapFromGameNumber and text into
 * variableMapFromGameString. Sources ending in "()" take a separate path.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SetVariableAction : ScriptActionBase
    {
        private String whatName;
        private String withName;
        /// <summary>
        /// int.MinValue marks "no number parsed"; execute uses it to choose between the number
        /// branch and the text branch.
        /// </summary>
        private int parsedNumber = int.MinValue;
    
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.SET_VARIABLE];
        }




        public override bool parse(string parameterString)
        {
            try
            {
                String[] ps = parameterString.Split(';');
                // Reset on each parse so a number from an earlier line does not carry into a line
                // whose source is text.
                parsedNumber = int.MinValue;
                whatName = ps[0];
                // and try to parse the value:
                 try
                {
                    parsedNumber = Int32.Parse(ps[1]);
                } catch (Exception e)
                {
                    withName = ps[1];
                }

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
            if (parsedNumber != Int32.MinValue)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " set number Value at " + whatName + " with " + parsedNumber);
                ScriptService.variableMapFromGameNumber[whatName] = parsedNumber;

            } else
            {

                // For a source ending in "()", the first parameter returned by
                // ScriptFunctions.getParameters is stored as a number if it parses, otherwise as
                // text.
                if (withName.EndsWith("()"))
                {

                    string[] param = ScriptFunctions.getParameters(withName);
                    
                    try
                    {

                        ScriptService.variableMapFromGameNumber[whatName] = Int32.Parse(param[0]);
                  
                    }
                    catch (Exception e)
                    {
                        ScriptService.variableMapFromGameString[whatName] = param[0];
                    }
                    GameData.Instance.logger.Log(-1, ScriptService.className, " set String Value From Function at " + whatName + " with " + param[0]);

                } else
                {
                    // Plain text is stored unchanged under the target name.
                    ScriptService.variableMapFromGameString[whatName] = withName;
                    GameData.Instance.logger.Log(-1, ScriptService.className, " set String Value at " + whatName + " with " + withName);

                }
            }

            return true;
        }
    }
}
