/*
 * Feeds land extension with targets. Whenever no capture target is set and the faction's building
 * plan has entries, the first plan entry becomes faction.nextBuildingSpotToCapture and is removed
 * from the plan. LandExtensionManager clears the target once that spot is owned, which lets the
 * next entry through.
 */
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy
{
    public class ExpansionPlanerManager : IManager
    {
        private const string CLASS_NAME = "ExpansionPlanerManager";

        private readonly Faction faction;

        public ExpansionPlanerManager(Faction faction)
        {
            this.faction = faction;
        }

        public bool Run()
        {
            if (faction.buildingPlan.Any() && faction.nextBuildingSpotToCapture == null)
            {
                FindNextBuildingSpotToCapture();
            }


            return true;
        }

        private void FindNextBuildingSpotToCapture()
        {
            // The entry is taken and removed in the same call, so each plan entry is handed out
            // once.
            faction.nextBuildingSpotToCapture = faction.buildingPlan.First.Value;

            GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME,
                "FindNextBuildingSpotToCapture " + faction.buildingPlan.First.Value);
            faction.buildingPlan.RemoveFirst();
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.EXPANSION_PLANER_MANAGER;
        }
    }
}
