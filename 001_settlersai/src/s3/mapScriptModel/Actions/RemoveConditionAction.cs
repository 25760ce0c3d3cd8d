/*
 * Script action that stores its raw parameter string and, when run, passes it together with
 * callingCondition to ScriptFunctions.removeCondition.
 */
using settlers_ai.functions;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class RemoveConditionAction : ScriptActionBase
    {
        String parameterString;
        /// <summary>
        /// Public and not set by parse. It has to be assigned from outside before execute,
        /// otherwise null is passed on.
        /// </summary>
        public String callingCondition;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.REMOVE_CONDITION];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                // Nothing here can throw, so parse returns true for any string, including an empty
                // one.
                this.parameterString = parameterString;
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
            
            ScriptFunctions.removeCondition(parameterString, callingCondition);
            return true;
        }
    }
}
