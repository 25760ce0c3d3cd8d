/*
 * Wraps a tile array handed in by the caller, addressed as x * 768 + y, and summarises it as a
 * grid of 16×16-tile MapField blocks. The constructor builds that grid and fills it through
 * ComputeField, and UpdateFields refreshes it later. Field queries filter these blocks, while the
 * Supports* and height checks read raw tiles and their neighbours to judge single spots. The
 * private Add*CoordToPlayer helpers write coordinates into GameData.Instance faction sets, but
 * only while initFactions is true.
 */
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3
{
    public partial class MapView
    {
        private const int FIELD_SIZE = 16;
        /// <summary>
        /// Gates every Add*CoordToPlayer helper; while false they return without touching any
        /// faction.
        /// </summary>
        public bool initFactions;
        public readonly uint mapSize;
        /// <summary>
        /// Tile storage indexed x * 768 + y, so one step in x moves 768 entries whatever mapSize
        /// is.
        /// </summary>
        private readonly unsafe MapTile* mapTiles;
        /// <summary>
        /// Flat grid of blocks, x-major: block (bx, by) sits at bx * (mapSize / 16) + by, the same
        /// formula GetMapFieldByCoord uses.
        /// </summary>
        private readonly MapField[] mapFields;

        public unsafe MapView(uint mapSize, MapTile* mapTiles)
        {
            this.mapSize = mapSize;
            this.mapTiles = mapTiles;

            // For mapSize 768 this gives 48 * 48 = 2304 blocks.
            this.mapFields = new MapField[mapSize / FIELD_SIZE * mapSize / FIELD_SIZE];
            int index = 0;
            // x is the outer loop, so index advances along y first, which keeps the array x-major
            // and matches the lookup in GetMapFieldByCoord.
            for (int x = 0; x < mapSize; x += FIELD_SIZE)
            {
                for (int y = 0; y < mapSize; y += FIELD_SIZE)
                {
                    // create new mapfield
                    this.mapFields[index] = new MapField((ushort)x, (ushort)y, (ushort)(x + FIELD_SIZE/2), (ushort)(y + FIELD_SIZE/2));
                    // Fill data
                    ComputeField(index);
                    index++;
                }
            }
        }

        /// <summary>
        /// Recomputes every increment-th block starting at startIndex; with increment 4, start 0
        /// covers 0, 4, 8…, and starts 1 to 3 are needed to reach the rest.
        /// </summary>
        public void UpdateFields(int startIndex, int increment)
        {
            for(int i = startIndex; i < this.mapFields.Length; i += increment)
            {
                ComputeField(i);
            }
        }

        public IEnumerable<MapField> GetFieldsOwnedBy(sbyte playerIndex)
        {
            return this.mapFields.Where(f => f.owners.Contains(playerIndex));
        }

        /// <summary>
        /// The bound is exclusive: minStones 3 only matches blocks with 4 or more stones, and the
        /// same holds for the tree and resource filters below.
        /// </summary>
        public IEnumerable<MapField> GetFieldsWithStone(int minStones)
        {
            return this.mapFields.Where(f => f.numStones > minStones);
        }

        public IEnumerable<MapField> GetFieldsWithTree(int minTrees)
        {
            return this.mapFields.Where(f => f.numTrees > minTrees);
        }

        public IEnumerable<MapField> GetFieldsWithRiver()
        {
            return this.mapFields.Where(f => f.hasWater);
        }

        /// <summary>
        /// Blocks with no entry for the resource type are skipped rather than treated as zero.
        /// </summary>
        public IEnumerable<MapField> GetFieldsWithResourceBy(ResourceType resourceType, int min)
        {
            return this.mapFields.Where(f => f.numResources.TryGetValue(resourceType, out var val) && val > min);
        }

        /// <summary>
        /// Samples the first 64 radius offsets around (x, y), counts each matching tile's resource
        /// amount capped at 4, and scales to a percentage of the 256 maximum. Example: 32 matching
        /// tiles holding 2 each give 64 / 4 / 64 * 100 = 25. No bounds check is made, so the caller
        /// must keep every sampled offset inside the tile array.
        /// </summary>
        public unsafe float EstimateMinePercentage(ushort x, ushort y, ResourceType resourceType)
        {
            int _resources = 0;
            for (int i = 0; i < 64; i++)
            {
                RadiusOffset radiusOffset = RadiusOffsets.offsets[i];
                MapTile* mapTile = &this.mapTiles[(x + radiusOffset.x) * 768 + (y + radiusOffset.y)];
                if (mapTile->getResourceType() == resourceType)
                {
                    byte resources = mapTile->getResourceCount();
                    _resources += resources > (byte)3 ? 4 : (int)resources;
                }
            }
            return (float)_resources / 4f / 64f * 100f;
        }

        public bool IsRiver(ushort x, ushort y)
        {
            return GetTile(x, y).IsRiver();
        }

        public sbyte GetOwningPlayer(ushort x, ushort y)
        {
            return GetTile(x, y).owningPlayerIndex;
        }

        public unsafe MapTile* GetTilePointer(ushort x, ushort y)
        {
            return &this.mapTiles[x * 768 + y];
        }

        /// <summary>
        /// Returns the tile by value, so changes to the result do not reach the map; use
        /// GetTilePointer to modify in place.
        /// </summary>
        public unsafe MapTile GetTile(ushort x, ushort y)
        {
            return this.mapTiles[x * 768 + y];
        }

        public IEnumerable<int> GetTileOffsetIncludingAdjacentOffsets(ushort x, ushort y)
        {
            yield return (int)x * 768 + (int)y;
            foreach (var offset in GetAdjacentTileOffsets(x, y))
                yield return offset;
        }

        /// <summary>
        /// Yields up to six neighbours: ±x, ±y and the two diagonals (+1, +1) and (−1, −1).
        /// Neighbours past an edge of mapSize are left out, so a corner tile such as (0, 0) yields
        /// only three.
        /// </summary>
        public IEnumerable<int> GetAdjacentTileOffsets(ushort x, ushort y)
        {
            if (x < this.mapSize - 1)
                yield return ((int)x + 1) * 768 + (int)y;
            if (x > 0)
                yield return ((int)x - 1) * 768 + (int)y;
            if (y < this.mapSize - 1)
                yield return (int)x * 768 + (int)y + 1;
            if (y > 0)
                yield return (int)x * 768 + (int)y - 1;
            if (x < this.mapSize - 1 && y < this.mapSize - 1)
                yield return ((int)x + 1) * 768 + (int)y + 1;
            if (x > 0 && y > 0)
                yield return ((int)x - 1) * 768 + (int)y - 1;
        }

        /// <summary>
        /// Compares the distance to each block's centre, not to its corner, and the limit is
        /// exclusive.
        /// </summary>
        public IEnumerable<MapField> GetFieldsAround(Coord coord, int maxDistance)
        {
            return mapFields.Where(f => Utilities.GetDistance(coord, new Coord(f.centerX, f.centerY)) < maxDistance);
        }

        /// <summary>
        /// Takes the largest absolute height difference across three pairs of opposite neighbours.
        /// Example: left 10 and right 14 give 4; if the other pairs differ by less, 4 is returned.
        /// Tiles on the outer ring return 0 so that no neighbour index leaves the array.
        /// </summary>
        public unsafe int ComputeHeightChangeAround(ushort x, ushort y)
        {
            if (x <= 0 || x >= 767 || y <= 0 || y >= 767)
                return 0;
            int left = Math.Abs(this.mapTiles[(x - 1) * 768 + y].height - this.mapTiles[(x + 1) * 768 + y].height);
            int upper = Math.Abs(this.mapTiles[x * 768 + y - 1].height - this.mapTiles[x * 768 + y + 1].height);
            int diagonalDown = Math.Abs(this.mapTiles[(x - 1) * 768 + y - 1].height - this.mapTiles[(x + 1) * 768 + y + 1].height);
            return Math.Max(left, Math.Max(upper, diagonalDown));
        }

        /// <summary>
        /// The tile and each of its existing neighbours must have objectId 0, otherEntityIndex 0
        /// and bits 0 and 3 of bitmask clear (mask 9); one blocked tile rejects the spot.
        /// </summary>
        public unsafe bool SupportsPlanting(ushort x, ushort y)
        {
            foreach (int tileOffsetIncludingAdjacentOffset in GetTileOffsetIncludingAdjacentOffsets(x, y))
            {
                MapTile* mapTile = &this.mapTiles[tileOffsetIncludingAdjacentOffset];
                if (mapTile->objectId != 0 || mapTile->otherEntityIndex != 0 || (mapTile->bitmask & 9) != 0)
                    return false;
            }
            return true;
        }

        public unsafe bool SupportsFishing(ushort x, ushort y)
        {
            // Only the upper four bits of terrain are compared; the tile must have 48 there and at
            // least one neighbour must have 0.
            if ((this.mapTiles[x * 768 + y].terrain & 240) != 48)
                return false;
            foreach (int adjacentTileOffset in GetAdjacentTileOffsets(x, y))
            {
                if ((this.mapTiles[adjacentTileOffset].terrain & 240) == 0)
                    return true;
            }
            return false;
        }

        public unsafe bool IsWaterSource(ushort x, ushort y)
        {
            return this.mapTiles[x * 768 + y].IsRiver();
        }

        public unsafe bool SupportsGrain(ushort x, ushort y)
        {
            // Grain and wine split the same slope measure: grain needs a height change below 7,
            // and wine needs 7 or more.
            return (this.mapTiles[x * 768 + y].terrain & 240) == FIELD_SIZE && SupportsPlanting(x, y) && ComputeHeightChangeAround(x, y) < 7;
        }

        public unsafe bool SupportsRice(ushort x, ushort y)
        {
            MapTile* mapTile = &this.mapTiles[x * 768 + y];
            // Unlike the other crops, rice compares the full terrain byte and checks only this
            // tile, without the neighbour test of SupportsPlanting.
            return mapTile->terrain == 21 && mapTile->otherEntityIndex == 0 && (mapTile->bitmask & 9) == 0;
        }

        public unsafe bool SupportsWine(ushort x, ushort y)
        {
            MapTile* mapTile = &this.mapTiles[x * 768 + y];
            if ((mapTile->terrain == 16 || mapTile->terrain == 22 || mapTile->terrain == 24) && SupportsPlanting(x, y))
                return ComputeHeightChangeAround(x, y) >= 7;
            return false;
        }

        public unsafe bool SupportsTrees(ushort x, ushort y)
        {
            MapTile* mapTile = &this.mapTiles[x * 768 + y];
            return (mapTile->terrain & 240) == FIELD_SIZE && mapTile->terrain != 28 && SupportsPlanting(x, y);
        }

        /// <summary>
        /// Looks among the first 90 radius offsets for a terrain-5 tile that has no objectId 114
        /// nearby and touches a terrain-48 neighbour. It returns true on the first such candidate
        /// and false if none qualifies.
        /// </summary>
        public unsafe bool SupportsPlank(ushort x, ushort y, int playerIndex = -1)
        {
            for (int index1 = 0; index1 < 90; ++index1)
            {
                RadiusOffset offset1 = RadiusOffsets.offsets[index1];
                int offsetX = (int)x + offset1.x;
                int offsetY = (int)y + offset1.y;
                if (offsetX >= 0 && offsetX < (int)this.mapSize && offsetY >= 0 && offsetY < (int)this.mapSize && this.mapTiles[offsetX * 768 + offsetY].terrain == 5)
                {
                    bool hasPlanksAround = false;
                    foreach (RadiusOffset offset2 in RadiusOffsets.offsets)
                    {
                        // The scan stops at the first offset with distance 10 or more, so only the
                        // offsets listed before it are checked.
                        if (offset2.distance >= 10)
                            break;
                        int radiusOffX = offsetX + offset2.x;
                        int radiusOffY = offsetY + offset2.y;
                        if (radiusOffX >= 0 && radiusOffX < (int)this.mapSize && radiusOffY >= 0 && radiusOffY < (int)mapSize && this.mapTiles[radiusOffX * 768 + radiusOffY].objectId == 114)
                        {
                            hasPlanksAround = true;
                            break;
                        }
                    }
                    if (!hasPlanksAround)
                    {
                        foreach (int adjacentTileOffset in GetAdjacentTileOffsets((ushort)offsetX, (ushort)offsetY))
                        {
                            MapTile* mapTile = &this.mapTiles[adjacentTileOffset];
                            if (mapTile->terrain == 48)
                            {
                                // A neighbour owned by another player ends the neighbour scan for
                                // this candidate only; the outer loop goes on with the next
                                // candidate.
                                if (playerIndex != -1 && mapTile->owningPlayerIndex != playerIndex)
                                    break;
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        public unsafe List<MapTile> GetListOfMapTilesOwnedBy(int playerindex)
        {
            List<MapTile> mapTileList = new List<MapTile>();
            // Reads the first mapSize * mapSize entries in storage order and copies each matching
            // tile into the list.
            for (int mapTilesOwned = 0; mapTilesOwned < (int)mapSize * (int)mapSize; mapTilesOwned++)
            {
                if ((int)this.mapTiles[mapTilesOwned].owningPlayerIndex == playerindex)
                    mapTileList.Add(this.mapTiles[mapTilesOwned]);
            }
            return mapTileList;
        }

        /// <summary>
        /// The four Add helpers share one guard: factions must be initialised, the index must not
        /// be negative, the faction slot must be non-null, and the coordinate must not be in that
        /// faction's blockedCoords.
        /// </summary>
        private void AddMapTileCoordToPlayer(Coord coord, int playerIndex)
        {
            if (!this.initFactions || playerIndex < 0 || GameData.Instance.factions[playerIndex] == null || GameData.Instance.factions[playerIndex].blockedCoords.Contains(coord))
                return;
            GameData.Instance.factions[playerIndex].ownedMapTileCoords.Add(coord);
        }

        private void AddRiverCoordToPlayer(Coord coord, int playerIndex)
        {
            if (!this.initFactions || playerIndex < 0 || GameData.Instance.factions[playerIndex] == null || GameData.Instance.factions[playerIndex].blockedCoords.Contains(coord))
                return;
            GameData.Instance.factions[playerIndex].ownedRiverCoords.Add(coord);
        }

        private void AddFishCoordToPlayer(Coord coord, int playerIndex)
        {
            if (!this.initFactions || playerIndex < 0 || GameData.Instance.factions[playerIndex] == null || GameData.Instance.factions[playerIndex].blockedCoords.Contains(coord))
                return;
            GameData.Instance.factions[playerIndex].ownedFishCoords.Add(coord);
        }

        private void AddRiceCoordToPlayer(Coord coord, int playerIndex)
        {
            if (!this.initFactions || playerIndex < 0 || GameData.Instance.factions[playerIndex] == null || GameData.Instance.factions[playerIndex].blockedCoords.Contains(coord))
                return;
            GameData.Instance.factions[playerIndex].ownedRiceCoords.Add(coord);
        }
        public MapField GetMapFieldByCoord(Coord coord)
        {
            var mapFields = this.mapFields;
            // Coordinates are checked against mapSize only; a coordinate at mapSize or beyond
            // throws instead of indexing past the grid.
            if (coord.x >= mapSize || coord.y >= mapSize)
            {
                throw new ArgumentException("Die angegebene Koordinate liegt außerhalb des Kartengrößenbereichs.");
            }

            int fieldX = coord.x / FIELD_SIZE;
            int fieldY = coord.y / FIELD_SIZE;
            // Example with mapSize 768: coord (40, 20) gives block (2, 1) and index 2 * 48 + 1 =
            // 97.
            int index = fieldX * (int)(mapSize / FIELD_SIZE) + fieldY;
            return mapFields[index];
        }
    }
}
