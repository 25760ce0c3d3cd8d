/*
 * A faction state that keeps the economy manager's building queue filled for as long as the
 * faction lives. Entry works like Construction's and queues either the given list or the race's
 * repeat list. Each Do then runs every manager and, once the queue is empty, refills it from the
 * repeat list. It returns itself in every case except Error (no economy manager) and Dead (no
 * valid economy sector).
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public class ConstructionRepeat : IState
    {
        private EconomyManager economyManager;
        private LinkedList<CustomBuilding> repeatList;
        private string className = "ConstructionRepeat";
        private bool entry = true;
        public ConstructionRepeat(LinkedList<CustomBuilding> repeatList)
        {
            this.repeatList = repeatList;
        }

        private bool Entry(Faction faction)
        {
            List<IManager> testManager = faction.managers.Where(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER).ToList();
            if (testManager.Any())
            {
                IManager manager = testManager.First();
                economyManager = manager as EconomyManager;
                if (repeatList.Any())
                {
                    foreach (CustomBuilding building in repeatList)
                    {
                        economyManager?.AddBuilding(building);
                    }
                }
                else
                {
                    AddBuildings();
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

        private void AddBuildings()
        {
            // Reads the race and faction through the economy manager, so Entry must have set
            // economyManager before this runs.
            foreach (CustomBuilding building in BuildingLists.GetConstructionRepeatList(economyManager.faction.race, economyManager.faction))
            {
                economyManager.AddBuilding(building);
            }
        }

        public IState Do(Faction faction)
        {
            if (entry && !Entry(faction))
            {
                return new Error();
            }
            if (!faction.getHasValidEcoSector())
            {
                return new Dead();
            }
            foreach (IManager manager in faction.managers)
            {
                manager.Run();
            }
            if (!economyManager.BuildingsInQueue())
            {
                AddBuildings();
            }
            // If the refill queued nothing, setting entry makes the next Do run Entry again. Entry
            // then finds the economy manager anew and re-queues repeatList when that list is
            // non-empty.
            if (!economyManager.BuildingsInQueue())
            {
                entry = true;
            }
            return this;
        }

        public State GetState()
        {
            return State.CONSTRUCTION_REPEAT;
        }
    }
}
