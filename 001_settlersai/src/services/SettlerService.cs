/*
 * Walks the game's settler table one window at a time on each Run call. It appends the index of
 * each soldier owned by a CPU player that has a faction to that faction's soldierIndexList. The
 * cursor settlerIndex persists between calls and wraps to 0 once it passes the highest settler
 * index.
 */
using System.Linq;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.s3.api;

namespace settlers_ai.services;

public class SettlerService : IService
{
    /// <summary>
    /// Settler types that count as soldiers; a settler whose type is not listed here is never
    /// added.
    /// </summary>
    public static readonly SettlerType[] settlerSoldierTypeList =
    {
        SettlerType.Bow,
        SettlerType.BowLevel2,
        SettlerType.BowLevel3,
        SettlerType.Sword,
        SettlerType.SwordLevel2,
        SettlerType.SwordLevel3,
        SettlerType.Spear,
        SettlerType.SpearLevel2,
        SettlerType.SpearLevel3
    };
    
    public static readonly int[] settlerSoldierStateTypeList =
    {
        (int)SettlerState.SOLDIER_IDLE_STATE, (int)SettlerState.SOLDIER_DEFAULT_MOVING_STATE, (int)SettlerState.SOLDIER_ATTACKING_UNIT_IN_TOWER
    };

    private int settlerIndex;

    public bool Run()
    {
        AddSoldiers();
		return true;
    }

    public ServiceTyp GetServiceTyp()
    {
        return ServiceTyp.SETTLER_SERVICE;
    }

    private void AddSoldiers()
    {
        if (settlerIndex > GameData.Instance.settlerFunctions.GetMaxSettlerIndex())
        {
            settlerIndex = 0;
        }

        // The window is inclusive at both ends, so 501 indexes are read while the cursor advances
        // by 500: starting at 0 it reads 0..500, and the next call starts at 500.
        for (var i = settlerIndex; i <= GameData.Instance.settlerFunctions.GetMaxSettlerIndex() && i <= settlerIndex + 500; i++)
        {
            var settler = GameData.Instance.settlerFunctions.GetSettler(i);

            // The >= 0 and null checks keep the factions lookup in range and skip players without
            // a faction.
            if (settler.owningPlayerIndex != -1
                && GameData.Instance.playerFunctions.IsCpuPlayer(settler.owningPlayerIndex)
                && settlerSoldierTypeList.Contains(settler.type)
                // we need this for handling the air phase otherwise it will crash
                && settler.owningPlayerIndex >= 0 
                && GameData.Instance.factions[settler.owningPlayerIndex] != null)
            {
                GameData.Instance.factions[settler.owningPlayerIndex].soldierIndexList.Add(i);
            }
        }

        this.settlerIndex += 500;
    }
}
