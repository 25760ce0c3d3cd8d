/*
 * Answers map queries for the AI by reading the shared GameData.Instance map view and game API. It
 * picks owned fields richest in a resource, sums stones or trees around a coordinate, collects
 * tiles that hold rice, river or fish, and finds the nearest field with a resource that the player
 * does not yet own. The field pickers reduce a list with Aggregate seeded by its first element and
 * guard that list with Any, so an empty list gives null and a tie goes to the later field.
 * GetClossestMapFildBy maps an ImportantResources value onto the matching not-owned finder, which
 * drops the player's own fields and takes the center closest by Utilities.GetDistance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.s3;
using settlers_ai.s3.api;

namespace settlers_ai.functions;

internal static class MapFunctions
{
    private static readonly string className = "MapFunctions";

    /// <summary>
    /// Returns an owned field rated by its numResources entry for resourceType, or null when the
    /// player owns no field.
    /// </summary>
    public static MapField GetHighestResourceFieldOwnedBy(sbyte playerIndex, ResourceType resourceType)
    {
        var resourceFieldensOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();

        if (resourceFieldensOwned.Any())
        {
            // The reducer keeps a only while a has an entry and b has none or a strictly smaller
            // one; otherwise b wins. So ties go to the later field, and if no field has an entry
            // the last field is returned. Example: counts 5, none, 5 give the third field.
            return resourceFieldensOwned.Aggregate(resourceFieldensOwned.First(),
                (a, b) =>
                    a.numResources.TryGetValue(resourceType, out var numResourceA) &&
                    (!b.numResources.TryGetValue(resourceType, out _) ||
                     b.numResources.TryGetValue(resourceType, out var numResourceB) &&
                     numResourceA > numResourceB)
                        ? a
                        : b);
        }

        return null;
    }

    /// <summary>
    /// Picks the field with the most stones among those GetHighestStoneFieldsWithStoneOwnedBy
    /// returns, so only fields above minNumStone qualify; null when none do. Equal counts resolve
    /// to the later field.
    /// </summary>
    public static MapField GetHighestStoneFieldOwnedBy(sbyte playerIndex, int minNumStone)
    {
        var highestStoneFieldensOwned = GetHighestStoneFieldsWithStoneOwnedBy(playerIndex, minNumStone);

        if (highestStoneFieldensOwned.Any())
        {
            return highestStoneFieldensOwned.Aggregate(highestStoneFieldensOwned.First(),
                (a, b) =>
                    a.numStones > b.numStones
                        ? a
                        : b);
        }

        return null;
    }

    /// <summary>
    /// Filters owned fields to those whose numStones is strictly greater than minStones, so
    /// minStones 0 drops fields with no stones. The list keeps the order of GetFieldsOwnedBy and is
    /// empty, not null, when nothing matches.
    /// </summary>
    public static List<MapField> GetHighestStoneFieldsWithStoneOwnedBy(sbyte playerIndex, int minStones)
    {
        var stoneFieldensOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();
        var result = new List<MapField>();

        foreach (var mapField in stoneFieldensOwned)
            if (mapField.numStones > minStones)
                result.Add(mapField);

        return result;
    }

    /// <summary>
    /// Same exclusive threshold as the stone filter but on numTrees, returning only each matching
    /// field's center coordinate.
    /// </summary>
    public static List<Coord> GetFieldCoordsWithTreesOwnedBy(sbyte playerIndex, int minTrees)
    {
        var trees = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();
        var result = new List<Coord>();

        foreach (var mapField in trees)
            if (mapField.numTrees > minTrees)
                result.Add(new Coord(mapField.centerX, mapField.centerY));
        return result;
    }

    /// <summary>
    /// Sums getNumStones over every tile that GetCoordinatesAround yields for the center and
    /// distance.
    /// </summary>
    public static int GetNumberOfStonesAround(Coord centerCoord, int distance, sbyte playerIndex,
        bool skipLandOwnerCheck = false)
    {
        var sumStones = 0;
        var gameApi = GameData.Instance.gameApi;
        var mapView = GameData.Instance.mapView;
        foreach (var (coordX, coordY, _) in gameApi.GetCoordinatesAround(centerCoord, distance))
        {
            var tile = mapView.GetTile(coordX, coordY);
            var nextTile = mapView.GetTile((ushort)(coordX + 1), (ushort)(coordY + 1));
            // A tile counts only when it and its diagonal neighbour at x+1, y+1 both belong to the
            // player, unless skipLandOwnerCheck is set; only the first tile's stones are added,
            // and the neighbour is read for ownership alone.
            if (skipLandOwnerCheck || (tile.owningPlayerIndex == playerIndex && nextTile.owningPlayerIndex == playerIndex))
                sumStones += tile.getNumStones();
        }

        return sumStones;
    }

    
    /// <summary>
    /// Collects every coordinate within maxDistance of each building's center that lies on land
    /// owned by that building's own owner, so buildings of different players each contribute their
    /// own land.
    /// </summary>
    public static List<Coord> GetCoordsAroundBuilding(Building[] buildings, int maxDistance)
    {
        var coords = new List<Coord>();

        for (var i = 0; i < buildings.Length; i++)
        {
            foreach (var (x, y, _) in GameData.Instance.gameApi.GetCoordinatesAround(buildings[i].center, maxDistance))
            {
                // The Exists check keeps each coordinate once where the areas of several buildings
                // overlap.
                if (GameData.Instance.mapView.GetTile(x, y).owningPlayerIndex ==
                    buildings[i].owningPlayerIndex && !coords.Exists(c => c.x == x && c.y == y)) coords.Add(new Coord(x, y));
            }
        }

        return coords;
    }

    /// <summary>
    /// Counts tiles holding a tree, one per tile whatever the amount. Unlike the stone sum, only
    /// the tile itself is checked for ownership, and skipLandOwnerCheck counts every tile in range.
    /// </summary>
    public static int GetNumberOfWoodAround(Coord centerCoord, int distance, sbyte playerIndex,
        bool skipLandOwnerCheck = false)
    {
        var sumWood = 0;
        foreach (var (coordX, coordY, _) in GameData.Instance.gameApi.GetCoordinatesAround(centerCoord, distance))
        {
            var tile = GameData.Instance.mapView.GetTile(coordX, coordY);
            if ((tile.owningPlayerIndex == playerIndex || skipLandOwnerCheck) && tile.hasTree()) sumWood++;
        }

        return sumWood;
    }

    /// <summary>
    /// Returns the owned field with the most numTrees, or null when the player owns none; no
    /// minimum applies, so a field without trees can come back.
    /// </summary>
    public static MapField GetHighestTreeFieldOwnedBy(sbyte playerIndex)
    {
        var treesOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();

        if (treesOwned.Any())
        {
            return treesOwned.Aggregate(treesOwned.First(),
                (a, b) =>
                    a.numTrees > b.numTrees
                        ? a
                        : b);
        }

        return null;
    }

    /// <summary>
    /// Returns null if nothing is owned; when no owned field has a fish entry, the reducer falls
    /// through to b each step and the last owned field is returned.
    /// </summary>
    public static MapField GetHighestFishFieldOwnedBy(sbyte playerIndex)
    {
        var fieldensOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();

        if (fieldensOwned.Any())
        {
            // Keeps a only when a holds fish and b either has no fish or holds strictly less, so a
            // fish-less field later in the list cannot displace the richest one.
            return fieldensOwned.Aggregate(fieldensOwned.First(),
                (a, b) =>
                    a.numResources.TryGetValue(ResourceType.FISH, out var numFishA) &&
                    (!b.numResources.TryGetValue(ResourceType.FISH, out var numFishB) ||
                     numFishA > numFishB)
                        ? a
                        : b);
        }

        return null;
    }

    /// <summary>
    /// Lazily filters owned fields to those whose fish entry exceeds minFish. It returns null when
    /// the player owns no field but an empty sequence when fields exist and none qualify, so
    /// callers must handle both.
    /// </summary>
    public static IEnumerable<MapField> GetFishFieldOwnedBy(sbyte playerIndex, int minFish)
    {
        var fieldensOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();

        if (fieldensOwned.Any())
        {
            return fieldensOwned.Where(f => f.numResources.TryGetValue(ResourceType.FISH, out var numFishA) && numFishA > minFish);
        }

        return null;
    }

    /// <summary>
    /// Logs the field and delegates to the Coord overload, using the field's center as the target.
    /// </summary>
    public static MapField GetClosestFieldOwendBy(sbyte playerIndex, MapField mapField)
    {
        GameData.Instance.logger.Log(playerIndex, className, $"mapField: numStones: {mapField.numStones} to be implemented! " +
                                   $"{mapField.centerX}/{mapField.centerY} Owned:{mapField.owners.Last()}");
        var mapFieldCoord = new Coord(mapField.centerX, mapField.centerY);
        return GetClosestFieldOwendBy(playerIndex, mapFieldCoord);
    }

    /// <summary>
    /// Returns the owned field whose center is nearest mapFieldCoord by Utilities.GetDistance, or
    /// null when none is owned. Because the comparison is strict, of two equally distant fields the
    /// later one wins.
    /// </summary>
    public static MapField GetClosestFieldOwendBy(sbyte playerIndex, Coord mapFieldCoord)
    {
        var fieldensOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList();

        if (fieldensOwned.Any())
        {
            return fieldensOwned.Aggregate(fieldensOwned.First(),
                (a, b) =>
                    Utilities.GetDistance(new Coord(a.centerX, a.centerY), mapFieldCoord) < Utilities.GetDistance(
                        new Coord(b.centerX, b.centerY), mapFieldCoord)
                        ? a
                        : b);
        }

        return null;
    }
    
    /// <summary>
    /// Same nearest search, first restricted to owned fields whose center tile lies in
    /// ecoSectorIndex, so a closer field in another sector is never chosen; null when none match.
    /// </summary>
    public static MapField GetClosestFieldOwendBy(sbyte playerIndex, Coord mapFieldCoord, int ecoSectorIndex)
    {
        var fieldensOwned = GameData.Instance.mapView.GetFieldsOwnedBy(playerIndex).ToList().Where(f => GameData.Instance.mapView.GetTile(f.centerX, f.centerY).ecoSectorIndex == ecoSectorIndex).ToList();

        if (fieldensOwned.Any())
        {
            return fieldensOwned.Aggregate(fieldensOwned.First(),
                (a, b) =>
                    Utilities.GetDistance(new Coord(a.centerX, a.centerY), mapFieldCoord) < Utilities.GetDistance(
                        new Coord(b.centerX, b.centerY), mapFieldCoord)
                        ? a
                        : b);
        }

        return null;
    }
    
    /// <summary>
    /// Narrows the game API's area query to a ring: only coordinates whose reported distance equals
    /// distance exactly are yielded. Example: distance 3 yields the tiles at 3 and skips those at
    /// 0, 1 or 2. The query runs again on each enumeration.
    /// </summary>
    public static IEnumerable<(ushort coordX, ushort coordY, ushort distance)> GetCoordinatesAround(Coord coord, int distance)
    {
        var coords = GameData.Instance.gameApi.GetCoordinatesAround(coord.x, coord.y, distance);
        foreach (var (coordX, coordY, dist) in coords)
        {
            if (dist == distance) yield return (coordX, coordY, dist);
        }
    }

    /// <summary>
    /// Takes the fields the map view reports for minStones and returns the one nearest coord that
    /// the player does not own, or null. The wood, river and resource variants below share this
    /// shape and differ only in the map view query.
    /// </summary>
    public static MapField GetClosestStoneFieldNotOwnedBy(sbyte playerIndex, Coord coord, int minStones)
    {
        var fieldsWithStones = GameData.Instance.mapView.GetFieldsWithStone(minStones).ToList();

        if (fieldsWithStones.Any()) return GetClosestFieldNotOwnedBy(playerIndex, fieldsWithStones, coord);

        return null;
    }
    
    public static MapField GetClosestWoodFieldNotOwnedBy(sbyte playerIndex, Coord coord, int minWood)
    {
        var fieldsWithTree = GameData.Instance.mapView.GetFieldsWithTree(minWood).ToList();

        if (fieldsWithTree.Any()) return GetClosestFieldNotOwnedBy(playerIndex, fieldsWithTree, coord);

        return null;
    }
    
    /// <summary>
    /// Has no threshold, which is why GetClossestMapFildBy passes no min for RIVER.
    /// </summary>
    public static MapField GetClosestRiverFieldNotOwnedBy(sbyte playerIndex, Coord coord)
    {
        var fieldsWithRiver = GameData.Instance.mapView.GetFieldsWithRiver().ToList();
        
        if (fieldsWithRiver.Any()) return GetClosestFieldNotOwnedBy(playerIndex, fieldsWithRiver, coord);
        
        return null;
    }
    
    public static MapField GetClosestRecourceNotOwnedBy(sbyte playerIndex, ResourceType resourceType, Coord coord, int min)
    {
        var fieldsWithResource = GameData.Instance.mapView.GetFieldsWithResourceBy(resourceType, min).ToList();
        
        if (fieldsWithResource.Any()) return GetClosestFieldNotOwnedBy(playerIndex, fieldsWithResource, coord);
        
        return null;
    }

    /// <summary>
    /// Keeps fields whose owners list lacks playerIndex. Except also removes duplicate fields under
    /// MapField's equality, so the result is distinct even if the input was not.
    /// </summary>
    private static List<MapField> GetFieldsNotOwnedBy(sbyte playerIndex, List<MapField> mapFields)
        => mapFields.Except(mapFields.Where(f => f.owners.Contains(playerIndex))).ToList();

    /// <summary>
    /// Drops the fields the player owns, then reduces to the one whose center is nearest coord;
    /// null when that filter empties the list. Ties go to the later field.
    /// </summary>
    private static MapField GetClosestFieldNotOwnedBy(sbyte playerIndex, List<MapField> mapFields, Coord coord)
    {
        mapFields = GetFieldsNotOwnedBy(playerIndex, mapFields);
        if (mapFields.Any())
        {
            return mapFields.Aggregate(mapFields.First(),
                (a, b) =>
                    Utilities.GetDistance(new Coord(a.centerX, a.centerY), coord) < Utilities.GetDistance(
                        new Coord(b.centerX, b.centerY), coord)
                        ? a
                        : b);
        }

        return null;
    }
    
    /// <summary>
    /// Keeps only fields whose owners list holds exactly one entry, equal to -1. owners must not be
    /// empty, since First throws on an empty list.
    /// </summary>
    public static List<MapField> GetFieldsNotOwnedByAnyPlayer(List<MapField> mapFields)
        => mapFields.Except(mapFields.Where(f => f.owners.Count > 1 || f.owners.First() != (sbyte)-1)).ToList();

    /// <summary>
    /// Scans a 16 by 16 tile box starting 8 tiles up and left of the field center and yields the
    /// player's tiles where ownership changes. Centers below 8 wrap around under the ushort cast.
    /// </summary>
    public static IEnumerable<Coord> GetBorder(sbyte playerIndex, MapField mapField)
    {
        var coordX = (ushort)(mapField.centerX - 8);
        var coordY = (ushort)(mapField.centerY - 8);
        for (var x = 0; x < 16; x++)
        {
            for (var y = 0; y < 16; y++)
            {
                // Tiles that cannot carry trees are skipped before any ownership is read.
                if (!GameData.Instance.mapView.SupportsTrees((ushort)(coordX + x), (ushort)(coordY + y))) continue;
                var owningPlayerIndex = GameData.Instance.mapView.GetOwningPlayer((ushort)(coordX + x), (ushort)(coordY + y));
                var mapTileCompare1Owner = GameData.Instance.mapView.GetOwningPlayer((ushort)(coordX + x), (ushort)(coordY + y + 1));
                var mapTileCompare2Owner = GameData.Instance.mapView.GetOwningPlayer((ushort)(coordX + x + 1), (ushort)(coordY + y));
                // A tile is a border candidate only when its owner differs from the tile below
                // (y+1) or the tile to the right (x+1).
                if (owningPlayerIndex == mapTileCompare1Owner && owningPlayerIndex == mapTileCompare2Owner) continue;
                var mapTile0 = GameData.Instance.mapView.GetTile((ushort)(coordX + x), (ushort)(coordY + y));
                var mapTile1 = GameData.Instance.mapView.GetTile((ushort)(coordX + x), (ushort)(coordY + y + 1));
                var mapTile2 = GameData.Instance.mapView.GetTile((ushort)(coordX + x + 1), (ushort)(coordY + y));
                GameData.Instance.logger.Log(playerIndex, className, $"MapTile 0 objectId: {mapTile0.objectId} otherEntityIndex {mapTile0.otherEntityIndex} bitmask: {mapTile0.bitmask} Coord: {(ushort)(coordX + x)}/{(ushort)(coordY + y)} Owned:{mapField.owners.Last()}");
                GameData.Instance.logger.Log(playerIndex, className, $"MapTile 1 objectId: {mapTile1.objectId} otherEntityIndex {mapTile1.otherEntityIndex} bitmask: {mapTile1.bitmask} Coord: {(ushort)(coordX + x)}/{(ushort)(coordY + y + 1)} Owned:{mapField.owners.Last()}");
                GameData.Instance.logger.Log(playerIndex, className, $"MapTile 2 objectId: {mapTile2.objectId} otherEntityIndex {mapTile2.otherEntityIndex} bitmask: {mapTile2.bitmask} Coord: {(ushort)(coordX + x + 1)}/{(ushort)(coordY + y)} Owned:{mapField.owners.Last()}");
                // Each of the three compared tiles is yielded if the player owns it, so one
                // coordinate can come out more than once across neighbouring steps. Example:
                // (10,10) owned by the player, with (10,11) and (11,10) owned by another, yields
                // just (10,10).
                if (owningPlayerIndex == playerIndex) yield return new Coord((ushort)(coordX + x), (ushort)(coordY + y));
                if (mapTileCompare1Owner == playerIndex) yield return new Coord((ushort)(coordX + x), (ushort)(coordY + y + 1));
                if (mapTileCompare2Owner == playerIndex) yield return new Coord((ushort)(coordX + x + 1), (ushort)(coordY + y));
            }
        }
    }

    /// <summary>
    /// Lazily filters the given coordinates, in their order, to those the map view says support
    /// rice.
    /// </summary>
    public static IEnumerable<Coord> SupportsRice(List<Coord> maptileCoords)
    {
        foreach (var maptileCoord in maptileCoords)
        {
            if (GameData.Instance.mapView.SupportsRice(maptileCoord.x, maptileCoord.y))
                yield return maptileCoord;
        }
    }
    
    /// <summary>
    /// Scans a square of side 2 * maxDistance whose top-left corner is coord minus maxDistance,
    /// clamped at 0, walking row by row.
    /// </summary>
    public static IEnumerable<Coord> GetRice(Coord coord, int maxDistance)
    {
        var leftUpperCoordX = coord.x < maxDistance ? (ushort)0 : (ushort)(coord.x - maxDistance);
        var leftUpperCoordY = coord.y < maxDistance ? (ushort)0 : (ushort)(coord.y - maxDistance);
        var numTiles = maxDistance * 2 * maxDistance * 2;

        for (var i = 0; i < numTiles; i++)
        {
            // Index i maps to row i / side and column i % side. Example: coord (5,20) and
            // maxDistance 8 give corner (0,12) and side 16, so 256 tiles; i = 17 tests (1,13).
            // Clamping shifts the box rather than shrinking it, so x covers 0 to 15 instead of
            // centering on 5.
            var y = i / (maxDistance * 2);
            var x = i % (maxDistance * 2);
            if (GameData.Instance.mapView.SupportsRice((ushort)(leftUpperCoordX + x), (ushort)(leftUpperCoordY + y)))
                yield return new Coord((ushort)(leftUpperCoordX + x), (ushort)(leftUpperCoordY + y));
        }
    }

    private static bool CheckTile(sbyte playerIndex, ushort x, ushort y)
    {
        if (GameData.Instance.mapView.GetTile(x, y).owningPlayerIndex == playerIndex) return true;

        return false;
    }

    /// <summary>
    /// True when some owner other than playerIndex is in the player's team as given by
    /// playerFunctions; the player's own ownership never counts.
    /// </summary>
    public static bool CheckIfMapfieldOwnedByAlly(sbyte playerIndex, MapField mapfield)
    {
        var alliedPlayers = GameData.Instance.playerFunctions.GetListOfPlayIndexInTeam(GameData.Instance.playerFunctions.GetTeamBy(playerIndex)).ToList();
        foreach (var owner in mapfield.owners)
        {
            if (owner != playerIndex && alliedPlayers.Contains(owner)) return true;
        }

        return false;
    }

    public static IEnumerable<Coord> GetRiver(MapField mapField)
    {
        return GetRiver(new Coord(mapField.centerX, mapField.centerY));
    }

    /// <summary>
    /// Uses a half-width of 8 around the coordinate.
    /// </summary>
    public static IEnumerable<Coord> GetRiver(Coord coord)
    {
        return GetRiver(coord, 8);
    }
    
    /// <summary>
    /// Same row-by-row square scan as GetRice, yielding tiles the map view marks as river;
    /// coordinates above 768 are skipped before IsRiver is asked.
    /// </summary>
    public static IEnumerable<Coord> GetRiver(Coord coord, int maxDistance)
    {
        var startX = coord.x < maxDistance ? (ushort)0 : (ushort)(coord.x - maxDistance);
        var startY = coord.y < maxDistance ? (ushort)0 : (ushort)(coord.y - maxDistance);
        var numTiles = maxDistance * 2 * maxDistance * 2;

        for (var i = 0; i < numTiles; i++)
        {
            var y = i / (maxDistance * 2);
            var x = i % (maxDistance * 2);
            if ((startX + x) >= 0 && (startX + x) <= 768 && (startY + y) >= 0 && (startY + y) <= 768 &&
                GameData.Instance.mapView.IsRiver((ushort)(startX + x), (ushort)(startY + y)))
                yield return new Coord((ushort)(startX + x), (ushort)(startY + y));
        }
    }

    /// <summary>
    /// Lazily filters the given coordinates, in their order, to river tiles.
    /// </summary>
    public static IEnumerable<Coord> GetRiver(List<Coord> maptileCoords)
    {
        foreach (var maptileCoord in maptileCoords)
        {
            if (GameData.Instance.mapView.IsRiver(maptileCoord.x, maptileCoord.y))
                yield return maptileCoord;
        }
    }
    
    /// <summary>
    /// Lazily filters the given coordinates, in their order, to tiles that support fishing.
    /// </summary>
    public static IEnumerable<Coord> HasFish(List<Coord> maptileCoords)
    {
        foreach (var maptileCoord in maptileCoords)
        {
            if (GameData.Instance.mapView.SupportsFishing(maptileCoord.x, maptileCoord.y))
                yield return maptileCoord;
        }
    }
    
    /// <summary>
    /// Square scan as in GetRiver, yielding tiles that support fishing, with the same 768 cutoff.
    /// </summary>
    public static IEnumerable<Coord> HasFish(Coord coord, int maxDistance)
    {
        var startX = coord.x < maxDistance ? (ushort)0 : (ushort)(coord.x - maxDistance);
        var startY = coord.y < maxDistance ? (ushort)0 : (ushort)(coord.y - maxDistance);
        var numTiles = maxDistance * 2 * maxDistance * 2;

        for (var i = 0; i < numTiles; i++)
        {
            var y = i / (maxDistance * 2);
            var x = i % (maxDistance * 2);
            if ((startX + x) >= 0 && (startX + x) <= 768 && (startY + y) >= 0 && (startY + y) <= 768 &&
                GameData.Instance.mapView.SupportsFishing((ushort)(startX + x), (ushort)(startY + y)))
                yield return new Coord((ushort)(startX + x), (ushort)(startY + y));
        }
    }

    /// <summary>
    /// Builds the 256 coordinates of the field's 16 by 16 block starting at startX, startY.
    /// SortedSet orders them by Coord's comparer and keeps one of any equal coordinates.
    /// </summary>
    public static SortedSet<Coord> GetMapTileCoords(MapField mapField)
    {
        var tileCoords = new SortedSet<Coord>();
        var mapTileSize = 16;
        for (var x = mapField.startX; x < mapTileSize + mapField.startX; x++)
        {
            for (var y = mapField.startY; y < mapTileSize + mapField.startY; y++)
            {
                tileCoords.Add(new Coord((ushort)x, (ushort)y));
            }
        }
        return tileCoords;
    }

    /// <summary>
    /// Routes the resource kind to the matching not-owned finder; min is ignored for RIVER.
    /// Unhandled kinds are logged and return null, the same result callers get when nothing is
    /// found.
    /// </summary>
    public static MapField GetClossestMapFildBy(sbyte playerIndex, Coord centerOfPlayer, int min, ImportantResources importantResources)
    {
        MapField mapField = null;

        switch (importantResources)
        {
            case ImportantResources.STONES:
                mapField = GetClosestStoneFieldNotOwnedBy(playerIndex, centerOfPlayer, min);
                break;
            case ImportantResources.WOOD:
                mapField = GetClosestWoodFieldNotOwnedBy(playerIndex, centerOfPlayer, min);
                break;
            case ImportantResources.COAL:
                mapField = GetClosestRecourceNotOwnedBy(playerIndex, ResourceType.COAL, centerOfPlayer, min);
                break;
            case ImportantResources.FISH:
                mapField = GetClosestRecourceNotOwnedBy(playerIndex, ResourceType.FISH, centerOfPlayer, min);
                break;
            case ImportantResources.GEMS:
                mapField = GetClosestRecourceNotOwnedBy(playerIndex, ResourceType.GEMS, centerOfPlayer, min);
                break;
            case ImportantResources.GOLD:
                mapField = GetClosestRecourceNotOwnedBy(playerIndex, ResourceType.GOLD, centerOfPlayer, min);
                break;
            case ImportantResources.IRON:
                mapField = GetClosestRecourceNotOwnedBy(playerIndex, ResourceType.IRON, centerOfPlayer, min);
                break;
            case ImportantResources.RIVER:
                mapField = GetClosestRiverFieldNotOwnedBy(playerIndex, centerOfPlayer);
                break;
            case ImportantResources.SULFUR:
                mapField = GetClosestRecourceNotOwnedBy(playerIndex, ResourceType.SULFUR, centerOfPlayer, min);
                break;
            default:
                GameData.Instance.logger.Log(playerIndex, className, $"GetClossestMapFildBy: Player: {playerIndex} importenResources: {importantResources} To be Implemented");
                break;
        }

        return mapField;
    }


}
