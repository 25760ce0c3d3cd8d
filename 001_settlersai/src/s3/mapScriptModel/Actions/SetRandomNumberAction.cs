/*
 * Stores a random integer in a named number variable. parse reads the variable name and the two
 * bounds. Every execute draws a new value through gameApi.NextRandomInt and writes it into
 * ScriptService.variableMapFromGameNumber, where amount-based actions can read it by name.
 */
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SetRandomNumberAction : ScriptActionBase
    {
        private string variableName;
        
        private int min, max;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.SET_RANDOM_NUMBER];
        }




        public override bool parse(string parameterString)
        {
            try
            {
                // Fields: 0 variable name, 1 minimum, 2 maximum; a bound that is not an integer
                // makes parse return false.
                String[] ps = parameterString.Split(';');
                variableName = ps[0];
                min = Int32.Parse(ps[1]);
                max = Int32.Parse(ps[2]);
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsed Random Action with min: " + min + " max:" + max + " for:" + variableName);



            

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
            // The draw covers max-min values before the offset, so the result lies from min up to
            // max, not including max. For example, min 10 and max 12 give 10 or 11.
            int i = GameData.Instance.gameApi.NextRandomInt(max - min);
            i += min;
            GameData.Instance.logger.Log(-1, ScriptService.className, " execute Random Action with min: " + min + " max:" + max + " for:" + variableName + "result: "+i);
            // Overwrites any earlier value stored under the same name.
            ScriptService.variableMapFromGameNumber[variableName] = i;
            return true;
        }

       
    }
}
