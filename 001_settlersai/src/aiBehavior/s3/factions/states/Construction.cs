/*
 * A faction state that queues an initial set of buildings on the faction's economy manager, then
 * runs all managers each tick until that queue drains. On the first Do it finds the economy
 * manager and queues either the list it was given or, when that list is empty, the race's default
 * construction list. It then hands over to ConstructionRepeat. It returns Error or Dead instead
 * when setup fails or the faction has no valid economy sector.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public class Construction : IState
    {
        private EconomyManager economyManager;
        private LinkedList<CustomBuilding> constructionList;
        private string className = "Construction";
        /// <summary>
        /// Cleared only after a successful Entry, so the buildings are queued once per instance.
        /// </summary>
        private bool entry = true;
        public Construction(LinkedList<CustomBuilding> constructionList)
        {
            this.constructionList = constructionList;           
        }

        private bool Entry(Faction faction)
        {
            List<IManager> testManager = faction.managers.Where(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER).ToList();
            if(testManager.Any())
            {
                IManager manager = testManager.First();
                economyManager = manager as EconomyManager;
                if (constructionList.Any())
                {
                    foreach (CustomBuilding building in constructionList)
                    {
                        economyManager?.AddBuilding(building);
                    }
                }
                else
                {
                    foreach (CustomBuilding building in BuildingLists.GetConstructionList(faction.race))
                    {
                        economyManager?.AddBuilding(building);
                    }
                }
            }
            else
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "Error Player: " + faction.playerIndex.ToString() + " need EconomyManager ");
                return false;
            }           
            entry = false;
            return true;
        }

        public IState Do(Faction faction)
        {
            // Entry runs before the sector check, so a missing economy manager yields Error even
            // for a faction that would count as dead.
            if (entry && !Entry(faction))
            {
                return new Error();
            }
            if(!faction.getHasValidEcoSector())
            {
                return new Dead();
            }
            foreach (IManager manager in faction.managers)
            {
                manager.Run();
            }
            // Passing an empty list makes ConstructionRepeat fall back to its race-based repeat
            // list.
            if (!economyManager.BuildingsInQueue()) 
            {
                return new ConstructionRepeat(new LinkedList<CustomBuilding>());
            }
            return this;
        }

        public State GetState()
        {
            return State.CONSTRUCTION;
        }
    }
}
