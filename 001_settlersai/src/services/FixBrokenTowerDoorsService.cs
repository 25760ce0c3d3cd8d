/*
 * Repairs map tiles that have lost the settler index of an intact tower door. Each Run call counts
 * one tick. On every 250th call, it scans all settler slots and, for each owned tower door that is
 * not under attack and still has health, writes the door's index into its tile if that tile reads
 * 0.
 */
using settlers_ai.common;
using settlers_ai.s3.api;

namespace settlers_ai.services
{
    public class FixBrokenTowerDoorsService : IService
    {
        private int tick = 0;
        public readonly static string className = "FixBrokenTowerDoorsService";
        public bool Run()
        {
            tick++;
            if (tick % 250 == 0)
            {
                // The reset keeps the counter between 0 and 249 across calls.
                tick = 0;
                int maxSettlerIndex = GameData.Instance.settlerFunctions.GetMaxSettlerIndex();
                for (int i = 0; i <= maxSettlerIndex; i++)
                {
                    Settler settler = GameData.Instance.settlerFunctions.GetSettler(i);
                    if (settler.owningPlayerIndex != -1 && settler.type == SettlerType.TowerDoor)
                    {
                        // Check if Tower Door is set correctly on Tile
                        if (settler.currentState == (int)SettlerState.TOWER_DOOR_STATE_NOT_ATTACKED && settler.healthPoints > 0)
                        {
                            unsafe
                            {
                                // Get associated MapTile
                                MapTile* tile = GameData.Instance.mapView.GetTilePointer(settler.currentCoord.x, settler.currentCoord.y);
                                // Only a tile reading 0 is overwritten. The second test rules out
                                // settler 0 alone, since writing 0 there would change nothing.
                                if (tile->settlerIndex == 0 && tile->settlerIndex != i) {
                                    tile->settlerIndex = (ushort)i;
                                    GameData.Instance.logger.Log(settler.owningPlayerIndex, className, "fixed Broken Towerdoor at at Pos: " + settler.currentCoord.ToString() + " index on Tile was 0. Should be :" + i.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // Always reports true, including on ticks that do no work.
            return true;
        }

        public ServiceTyp GetServiceTyp()
        {
            return ServiceTyp.FIX_BROKEN_TOWER_DOORS_SERVICE;
        }
    }
}
