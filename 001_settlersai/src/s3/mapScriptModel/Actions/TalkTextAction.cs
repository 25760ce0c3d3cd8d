/*
 * Speaks a text aloud when its declared language is Any or matches the game's active language.
 * parse splits on ';' into language and text and also reads the active language then. The
 * comparison in execute therefore uses the language as it was at parse time.
 */
using settlers_ai.functions;
using settlers_ai.services;
using settlers_ai.s3.api;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class TalkTextAction : ScriptActionBase
  {
    private Language textLanguage;
    private Language gameLanguage;
    private string text;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.TALK_TEXT];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = parameterString.Split(';'); 

        // Only the second part is kept, so any text after a further ';' is dropped.
        this.text = parameters[1];
        this.gameLanguage = GameData.Instance.gameApi.GetActiveLanguage();
        // An unknown language name throws here and makes parse return false.
        this.textLanguage = (Language)Enum.Parse(typeof(Language), parameters[0]);
      }
      catch (Exception exc)
      {
        GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + exc.StackTrace);
        return false;
      }

      return true;
    }

    public override bool execute()
    {
      if (this.textLanguage == Language.Any || this.textLanguage == this.gameLanguage)
      {
        MultimediaFunctions.Talk(this.text);
      }
      

      return true;
    }
  }
}
