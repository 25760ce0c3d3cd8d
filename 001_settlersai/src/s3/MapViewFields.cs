/*
 * Recomputes one map field's summary from the raw tile array: the field is cleared, its tiles
 * inside the map are walked once, and each owned tile is also registered with its player's tile,
 * river, fish and rice collections.
 */
using settlers_ai.s3.api;

namespace settlers_ai.s3
{
    public partial class MapView
    {
        /// <summary>
        /// Refills a field from its 16x16 tiles inside the map: stones, trees and resources (each
        /// capped at 30), the owners of its tiles (-1 for unowned land), the entities on it and
        /// whether a river runs through it. Owned tiles are handed to their faction.
        /// </summary>
        private unsafe void ComputeField(int index)
        {
            // Everything is reset first, so a repeated call recounts rather than adding to the
            // previous totals.
            MapField field = this.mapFields[index];
            field.numStones = 0;
            field.numTrees = 0;
            field.numResources.Clear();
            field.owners.Clear();
            field.buildingIndices.Clear();
            field.settlerIndices.Clear();
            field.pileIndices.Clear();
            field.hasWater = false;

            int stones = 0;
            int trees = 0;
            // Both loops stop at mapSize, so an edge field covers fewer tiles: with mapSize 100
            // and startX 96, only x 96 to 99 are visited.
            for (int x = field.startX; x < field.startX + FIELD_SIZE && x < this.mapSize; x++)
            {
                for (int y = field.startY; y < field.startY + FIELD_SIZE && y < this.mapSize; y++)
                {
                    MapTile* tile = &this.mapTiles[x * 768 + y];
                    Coord coord = new Coord((ushort)x, (ushort)y);
                    stones += tile->getNumStones();
                    if (tile->hasTree())
                        trees++;
                    if (tile->getResourceCount() > 0)
                    {
                        // count stays 0 for a resource type not yet seen in this field; each type
                        // is capped, e.g. 25 already counted plus 8 on this tile stores 30.
                        field.numResources.TryGetValue(tile->getResourceType(), out uint count);
                        field.numResources[tile->getResourceType()] = System.Math.Min(30u, count + tile->getResourceCount());
                    }
                    field.owners.Add(tile->owningPlayerIndex);
                    // Index 0 is treated as no entity on the tile, for buildings, piles and
                    // settlers alike.
                    if (tile->getBuildingIndex() != 0)
                        field.buildingIndices.Add(tile->getBuildingIndex());
                    if (tile->getPileIndex() != 0)
                        field.pileIndices.Add(tile->getPileIndex());
                    if (tile->settlerIndex != 0)
                        field.settlerIndices.Add(tile->settlerIndex);
                    if (tile->IsRiver())
                        field.hasWater = true;

                    // Negative owner indices mark unowned land and are not passed to the
                    // per-player collections.
                    if (tile->owningPlayerIndex >= 0)
                    {
                        AddMapTileCoordToPlayer(coord, tile->owningPlayerIndex);
                        if (tile->IsRiver())
                            AddRiverCoordToPlayer(coord, tile->owningPlayerIndex);
                        if (tile->getResourceType() == ResourceType.FISH && tile->getResourceCount() > 0)
                            AddFishCoordToPlayer(coord, tile->owningPlayerIndex);
                        if (SupportsRice(coord.x, coord.y))
                            AddRiceCoordToPlayer(coord, tile->owningPlayerIndex);
                    }
                }
            }
            // Stones and trees are capped once, after summing every tile; the cap of 30 also fits
            // the ushort.
            field.numStones = (ushort)System.Math.Min(30, stones);
            field.numTrees = (ushort)System.Math.Min(30, trees);
        }
    }
}
