/*
 * Abstract contract for script actions: isAction reports the action name, parse reads parameters,
 * execute runs it.
 */
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public abstract class ScriptActionBase
    {
        public abstract String isAction();
        public abstract bool parse(String parameterString);

        public abstract bool execute();
    }
}
