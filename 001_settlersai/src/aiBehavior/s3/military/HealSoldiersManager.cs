/*
 * Sends badly wounded soldiers of a faction to its military hospital. While the faction's
 * enableHealManager flag is set, each Run counts up. After more than 20 such runs it looks for the
 * first hospital, and once that hospital is completed its door becomes the faction's hospitalCoord
 * and healing is turned on. From then on each Run scans the soldier list, drops entries that are
 * no longer this player's soldiers, and moves those with 25 health points or fewer to the hospital
 * door.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.services;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.military
{
    class HealSoldiersManager : IManager
    {
        private readonly Faction faction;
        /// <summary>
        /// Once true it is never set back, so soldiers are checked on every later Run.
        /// </summary>
        private bool heal;
        private int checkedAllready;
        private readonly string className = "HealSoldiersManager";

        public HealSoldiersManager(Faction faction)
        {
            this.faction = faction;
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.HEAL_SOLDIERS_MANAGER;
        }

        public bool Run()
        {
            if (heal)
            {
                SendSoldiersToHospital();
            }
            if (faction.enableHealManager)
            {
                // The counter grows only while the flag is set; with the flag set from the start,
                // the 21st Run is the first to look for a hospital.
                checkedAllready++;
            }
            if (checkedAllready > 20)
            {
                List<Building> hospitalList = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.MilitaryHospital).ToList();
                if (hospitalList.Any() && hospitalList.First().constructionState == ConstructionState.Completed)
                {
                    heal = true;
                    faction.hospitalCoord = hospitalList.First().door;
                    faction.enableHealManager = false;
                }
            }
            return true;
        }

        private void SendSoldiersToHospital()
        {
            if (!faction.hospitalCoord.HasValue)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "No Hospital. ");
                return;
            }
            List<int> itemsToRemove = new List<int>();
            foreach (int soldierIndex in faction.soldierIndexList)
            {
                Settler settler = GameData.Instance.settlerFunctions.GetSettler(soldierIndex);
                if (settler.owningPlayerIndex != faction.playerIndex || !SettlerService.settlerSoldierTypeList.Contains(settler.type))
                {
                    itemsToRemove.Add(soldierIndex);
                }
                else
                {
                    GameData.Instance.logger.Log(faction.playerIndex, className, " SendSoldiersToHospital: Soldier: " + soldierIndex.ToString() + " currentState: " + settler.currentState.ToString() + " healthPoints: " + settler.healthPoints.ToString());
                    if (settler.healthPoints <= 25)
                    {
                        // Only soldiers in one of these three states are moved; the rest are
                        // checked again on the next run.
                        if (settler.currentState == (int)SettlerState.SOLDIER_DEFAULT_MOVING_STATE || settler.currentState == (int)SettlerState.SOLDIER_MOVING_TO_TOWER_STATE_OR_SETTLER_MOVING_TO_DESTNATION || settler.currentState == (int)SettlerState.SOLDIER_HOLD_POSITION)
                        {
                            GameData.Instance.gameApi.MoveSettler(soldierIndex, faction.hospitalCoord.Value.x, faction.hospitalCoord.Value.y, MoveMode.NO_ATTACKING, true);
                        }
                    }
                }
            }
            // Entries are removed after the loop so the collection is not changed while it is
            // being enumerated.
            foreach (int itemToRemoveIndex in itemsToRemove)
            {
                faction.soldierIndexList.Remove(itemToRemoveIndex);
            }
        }
    }
}
