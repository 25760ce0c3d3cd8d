/*
 * Lifts a building ban for one player by queuing the matching disable-building conditions for
 * removal. parse only stores the raw parameter string, and execute compares it with each
 * condition's first action parameters, so the two must match character for character.
 */
using System.Linq;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class EnableBuildingForPlayerAction : ScriptActionBase
    {
        private string parameterString;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ENABLE_BUILDING_FOR_PLAYER];
        }

        public override bool parse(string parameterString)
        {
            this.parameterString = parameterString;
            return true;
        }

        public override bool execute()
        {
            foreach (var condition in ScriptService.mapExt.conditions)
            {
                if (condition.name.StartsWith("_ACTION_DISABLEBUILDING_FROM_ACTION"))
                {
                    if (condition.actions[0].parameters.Equals(parameterString))
                    {
                        // Each match rebuilds the shared ScriptService.ConditionsToRemove array
                        // with one more name. mapExt.conditions itself is not changed by this
                        // loop, and running the action twice appends the same name twice.
                        ScriptService.ConditionsToRemove = ScriptService.ConditionsToRemove.AsEnumerable().Append(condition.name).ToArray();
                        GameData.Instance.logger.Log(-1, ScriptService.className, " Enabled building for Player :"+parameterString);
                    }
                }
            }

            return true;
        }
    }
}
