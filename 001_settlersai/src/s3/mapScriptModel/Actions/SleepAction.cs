/*
 * Script action that pauses the rest of a condition's action list for a number of game seconds.
 * execute finds the condition named in conditionName and registers a new trigger that becomes true
 * once game time passes the current time plus the sleep duration. It then points the condition at
 * that trigger and cuts off every action up to and including this one. parse only reads the
 * duration, so i and conditionName are public and must be set before execute.
 */
using settlers_ai.functions;
using settlers_ai.services;
using System;
using System.Diagnostics;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SleepAction : ScriptActionBase
    {
        Int32 sleepFor;
        /// <summary>
        /// Position of this action inside its condition's action arrays. Everything from i + 1
        /// onward is kept.
        /// </summary>
        public int i;
        public String conditionName;
        String parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.SLEEP];
        }

        public override Boolean parse(String parameterString)
        {
            GameData.Instance.logger.Log(-1, ScriptService.className, " about to parse sleep: " + parameterString);
            try
            {
                this.parameterString = parameterString;
                sleepFor = Int32.Parse(parameterString);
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

            GameData.Instance.logger.Log(-1, ScriptService.className, " about to exec sleep: " + parameterString);
            for (int j = 0; j<ScriptService.mapExt.conditions.Length;j++)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "check condition: "+ ScriptService.mapExt.conditions[j].name);
                if (ScriptService.mapExt.conditions[j].name == conditionName)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "modify trigger for condition: " + ScriptService.mapExt.conditions[j].name);
                    Trigger t = new Trigger();
                    // The name combines the condition, the position and the current milliseconds,
                    // so repeated sleeps of one condition normally get distinct keys.
                    t.name = ScriptService.mapExt.conditions[j].name+"_"+ i + "_sleepTriger-"+ Utilities.CurrentTimeMillis();
                    t.conditionVariable = Trigger.listOfTriggers[Trigger.GAMETIMEINSECONDS];
                    t.operatorSign = ">";
                    t.parameters = "";
                    // Example: game time 300 and sleepFor 60 give the comparing value "360", so
                    // the trigger holds once game time exceeds 360 seconds.
                    t.comparingValue = ((GameData.Instance.playerFunctions.GetGameTimeSeconds() + sleepFor) + "");
                    if (ScriptService.variableMap.ContainsKey(t.name))
                    {
                        GameData.Instance.logger.Log(-1, ScriptService.className, "Contains key " + t.name + " already. overwritting! WARNING!");
                    }
                    // An existing entry with the same name is replaced after the warning.
                    ScriptService.variableMap[t.name] = t;
                    GameData.Instance.logger.Log(-1, ScriptService.className, " created Trigger: " + t.name + " with comparing value:" + t.comparingValue);
                    GameData.Instance.logger.Log(-1, ScriptService.className, "sleep until:" + (GameData.Instance.playerFunctions.GetGameTimeSeconds() + sleepFor) + " sleep! for " + parameterString + " seconds skip action: current pos:" + i + " new length:" + (ScriptService.mapExt.conditions[j].actions.Length - (i + 1)) + " on Condition: " + conditionName+" on trigger "+t.name);
                    // The condition now waits on the new trigger name instead of its former
                    // condition string.
                    ScriptService.mapExt.conditions[j].conditionString = t.name;
                    // Example: 5 actions and i = 1 keep the 3 actions at positions 2 to 4. Both
                    // arrays are cut with the same offsets, so actions and populatedActions stay
                    // aligned.
                    ScriptService.mapExt.conditions[j].actions = Utilities.SubArray<ScriptAction>(ScriptService.mapExt.conditions[j].actions,i+1, ScriptService.mapExt.conditions[j].actions.Length - (i + 1));
                    ScriptService.mapExt.conditions[j].populatedActions = Utilities.SubArray<ScriptActionBase>(ScriptService.mapExt.conditions[j].populatedActions, i+1, ScriptService.mapExt.conditions[j].populatedActions.Length - (i+1));
                    return true;
                }
            }
            GameData.Instance.logger.Log(-1, ScriptService.className, "failed to sleep could not find condition: " + conditionName);
            // Returns false only when no condition has the given name. Nothing is changed in that
            // case.
            return false;
        }
    }
}
