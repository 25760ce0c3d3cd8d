using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.common;
using settlers_ai.s3.api;

namespace settlers_ai.functions;

/// <summary>
/// Computes tile ownership from all towers by flood fill over the 768x768 Tile grid; the grid is
/// sized for the largest map and only tiles inside mapSize are visited.
/// </summary>
public class ExpansionCalculator
{
    /// <summary>
    /// Weight for impassable terrain. It is far below Int32.MaxValue, so CalculateExpansion still
    /// enqueues such tiles; only the weighted search makes them costly.
    /// </summary>
    private const int MAX_WEIGHT = 5000000;
    private const int MEDIUM_WEIGHT = 100;
    private const int LOW_WEIGHT = 1;
    private const int DEFAULT_WEIGHT = 2;

    private HashSet<byte> uniqueTerrainTypes = new HashSet<byte>();
    private int gain = 1;


    /// <summary>
    /// Terrain bytes are matched as whole values. A byte in none of the three sets gets
    /// DEFAULT_WEIGHT and a console line.
    /// </summary>
    private static readonly HashSet<byte> UnpassableTerrains = new()
    {
        0x30,
        0x03, 0x04, 0x05, 0x06, 0x07, 0x02, 0x81, 0x80, 0x23, 0x70, 0x50, 0x51
    };
    private static readonly HashSet<byte> SlowTerrains = new()
    {
        0x14, 0x00, 0x01, 0x15, 0x17, 0x11, 0x21, 0x22, 0x41, 0x40, 0x12, 0x13, 0x91, 0x90, 0x62, 0x60, 0x61, 0x63, 0x20
    };
    
    private static readonly HashSet<byte> FastTerrains = new()
    {
        0x1C,
        0x10,
        0x18,
    };

    public Tile[,] map { get; }    
    public ExpansionCalculator()
    {
        // Fixed size: IsInside checks only against mapSize, so a mapSize above 768 would index
        // past this array.
        int mapDimension = 768;
        
        map = new Tile[mapDimension, mapDimension];
        
        for (int i = 0; i < mapDimension; i++)
        {
            for (int j = 0; j < mapDimension; j++)
            {
                map[i, j] = new Tile();
            }
        }
    }

    /// <summary>
    /// Coord fields are cast from ushort, so negative values cannot occur and only the upper bound
    /// needs checking.
    /// </summary>
    private bool IsInside(Coord p)
    {
        return p.x < GameData.Instance.mapView.mapSize && p.y < GameData.Instance.mapView.mapSize;
    }
    
    private int GetTerrainWeight(byte terrain)
    {
        if (UnpassableTerrains.Contains(terrain))
        {
            return MAX_WEIGHT;
        }
        if (SlowTerrains.Contains(terrain))
        {
            return MEDIUM_WEIGHT;
        }
        if (FastTerrains.Contains(terrain))
        {
            return LOW_WEIGHT;
        }

        // Unknown terrain costs 2, between fast (1) and slow (100), so it is only slightly worse
        // than fast ground.
        System.Console.WriteLine($"New {DEFAULT_WEIGHT} terrain type: {terrain}");
        return DEFAULT_WEIGHT;
    }
    
    
    
    /// <summary>
    /// Returns the set of coordinates around the given coordinate.
    /// </summary>
    /// <param name="coord"></param>
    /// <returns></returns>
    private List<Coord> GetNeighbors(Coord coord)
    {
        return GameData.Instance.gameApi.GetCoordinatesAround(coord.x, coord.y, 1).Select(coordinate=> new Coord(coordinate.Item1, coordinate.Item2)).ToList();
    }
    
    /// <summary>
    /// Calculate the expansion of the buildings in the map.
    /// BFS traversal of the map from the buildings. The ownership of the tile is calculated and stored in 
    /// PlayerId. Maximum expansion per tile is 1.
    /// </summary>
    public void CalculateExpansion()
    {
        // Each entry carries the owning player so that ownership spreads from the tower it was
        // reached from.
        var list = new Queue<(Coord, int)> { };
        // Ownership from an earlier run is cleared, so a second run starts from the towers again.
        foreach (var tile in map) tile.PlayerId = -1;
        
        // Calculate expandsion
        
        foreach (var tower in GameData.Instance.buildingFunctions.GetAllTowers())
        {
            Building b = tower;
            list.Enqueue((b.center, b.owningPlayerIndex));
            // Towers are claimed before the loop starts, so no neighbour fill can overwrite a
            // tower tile; where fills meet, the tower processed first keeps a tile.
            map[b.center.x, b.center.y].PlayerId = b.owningPlayerIndex;
        }
        while (list.Count > 0)
        {
            var tuple = list.Dequeue();
            Coord p = tuple.Item1;
            int playerId = tuple.Item2;
        
            
            foreach (var newCoord in GetNeighbors(p))
            {
                if (!IsInside(newCoord))
                {
                    continue;
                }
                // PlayerId == -1 marks an unclaimed tile; a claimed tile is never revisited, so
                // every tile is enqueued at most once.
                if (map[newCoord.x, newCoord.y].PlayerId == -1 )
                {
                    var tile = GameData.Instance.mapView.GetTile(newCoord.x, newCoord.y);
                    
                    // Every weight is below Int32.MaxValue, so this test always passes and terrain
                    // does not block the plain fill.
                    if (GetTerrainWeight(tile.terrain) < Int32.MaxValue)
                    {
                        list.Enqueue((newCoord, playerId));
                        map[newCoord.x, newCoord.y].PlayerId = playerId;
                    }
                }
            }
        }

        CalculateBorders();
    }
    
    /// <summary>
    /// Search for borders in the territory of a player. Set the IsBorder property to True if the tile is a border.
    /// Basically iterate over the territory and check the neighbors of each tile. If the neighbor is not owned by the same
    /// player, we have a contact to another player. 
    /// </summary>
    private void CalculateBorders()
    {
        // Scans the whole 768x768 grid; tiles outside mapSize keep PlayerId -1, and a tile next to
        // one with a different id is marked as a border.
        for (int i = 0; i < map.GetLength(0); i++)
        {
            for (int j = 0; j < map.GetLength(1); j++)
            {
                var tile = map[i, j];
                var neighbors = GetNeighbors(new Coord((ushort)i, (ushort)j));
                tile.IsBorder = neighbors.Any(neighbor => IsInside(neighbor) && map[neighbor.x, neighbor.y].PlayerId != tile.PlayerId);
            }
        }
    }
    
    /// <summary>
    /// Dijkstra-style fill: a tile goes to the tower with the cheapest summed terrain cost.
    /// Example: two slow tiles cost 100 + 100 = 200, which loses to any path of fewer than 200 fast
    /// tiles.
    /// </summary>
    public void CalculateExpansionWithSpeed()
    {
        // Priority queue
        PriorityQueue<Coord, int> queue = new PriorityQueue<Coord,int>();
        
        // Create an array for storing the walking cost of tiles
        int[,] walkingCosts = new int[map.GetLength(0), map.GetLength(1)];
        for (int i = 0; i < walkingCosts.GetLength(0); i++)
        {
            for (int j = 0; j < walkingCosts.GetLength(1); j++)
            {
                walkingCosts[i, j] = Int32.MaxValue;
                // Ownership and spots from an earlier run are cleared, so a second run starts afresh.
                map[i, j].PlayerId = -1;
                map[i, j].BuildingCanBePlaced = false;
            }
        }
        
        // Initialize queue    
        foreach(var tower in GameData.Instance.buildingFunctions.GetAllTowers())
        {
            Building b = tower;
            // Every tower starts at cost 0, so all players expand at the same time.
            queue.Enqueue(b.center, 0);
            walkingCosts[b.center.x, b.center.y] = 0;
            map[b.center.x, b.center.y].PlayerId = b.owningPlayerIndex;
        }

        while(queue.Count > 0)
        {
            // Get tile with smallest costs
            Coord p = queue.Dequeue();
            
            // For each valid neighbor of the current tile
            foreach (var newCoord in GetNeighbors(p))
            {
                
                if (!IsInside(newCoord))
                {
                    continue;
                }
                
                // Once a tile has an owner it is skipped, even if a cheaper path reaches it later,
                // so the first relaxation decides ownership.
                if (map[newCoord.x, newCoord.y].PlayerId == -1)
                {
                    var tile = GameData.Instance.mapView.GetTile(newCoord.x, newCoord.y);
                    var tileWeight = GetTerrainWeight(tile.terrain);
                    // At most a few MAX_WEIGHT steps are summed before a tile is claimed, so the
                    // int sum stays within range on a 768-wide map.
                    var costs = walkingCosts[p.x, p.y] + tileWeight;
                    if(costs < walkingCosts[newCoord.x, newCoord.y])
                    {
                        walkingCosts[newCoord.x, newCoord.y] = costs;
                        queue.Enqueue(newCoord, costs);
                        // BuildingCanBePlaced is set only here and only to true; each run clears it
                        // first.
                        map[newCoord.x, newCoord.y].PlayerId = map[p.x, p.y].PlayerId;
                        //Store if we can place a building
                        if (tile.objectId == 0)
                        {
                            map[newCoord.x, newCoord.y].BuildingCanBePlaced = true;
                        }
                    }
                }
            }
        }

        CalculateBorders();
    }
    
    
    /// <summary>
    /// Count the number of tiles with a certain terrain type in the map. For feature engineering.  
    /// </summary>
    public Dictionary<byte, int> CountTerrainTypes()
    {
        // Reads terrain from the live map view for the positions inside mapSize only.
        var terrainCounts = new Dictionary<byte, int>();
        
        for (int i = 0; i < GameData.Instance.mapView.mapSize; i++)
        {
            for (int j = 0; j < GameData.Instance.mapView.mapSize; j++)
            {
                var tile = GameData.Instance.mapView.GetTile((ushort)i, (ushort)j);
                byte terrain = tile.terrain;
                if (terrainCounts.ContainsKey(terrain))
                {
                    terrainCounts[terrain]++;
                }
                else
                {
                    terrainCounts[terrain] = 1;
                }
            }
        }
        
        return terrainCounts;
    }
}
