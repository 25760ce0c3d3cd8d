/*
 * Spawns a number of units of one settler type for a player at the first point of a named point
 * polygon. parse reads the player, type, point name and amount text, in that order. execute
 * resolves the point and the amount each time it runs and passes them to the shared spawn helper.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class SpawnUnitAction : ScriptActionBase
  {
    private SettlerType? settlerType;
    private string pointName;
    private PlayerNumber player;
    private string amountOrVariable;
    
    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.SPAWN_UNIT];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);
        this.settlerType = (SettlerType)Enum.Parse(typeof(SettlerType), parameters[1]);
        this.pointName = parameters[2];
        this.amountOrVariable = parameters[3];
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
      // The point is looked up on each run, not at parse time, and only its first vertex is used.
      Polygon point = ScriptService.pointMap[this.pointName];

      int amount = 0;
      // The literal integer is tried first, then the variable map; if both fail, the amount stays
      // 0 and the spawn call still runs.
      try
      {
        amount = int.Parse(this.amountOrVariable);
      }
      catch (Exception)
      {
        try
        {
          amount = ScriptService.variableMapFromGameNumber[this.amountOrVariable];
        }
        catch (Exception)
        {
          GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + this.amountOrVariable + " no integer and nothing stored in variables");
        }
      }

      GameData.Instance.logger.Log(-1, ScriptService.className, "spawning unit:" + this.settlerType + " at: " + point.points[0].x + " / " + point.points[0].y);
      ScriptFunctions.spawnUnits(point.points[0], this.settlerType, this.player, amount);
      return true;
    }
  }
}
