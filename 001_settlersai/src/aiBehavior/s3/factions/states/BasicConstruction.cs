/*
 * Faction state for the opening build-up. The first Do call runs Entry, which finds the faction's
 * economy manager, queues either the given buildings or the race's basic list, and appends the
 * race's reserved buildings to faction.buildingSpotsToBeReserved. Every Do call then runs all
 * faction managers once and returns the next state: Error without an economy manager, Dead without
 * a valid eco sector, Construction once the economy manager's queue is empty, otherwise this
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.common;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public class BasicConstruction : IState
    {
        private EconomyManager economyManager;
        private readonly LinkedList<CustomBuilding> basicList;
        private readonly string className = "BasicConstruction";
        private bool entry = true;

        public BasicConstruction(LinkedList<CustomBuilding> basicList)
        {
            this.basicList = basicList;
        }

        private bool Entry(Faction faction)
        {
            var managerList = faction.managers.Where(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER).ToList();

            if (managerList.Any())
            {
                IManager manager = managerList.First();
                economyManager = manager as EconomyManager;
                if (basicList.Any())
                {
                    foreach (var building in basicList)
                    {
                        economyManager?.AddBuilding(building);
                    }
                }
                else
                {
                    foreach (var building in BuildingLists.GetBasicConstructionList(faction.race, faction))
                    {
                        economyManager?.AddBuilding(building);
                    }
                }
            }
            else
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "Error Player: " + faction.playerIndex + " need EconomyManager ");
                return false;
            }

            // Reserved buildings are added after the build list and are searched for by the
            // reserve building space manager.
            foreach (var reservedBuilding in ReservedBuildingLists.GetReservedBuildingLists(faction.race, faction))
            {
                faction.buildingSpotsToBeReserved.AddLast(reservedBuilding);
            }
            entry = false;
            return true;
        }

        public IState Do(Faction faction)
        {
            // While the economy manager is missing, entry stays true, so each call returns a new
            // Error.
            if (entry && !Entry(faction))
            {
                return new Error();
            }

            if (!faction.getHasValidEcoSector())
            {
                return new Dead();
            }

            foreach (var manager in faction.managers)
            {
                manager.Run();
            }

            // An empty queue ends this state; Construction starts with an empty building list.
            if (economyManager.BuildingsInQueue() == false)
            {
                return new Construction(new LinkedList<CustomBuilding>());
            }

            return this;
        }

        public State GetState()
        {
            return State.BASIC_CONSTRUCTION;
        }
    }
}
