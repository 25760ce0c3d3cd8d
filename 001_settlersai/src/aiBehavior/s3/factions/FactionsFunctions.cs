/*
 * Builds the fixed set of per-faction managers that the faction states keep and run. The order of
 * this list is the order in which the construction states call Run on each manager every tick. One
 * manager, the expansion planner, is included only when its setting is on.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.aiBehavior.s3.military;
using settlers_ai.aiBehavior.s3.settlers;
using settlers_ai.common;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.factions
{
    internal static class FactionsFunctions
    {
        private static readonly string className = "FactionsFunctions";

        /// <summary>
        /// Returns a new list filled with new manager instances on every call.
        /// </summary>
        public static List<IManager> GetEnabledManagers(Faction faction)
        {
            List<IManager> managerList = new List<IManager>();
            managerList.Add(new PioLandExtensionManager(faction, faction.startPosition));
            managerList.Add(new GeoDiscoveryManager(faction));
            managerList.Add(new EconomyManager(faction));
            managerList.Add(new MilitaryManager(faction));
            if (AiSettings.EXPANSION_PLANER_MANAGER) managerList.Add(new ExpansionPlanerManager(faction));
            managerList.Add(new PriestManager(faction.playerIndex, faction.race));
            managerList.Add(new CrushManager(faction));
            managerList.Add(new MapTileManager(faction));
            // ToList hands this manager its own copy of the blocked coordinates instead of the
            // faction's collection.
            managerList.Add(new LandExtensionManager(faction, faction.startPosition, faction.blockedCoords.ToList()));
            managerList.Add(new MarketManager(faction.playerIndex, faction.race));
            managerList.Add(new WorkingAreaManager(faction));
            managerList.Add(new MissingBuildingManager(faction));
            managerList.Add(new ToolManager(faction));
            managerList.Add(new HealSoldiersManager(faction));
            return managerList;
        }
    }
}
