/*
 * Drops a number of goods of one item type at the first point of a named point polygon. parse
 * stores the item type, the point name and the amount text. execute resolves the point coordinates
 * and the amount at run time and hands them to the game API.
 */
using settlers_ai.s3.api;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class SpawnGoodAction : ScriptActionBase
  {
    private ItemType itemType;
    private string pointName;
    private string amountOrVariable;
    private ushort x;
    private ushort y;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.SPAWN_GOOD];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = functions.ScriptFunctions.getParameters(parameterString);

        // Enum.Parse throws on an unknown item name, and that makes parse return false.
        this.itemType = (ItemType)Enum.Parse(typeof(ItemType), parameters[0]);
        this.pointName = parameters[1];
        this.amountOrVariable = parameters[2];

        GameData.Instance.logger.Log(-1, ScriptService.className, this.itemType + " parsed items for point: " + x + " / " + y + " count " + this.amountOrVariable);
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
      Polygon point = ScriptService.pointMap[this.pointName];

      // Only the first vertex of the named polygon is used; its coordinates are cast to ushort and
      // kept in x and y.
      this.x = (ushort)point.points[0].x;
      this.y = (ushort)point.points[0].y;

      int amount = 0;
      // The amount is a literal integer if it parses, otherwise a stored variable; if neither
      // works it stays 0 and only a log entry is written.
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

      GameData.Instance.logger.Log(-1, ScriptService.className, this.itemType + " Spawn items at point: " + x + " / " + y + " count " + amount);
      GameData.Instance.gameApi.AddItems((int)itemType, amount, x, y);
      return true;
    }
  }
}
