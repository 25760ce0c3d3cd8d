/*
 * Finds settlers that match a player, a list of types, an area, a list of states and a
 * current-health test, and sets their health through the settler functions. parse decodes the
 * parameter string once into fields, and execute reuses those fields on every run, so the area is
 * looked up at parse time only. parse returns false if any required parameter fails to parse, but
 * a missing area is only logged and leaves the area null.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;
using System.Collections.Generic;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class SetHealthAction : ScriptActionBase
  {
    private bool areaNegated;
    private Polygon area;
    private int hp;
    private string hpMode;
    private SettlerType[] settlerTypes;
    private List<int> settlerStates;
    private PlayerNumber player;

    private string currentHealthOperator;
    private int currentHealth;
    
    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.SET_HEALTH];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        GameData.Instance.logger.Log(-1, ScriptService.className, "about to parse params: " + parameterString);
        string[] parameters = ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);

        string[] temp = parameters[1].Split('|');
        this.settlerTypes = new SettlerType[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
          this.settlerTypes[i]  = (SettlerType)Enum.Parse(typeof(SettlerType), temp[i]);
        }

        try 
        {
          // The '!' prefix is stripped before the lookup, so "!north" looks up "north" with
          // areaNegated true; if that lookup fails, areaNegated stays true while area stays null.
          this.areaNegated = parameters[2].StartsWith("!");
          if (this.areaNegated)
          {
            this.area = ScriptService.areaMap[parameters[2].Substring(1)];
          }
          else
          {
            this.area = ScriptService.areaMap[parameters[2]];
          }
        }
        catch (Exception)
        {
          GameData.Instance.logger.Log(-1, ScriptService.className, parameters[2] + " area does not exist. asume whole map");
        }

        this.hp = int.Parse(parameters[3]);
        this.hpMode = parameters[4];

        temp = parameters[5].Split('|');
        this.settlerStates = new List<int>();
        for (int i = 0; i < temp.Length; i++)
        {
          // States are stored as their integer enum values because the unit query takes a list of
          // int; unlike the teleport action, an Any entry is not turned into a null filter here.
          this.settlerStates.Add((int)Enum.Parse(typeof(SettlerState), temp[i]));
        }

        this.currentHealthOperator = parameters[6];
        this.currentHealth = int.Parse(parameters[7]);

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
      // The -1 sits in the slot where the teleport action passes its amount; the whole returned
      // list is then handed over together with hpMode and hp.
      List<int> settlers = GameData.Instance.settlerFunctions.GetUnitsInArea(this.player, this.settlerTypes, this.area, -1, this.settlerStates, this.areaNegated, this.currentHealthOperator, this.currentHealth);

      GameData.Instance.logger.Log(-1, ScriptService.className, "set settlers to health: " + settlers.Count);
      GameData.Instance.settlerFunctions.SetSettlerHealthTo(settlers, this.hpMode, this.hp);
      return true;
    }
  }
}
