/*
 * Moves a set of a player's units to the first vertex of a named point, choosing the units by
 * area, settler types, a health comparison and states. parse only splits the ';'-separated fields
 * and parses the type and state names. execute resolves the amount, the area and the target point
 * on every run. It then passes the selection to the unit query and the result to the teleport
 * helper.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;
using System.Collections.Generic;
using System.Linq;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class TeleportUnitsInAreaToPointAction : ScriptActionBase
  {
    private string areaName;
    private PlayerNumber player;
    private SettlerType[] settlerTypes;
    /// <summary>
    /// The default comparison, replaced by the parsed operator whenever parse succeeds.
    /// </summary>
    private string hpOperator = ">=";
    private int hp;
    private SettlerState[] settlerStates;
    private string amountOrVariable;
    private string targetPoint;
    
    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.TELEPORT_UNITS_IN_AREA_TO_POINT];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        // The field order is area;player;types;hpOperator;hp;states;amount;targetPoint, with types
        // and states '|'-separated.
        string[] parameters = parameterString.Split(';'); 

        GameData.Instance.logger.Log(-1, ScriptService.className, " run Action: teleport:" + parameterString);


        this.areaName = parameters[0];
        this.player = new PlayerNumber(parameters[1]);

        string[] temp = parameters[2].Split('|');
        this.settlerTypes = new SettlerType[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
          this.settlerTypes[i]  = (SettlerType)Enum.Parse(typeof(SettlerType), temp[i]);
        }

        this.hpOperator = parameters[3];
        this.hp = int.Parse(parameters[4]);

        temp = parameters[5].Split('|');
        this.settlerStates = new SettlerState[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
          this.settlerStates[i]  = (SettlerState)Enum.Parse(typeof(SettlerState), temp[i]);
        }

        this.amountOrVariable = parameters[6];
        this.targetPoint = parameters[7];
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
      int amount = 0;

      // The literal integer is tried first, then the variable map, and otherwise the amount is 0
      // with a log entry. It is passed to the unit query in the slot where the health action
      // passes -1.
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

      Polygon area = null;
      bool negated = false;

      try 
      {
        // A leading '!' marks a negated area and is stripped for the lookup. When the lookup
        // fails, area stays null but negated keeps its value, and the log message treats this as
        // the whole map.
        negated = this.areaName.StartsWith("!");
        if (negated)
        {
          area = ScriptService.areaMap[this.areaName.Substring(1)];
        }
        else
        {
          area = ScriptService.areaMap[this.areaName];
        }
      }
      catch (Exception)
      {
        GameData.Instance.logger.Log(-1, ScriptService.className, " area does not exist. asume whole map");
      }

      List<int> settlerState = new List<int>();
      // If any listed state is Any, the state filter is passed as null; otherwise each state goes
      // in as its int value, so two states give a two-element list.
      if (this.settlerStates.Contains(SettlerState.Any)) 
      {
        settlerState = null; 
      } 
      else 
      {
        foreach (SettlerState s in this.settlerStates)
        {
          settlerState.Add((int)s);
        }
      }

      Polygon target = ScriptService.pointMap[this.targetPoint];

      List<int> movingUnits = GameData.Instance.settlerFunctions.GetUnitsInArea(this.player, this.settlerTypes, area, amount, settlerState, negated, this.hpOperator, this.hp);
      
      GameData.Instance.logger.Log(-1, ScriptService.className, "selected:" + movingUnits.Count + " moveUnits in Area: " + area?.name + " for player: " + this.player.playerIndex + " settler: " + String.Join(",", this.settlerTypes) + " amount:" + amount + " state: " + String.Join(",", this.settlerStates));
      // Only points[0] of the target polygon is used as the destination for all selected units.
      ScriptFunctions.teleportUnits(movingUnits, target.points[0]);

      return true;
    }
  }
}
