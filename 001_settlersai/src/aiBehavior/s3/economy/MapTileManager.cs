/*
 * Prunes faction.ownedMapTileCoords of tiles the faction no longer owns. Each Run checks a batch
 * of at most 50 coordinates, so a large territory is spread over many ticks.
 */
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.aiBehavior.s3.factions;

namespace settlers_ai.aiBehavior.s3.economy
{
    internal class MapTileManager : IManager
    {
        private readonly Faction faction;

        private int currentCheckingIndex;


        public MapTileManager(Faction faction)
        {
            this.faction = faction;
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.MAP_TILE_MANAGER;
        }

        public bool Run()
        {
            CheckIfMapTileIsStillOwnedByPlayer();

            return true;
        }

        private void CheckIfMapTileIsStillOwnedByPlayer()
        {
            List<Coord> tileList = GetTileListToCheck();

            // The loop runs over a copied list, so removing from ownedMapTileCoords inside it does
            // not disturb the iteration.
            foreach (Coord coordinates in tileList)
            {
                var tile = GameData.Instance.mapView.GetTile(coordinates.x, coordinates.y);

                if (tile.owningPlayerIndex != faction.playerIndex)
                {
                    faction.ownedMapTileCoords.Remove(coordinates);
                }
            }
        }

        private List<Coord> GetTileListToCheck()
        {
            Coord[] coords = faction.ownedMapTileCoords.ToArray();

            int length = coords.Length;
            if (length < 50)
            {
                return faction.ownedMapTileCoords.ToList();
            }

            // The batch start moves by 400 per call and wraps at the current length. Example with
            // 1000 coordinates: batches start at 0, 400, 800, then 200. A start near the end
            // yields fewer than 50 coordinates.
            int index = currentCheckingIndex % length;
            currentCheckingIndex += 400;

            return coords.Skip(index)
                .Take(50)
                .ToList();
        }
    }
}
