/*
 * The first faction state: it checks that the player is alive, creates the faction's managers and
 * limits the economy manager to three buildings at the same time. It then moves on to
 * BasicConstruction with the basic building list. Nothing is kept between calls, so each Do
 * performs the whole setup and always leaves this state.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public class Init : IState
    {
        private string className = "Init";
        private LinkedList<CustomBuilding> basicList;

        public Init(LinkedList<CustomBuilding> basicList)
        {
            this.basicList = basicList;
        }

        public IState Do(Faction faction)
        {
            Race raceLocal = faction.race;
            // This switch only logs races it does not know; the four named races pass through with
            // no action.
            switch (raceLocal)
            {
                case Race.Roman:
                    break;
                case Race.Egypt:
                    break;
                case Race.Asia:
                    break;
                case Race.Amazon:
                    break;
                default:
                    GameData.Instance.logger.Log(faction.playerIndex, className, "Init : IState: race not implemented: " + faction.race.ToString());
                    break;
            }
            if (!PlayerFunctions.IsPlayerAlive(faction.playerIndex))
            {
                return new Dead();
            }
            // Replaces any managers the faction already had with the fresh list from
            // GetEnabledManagers.
            faction.managers = FactionsFunctions.GetEnabledManagers(faction);
            foreach (var manager in faction.managers.Where(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER).ToList())
            {
                EconomyManager em = manager as EconomyManager;
                // Every branch, including unknown races, sets the same limit of three; the default
                // branch also logs.
                switch (raceLocal)
                {
                    case Race.Asia:
                        em?.SetMaxBuildingsAtTheSameTime(3);
                        break;
                    case Race.Egypt:
                        em?.SetMaxBuildingsAtTheSameTime(3);
                        break;
                    case Race.Amazon:
                        em?.SetMaxBuildingsAtTheSameTime(3);
                        break;
                    case Race.Roman:
                        em?.SetMaxBuildingsAtTheSameTime(3);
                        break;
                    default:
                        GameData.Instance.logger.Log(faction.playerIndex, className, "Init : IState: race not implemented: " + faction.race.ToString());
                        em?.SetMaxBuildingsAtTheSameTime(3);
                        break;
                }
            }
            // Sets the map view's initFactions flag before handing over to the next state.
            GameData.Instance.mapView.initFactions = true;
            return new BasicConstruction(basicList);
        }

        public State GetState()
        {
            return State.INIT;
        }
    }
}
