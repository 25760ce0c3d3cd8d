/*
 * Orders tools for a faction one at a time from faction.toolsToBuild. Construction finds the
 * player's eco sector and sets starting weapon production shares there; each Run then tries to
 * order the first queued tool in the sector of the faction's first ToolSmith, if there is one. A
 * tool leaves the queue only once it has been ordered, so the item at the front blocks the queue
 * while its outstanding count stays at one or more.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.s3.api;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy
{
    public class ToolManager : IManager
    {
        private readonly string className = "ToolManager";
        private int ecoSectorIndex;
        private EcoSector ecoSector;
        private readonly Faction faction;

        public ToolManager(Faction faction)
        {
            this.faction = faction;
            ecoSectorIndex = GameData.Instance.playerFunctions.GetEcoSectorIndex(faction.playerIndex);
            ecoSector = GameData.Instance.playerFunctions.GetEcoSector(ecoSectorIndex);
            GameData.Instance.logger.Log(faction.playerIndex, className, "Player: " + faction.playerIndex + " ecoSectorIndex: " + ecoSectorIndex + "ecoSector owningPlayer:" + ecoSector.owningPlayer);
            // Sets starting production shares in the faction's eco sector for bows, spears and
            // swords.
            GameData.Instance.gameApi.ChangeItemProductionPercentage(ecoSectorIndex, (int)ItemType.Bows, 9);
            GameData.Instance.gameApi.ChangeItemProductionPercentage(ecoSectorIndex, (int)ItemType.Spears, 5);
            GameData.Instance.gameApi.ChangeItemProductionPercentage(ecoSectorIndex, (int)ItemType.Swords, 1);
        }

        private bool BuildTool(ItemType itemType)
        {
            var buildngs = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.ToolSmith).ToList();
            if (buildngs.Any())
            {
                // Tools have to be ordered in the sector that holds the toolmaking building. With
                // several ToolSmiths, only the first one's door tile is used. With none, the
                // sector found at construction stays in use.
                ecoSectorIndex = GameData.Instance.mapView.GetTile(buildngs.First().door.x, buildngs.First().door.y).ecoSectorIndex;
                ecoSector = GameData.Instance.playerFunctions.GetEcoSector(ecoSectorIndex);
            }

            // Orders exactly one item; with one already outstanding, e.g. a count of 1, nothing is
            // ordered and false keeps the tool queued.
            if (ecoSector.GetOutstandingProductionCount(itemType) < 1)
            {
                GameData.Instance.gameApi.ChangeItemProductionCount(ecoSectorIndex, (int) itemType, 1);
                return true;
            }

            return false;
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.TOOL_MANAGER;
        }

        public bool Run()
        {
            // Returns true whenever a tool is queued, even when nothing was ordered this run;
            // false only for an empty queue.
            if (faction.toolsToBuild.Any())
            {
                if (BuildTool(faction.toolsToBuild.First()))
                {
                    faction.toolsToBuild.Remove(faction.toolsToBuild.First());
                }

                return true;
            }

            return false;
        }
    }
}
