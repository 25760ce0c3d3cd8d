/*
 * Scans ten buildings per Run call and queues tools for some CPU-owned buildings. A building
 * qualifies when its owner is a CPU player whose faction has AI enabled, its workerSettlerIndex is
 * 0 and its construction state is 0. For such a building, AddToolForBuilding maps its building
 * type to a tool item and adds that item to the faction's toolsToBuild. The cursor buildingIndex
 * persists between calls and wraps to 0 after passing the highest building index, so repeated
 * calls cycle through the whole building table.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.s3.api;

namespace settlers_ai.services;

public class ToolService : IService
{

    private readonly string className = "ToolService";
    private int buildingIndex;

    public bool Run()
    {
        AddTools();
		return true;
    }

    public ServiceTyp GetServiceTyp()
    {
        return ServiceTyp.TOOL_SERVICE;
    }

    private void AddTools()
    {
        // The reset happens only once the cursor is beyond the current maximum index, so the scan
        // restarts at 0 after the last window.
        if (buildingIndex > GameData.Instance.buildingFunctions.GetMaxBuildingIndex())
        {
            buildingIndex = 0;
        }

        // The exclusive upper bound reads exactly ten indexes per call with no overlap: a cursor
        // of 20 reads 20..29, and the next call starts at 30.
        for (var i = buildingIndex; i <= GameData.Instance.buildingFunctions.GetMaxBuildingIndex() && i < buildingIndex + 10; i++)
        {
            Building building = GameData.Instance.buildingFunctions.GetBuilding(i);

            // The ?. combined with == true treats a missing faction as AI disabled. The later >= 0
            // and null checks also keep the factions lookup in AddToolForBuilding in range.
            if (building.owningPlayerIndex != -1
                && GameData.Instance.playerFunctions.IsCpuPlayer(building.owningPlayerIndex)
                && GameData.Instance.factions[building.owningPlayerIndex]?.getAIEnabled() == true
                && building.workerSettlerIndex == 0
                && (byte)building.constructionState == 0
                // we need this for handling the air phase otherwise it will crash
                && building.owningPlayerIndex >= 0
                && GameData.Instance.factions[building.owningPlayerIndex] != null)
            {
                AddToolForBuilding(building.owningPlayerIndex, building.type);
            }
        }
        // The cursor advances by ten even when fewer buildings remained, so the next call takes
        // the wrap branch.
        buildingIndex += 10;
        GameData.Instance.logger.Log(-1, className, "AddTools Exit");
    }

    /// <summary>
    /// Makes one Add call per qualifying building on each scan. Several building types share a
    /// tool: WoodCutter and Butcher map to Ax, the smith and factory types and Shipyard map to
    /// Hammer, and the stone cutter and mines map to Pickaxe.
    /// </summary>
    private void AddToolForBuilding(sbyte playerIndex, BuildingType buildingType)
    {
        // for each colony building which needs tools
        switch (buildingType)
        {
            case BuildingType.WoodCutter:
            case BuildingType.Butcher:
            {
                GameData.Instance.factions[playerIndex].toolsToBuild.Add(ItemType.Ax);
                break;
            }

            case BuildingType.ToolSmith:
            case BuildingType.WeaponSmith:
            case BuildingType.CatapultFactory:
            case BuildingType.Shipyard:
            case BuildingType.CannonFactory:
            case BuildingType.GongFactory:
            {
                GameData.Instance.factions[playerIndex].toolsToBuild.Add(ItemType.Hammer);
                break;
            }

            case BuildingType.StoneCutter:
            case BuildingType.CoalMine:
            case BuildingType.GoldMine:
            case BuildingType.IronMine:
            case BuildingType.SulfurMineAsia:
            case BuildingType.GemMine:
            case BuildingType.SulfurMineAmazon:
            {
                GameData.Instance.factions[playerIndex].toolsToBuild.Add(ItemType.Pickaxe);
                break;
            }
            case BuildingType.Farm:
            {
                GameData.Instance.factions[playerIndex].toolsToBuild.Add(ItemType.Scythe);
                break;
            }
            case BuildingType.Fishery:
            {
                GameData.Instance.factions[playerIndex].toolsToBuild.Add(ItemType.FishingRod);
                break;
            }
            case BuildingType.SawMill:
            {
                GameData.Instance.factions[playerIndex].toolsToBuild.Add(ItemType.Saw);
                break;
            }
            default:
            {
                // A building type with no mapped tool is only logged and adds nothing to
                // toolsToBuild.
                GameData.Instance.logger.Log(playerIndex, className, "AddToolForBuilding: Building: " + buildingType + "  to be implemented ");
                break;
            }
        }
    }
}
