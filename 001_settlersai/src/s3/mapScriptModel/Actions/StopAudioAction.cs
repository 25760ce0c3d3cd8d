/*
 * Stops the sound that is playing through the multimedia functions; it takes no parameters, so
 * parse accepts any string.
 */
using settlers_ai.functions;

namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class StopAudioAction : ScriptActionBase
  {
    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.STOP_AUDIO];
    }

    public override bool parse(string parameterString)
    {
      return true;
    }

    public override bool execute()
    {
      MultimediaFunctions.StopSound();
      return true;
    }
  }
}
