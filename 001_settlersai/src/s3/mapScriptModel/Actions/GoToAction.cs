/*
 * Script action that pairs a named condition with an action number and reports, when run, whether
 * that condition currently evaluates to true.
 */
using settlers_ai.functions;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class GoToAction : ScriptActionBase
    {
        public Int32 actionNumber;
        Condition condition;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.GO_TO];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                String[] tempParameters = parameterString.Split(';');
                // The action number in the script is 1-based and stored 0-based, so "Cond;3" gives
                // actionNumber 2.
                actionNumber = Int32.Parse(tempParameters[1]) - 1;
                // First throws when no condition has that name, which ends in a failed parse.
                condition = ScriptService.mapExt.conditions.First(val => val.name.Equals(tempParameters[0]));
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override Boolean execute()
        {

            // Returns exactly what evaluateCondition returns when called with its second argument
            // set to true.
            if (EvaluationFunctions.evaluateCondition(condition, true))
            {
                return true;
            }
            return false;

        }
    }
}
