using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.s3.api;

namespace settlers_ai.functions;

/// <summary>
/// Takes the best-scored spot for each important building type and removes overlapping spots, so
/// later types cannot take the same ground.
/// </summary>
public class BuildingPlanner
{
    private static readonly string CLASS_NAME = nameof(BuildingPlanner);
    public void PlanBuildings(Faction faction)
    {
        // Pick the best spot for each important building of the faction's race
        foreach (CustomBuilding building in BuildingLists.GetImportantBuildingTyps(faction.race))
        {
            // Order matters: earlier building types in the list get first choice of spots.
            SelectAndRemoveBestSpot(faction, building.Type);
        }
    }
    
    public void SelectAndRemoveBestSpot(Faction faction, BuildingType buildingType)
    {
        if (faction.PotentialBuildingSpots.ContainsKey(buildingType) && faction.PotentialBuildingSpots[buildingType].Any())
        {
            var bestSpot = BestBuildingSpot.GetBestSpotByScore(faction.PotentialBuildingSpots[buildingType]);
            
            // Log the best spot
            GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, $"Best spot for {buildingType} in faction {faction.playerIndex}: {bestSpot.GetBuildingSpot()}");

            // Save the spot in the building plan
            faction.buildingPlan.AddLast(bestSpot);

            // Remove the spot from the list of potential spots because it was choosen
            RemoveSpotsAtAndAroundCoord(bestSpot, faction);
        }
        else
        {
            // Log if no spots are available
            GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, $"No available spots for {buildingType} in Player {faction.playerIndex}");
        }
    }
    
    /// <summary>
    /// Create a LinkedList of building types ordered by their importance based on the tribe
    /// </summary>
    /// <param name="faction"> Faction of the player to create the building plan for </param>
    /// /// <param name="race"> Race of the faction to create the building plan for </param>
    /// <returns> LinkedList of building types ordered by their importance </returns>
    private LinkedList<CustomBuilding> GetBuiildingList(Faction faction, Race race)
    {
        LinkedList<CustomBuilding> buildingList = BuildingLists.GetBasicConstructionList(race, faction);
        
        foreach (var building in BuildingLists.GetConstructionList(race))
        {
            buildingList.AddLast(building);
        }
        
        return buildingList;
    }
    
    public void RemoveSpotsAtAndAroundCoord(ScoredBuildingSpot scoredBuildingSpot, Faction faction)
    {
        // Footprint tiles of the chosen building for this race; every spot of any type that blocks
        // one of them is dropped.
        HashSet<Coord> removeCoordinate = BuildingSize.GetCoords(new Coord(scoredBuildingSpot.GetBuildingSpot().x, scoredBuildingSpot.GetBuildingSpot().y), scoredBuildingSpot.GetBuildingType(), faction.race);

        HashSet<Coord> coordinatesSet = new HashSet<Coord>(removeCoordinate);

        foreach (BuildingType b in System.Enum.GetValues(typeof(BuildingType)))
        {
            if (faction.PotentialBuildingSpots.ContainsKey(b))
            {
                faction.PotentialBuildingSpots[b].RemoveAll(spot => spot.blockedCoords.Any(coord => coordinatesSet.Contains(coord)));
            }
        }

    }
}
