/*
 * Holds one named script condition and its actions; the last two fields cache the evaluation
 * result and the actions prepared from actions.
 */
using settlers_ai.s3.mapScriptModel.Actions;

namespace settlers_ai.s3.mapScriptModel
{
    public class Condition
    {
        public int id;
        public string name;
        public string conditionString;
        public ScriptAction[] actions;
        public bool evalAtActionOnly;

        //cached for faster evaluation
        public bool cachedEvaluationResult;
        public ScriptActionBase[] populatedActions;
    }
}
