/*
 * Spawns units next to a building of one type, and can pick the building that lies closest to a
 * building of a second type. execute resolves the amount, collects the player's matching target
 * buildings in the area, picks a door, offsets it and passes that point to the spawn helper. When
 * no target building is found, or no target lies within maxDistance of a second building, execute
 * returns true without spawning. The area is resolved once in parse, while the amount is resolved
 * on every run.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;
using System.Linq;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class SpawnUnitNearBuildingInAreaAction : ScriptActionBase
  {
    private SettlerType? settlerType;
    private PlayerNumber player;
    private string amountOrVariable;
    
    /// <summary>
    /// The type and construction states of the buildings whose door serves as the spawn anchor.
    /// </summary>
    private BuildingType buildingType;
    private ConstructionState[] states;

    /// <summary>
    /// BuildingType.Any turns off the nearness test, and maxDistance is then unused.
    /// </summary>
    private BuildingType otherBuildingType;
    private int maxDistance;
    
    private Polygon area;
    private int xOffset;
    private int yOffset;
    private bool areaNegated;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.SPAWN_UNIT_NEAR_BUILDING_IN_AREA];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);
        this.settlerType = (SettlerType)Enum.Parse(typeof(SettlerType), parameters[1]);
        this.amountOrVariable = parameters[2];
        this.buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), parameters[3]);

        // States come '|'-separated, so two names give a two-element array; one unknown name fails
        // the whole parse.
        string[] temp = parameters[4].Split('|');
        this.states = new ConstructionState[temp.Length];
        for (int i = 0; i < temp.Length; i++)
        {
          this.states[i]  = (ConstructionState)Enum.Parse(typeof(ConstructionState), temp[i]);
        }

        this.otherBuildingType = (BuildingType)Enum.Parse(typeof(BuildingType), parameters[5]);
        this.maxDistance = int.Parse(parameters[6]);

        try 
        {
          // The '!' is stripped before the lookup; a missing area is only logged, which leaves
          // area null with areaNegated as parsed.
          this.areaNegated = parameters[7].StartsWith("!");
          if (this.areaNegated)
          {
            this.area = ScriptService.areaMap[parameters[7].Substring(1)];
          }
          else
          {
            this.area = ScriptService.areaMap[parameters[7]];
          }
        }
        catch (Exception)
        {
          GameData.Instance.logger.Log(-1, ScriptService.className, parameters[7] + " area does not exist. asume whole map");
        }
        
        this.xOffset = int.Parse(parameters[8]);
        this.yOffset = int.Parse(parameters[9]);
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

      GameData.Instance.logger.Log(-1, ScriptService.className, "about to execute"); 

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

      GameData.Instance.logger.Log(-1, ScriptService.className, "after amount, pre logging");
 
      GameData.Instance.logger.Log(-1, ScriptService.className, "spawning unit:" + this.settlerType + " amount: " + amount + " at:" + this.buildingType + " near: " + this.otherBuildingType + " with maxDistance: " + this.maxDistance + " in Area: " + this.area?.name);
    
      var targetBuildings = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(this.area, this.player, new BuildingType[] {this.buildingType}, this.states, this.areaNegated);

      GameData.Instance.logger.Log(-1, ScriptService.className, "found buildings:" + targetBuildings.Count);

      if (targetBuildings.Count == 0)
      {
        return true;  // nothing to spawn in
      }

      int[] otherBuildings = null;
      Coord? doorCoords = null;

      if (this.otherBuildingType != BuildingType.Any)
      {
        // Second-type buildings are searched across the whole map (null area, not negated) in any
        // construction state, unlike the targets.
        otherBuildings = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(null, this.player, new BuildingType[] { this.otherBuildingType }, new ConstructionState[] { ConstructionState.Any }, false).ToArray();

      GameData.Instance.logger.Log(-1, ScriptService.className, "found other buildings:" + otherBuildings.Length);

        if (otherBuildings.Length == 0)
        {
          // When no second-type building exists at all, the nearness test is skipped and the first
          // target's door is used.
          doorCoords = GameData.Instance.buildingFunctions.GetBuilding(targetBuildings.First()).door;  // no otherBuilding -> use first door of first building
        }
        else
        {
          // Every target is compared with every second-type building by center distance. The
          // smallest distance within maxDistance wins, and because the test is strict, the first
          // pair found keeps a tie. For example, with target A at 12 and target B at 7 from one
          // other building and maxDistance 10, B's door is chosen; with maxDistance 5, neither
          // qualifies and doorCoords stays null.
          int distance = int.MaxValue;
          for (int j = 0; j < targetBuildings.Count; j++)
          {
            Building target = GameData.Instance.buildingFunctions.GetBuilding(targetBuildings[j]);

            for (int k = 0; k < otherBuildings.Length; k++)
            {
              Building other = GameData.Instance.buildingFunctions.GetBuilding(otherBuildings[k]);

              int otherDistance = Utilities.GetDistance(target.center, other.center);
              GameData.Instance.logger.Log(-1, ScriptService.className, "distance to other building:" + otherDistance);
 
              if (otherDistance <= this.maxDistance && otherDistance < distance)
              {
                distance = otherDistance;
                doorCoords = target.door;
              }
            }
          }
        }
      }
      else
      {
        doorCoords = GameData.Instance.buildingFunctions.GetBuilding(targetBuildings.First()).door;  // no otherBuilding -> use first door of first building

      }

      // This is null when no pair lay within maxDistance, and the action still reports success.
      if (doorCoords == null) return true;

      // Builds a named Point from the door plus the offsets: a door at (100,40) with offsets 2 and
      // -1 gives (102,39).
      ScriptFunctions.spawnUnits(new Point{ name = "_created_from_Action_"+this.buildingType+"_NEAR_"+this.otherBuildingType, x = doorCoords.Value.x + this.xOffset, y = doorCoords.Value.y + this.yOffset}, this.settlerType, this.player, amount);

      return true;
    }
  }
}
