/*
 * Rebuilds a CPU faction's progress from the buildings already on the map, so the AI can resume
 * from any stage. LoadAIBuildings records each owned non-tower building in its CPU owner's
 * buildingsBuild list. LoadAIState then crosses those buildings off the race's basic, main and
 * repeat construction lists and picks the state of the first list that still has work, so its
 * result depends on buildingsBuild being filled first.
 */
using settlers_ai.aiBehavior.s3.factions.states;
using settlers_ai.functions;
using settlers_ai.s3.api;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.aiBehavior.s3.factions
{
    /// <summary>
    /// This class is responsible for recalculatio the state where the ai currently is.
    /// This is responsible for restart ai in any state
    /// </summary>
    static class LoadAI
    {
        private static readonly string className = "LoadAI";
        public static void LoadAIBuildings()
        {
            // allways use Variant1 Buildings
            foreach (var building in GameData.Instance.buildingFunctions.GetAllBuildingsExceptTowers())
            {
                // Unowned buildings carry -1 and are skipped before the CPU check and the factions
                // lookup.
                if (building.owningPlayerIndex != -1 && GameData.Instance.playerFunctions.IsCpuPlayer(building.owningPlayerIndex))
                {
                    // The building's actual variant is not read, so every entry is recorded as
                    // Variant1.
                    GameData.Instance.factions[building.owningPlayerIndex].buildingsBuild.Add(new CustomBuilding(building.type, BuildingVariant.Variant1));
                    GameData.Instance.logger.Log(building.owningPlayerIndex, className, "LoadAIBuildings Building Player:" + building.owningPlayerIndex + " Building " + building);
                }
            }
        }

        public static void LoadAIState(Faction faction)
        {
            var basicConstructionList = BuildingLists.GetBasicConstructionList(faction.race, faction);
            var constructionList = BuildingLists.GetConstructionList(faction.race);
            var constructionRepeatList = BuildingLists.GetConstructionRepeatList(faction.race, faction);
            // Each built building cancels at most one entry, checked in the order basic, main,
            // repeat. For example, two built sawmills, with one listed in basic and one in main,
            // clear both.
            foreach (var building in faction.buildingsBuild)
            {
                if (basicConstructionList.Any())
                {
                    if (basicConstructionList.Remove(building))
                    {
                        continue;
                    }
                }
                if (constructionList.Any())
                {
                    if (constructionList.Remove(building))
                    {
                        continue;
                    }
                }
                if (constructionRepeatList.Any())
                {
                    constructionRepeatList.Remove(building);
                }
            }
            // Only the first list that is not empty decides the state. For example, basic [A,B]
            // with A built gives Init([B]). If every list is empty, currentState stays as it was.
            if (basicConstructionList.Any())
            {
                faction.currentState = new states.Init(basicConstructionList);
            }
            else if (constructionList.Any())
            {
                // The basic list is empty here, so Init.Do runs once on it before the switch to
                // Construction with the items still unbuilt.
                var state = new states.Init(basicConstructionList);
                state.Do(faction);
                faction.currentState = new states.Construction(constructionList);
            }
            else if (constructionRepeatList.Any())
            {
                var state = new states.Init(basicConstructionList);
                state.Do(faction);
                faction.currentState = new states.ConstructionRepeat(constructionRepeatList);
            }
        }
    }
}
