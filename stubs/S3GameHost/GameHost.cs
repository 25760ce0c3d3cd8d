// Stand-in for the S3 game, which loads settlers_ai and is not on these machines. It lays out the
// game's memory (GameDataApi with players, the 768-stride tile array, buildings, settlers, piles and
// eco sectors) and fills the function table that GameApi reads with plain functions over that memory.
// It does what the game does for the AI and nothing more: no pathing, fighting or production.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using settlers_ai.s3.api;

namespace S3GameHost
{
    /// <summary>
    /// Allocates zeroed native memory for a GameDataApi block with 20 players, a 768 by 768 tile
    /// array indexed x * Stride + y, and fixed-size arrays of buildings, settlers, piles and eco
    /// sectors, marking free slots with owner -1, then fills a GameApiFunctions table with
    /// unmanaged-callable static functions and exposes its pointer as Api. Those functions reach
    /// the memory only through the static Current, which is set to the most recently constructed
    /// host, so only one host is live at a time. Each command appends a text line to Calls, printed
    /// when Echo is set, and each query bumps a counter in Queries. Some commands also change the
    /// memory: CreateBuilding, for example, places a site only where DiggingEffort is above zero.
    /// FillGround, ClaimLand and the Place methods lay out a map, AdvanceConstruction moves sites
    /// toward completion, and Dispose frees every native block.
    /// </summary>
    public sealed unsafe class GameHost : IDisposable
    {
        public const int Stride = 768;
        public const int EdgeMargin = 8;
        public const int MaxBuildings = 1024, MaxSettlers = 4096, MaxPiles = 2048, MaxEcoSectors = 16;

        /// <summary>The host whose memory the table's functions work on.</summary>
        public static GameHost Current;

        public readonly GameDataApi* Data;
        public readonly IntPtr Api;
        public Language Language = Language.ENGLISH;
        public bool Echo;
        /// <summary>Every command the AI gave, in order.</summary>
        public readonly List<string> Calls = new List<string>();
        public readonly List<(int player, string text)> ChatLines = new List<(int, string)>();
        /// <summary>The construction sites CreateBuilding wrote into the buildings array.</summary>
        public readonly List<(sbyte player, BuildingType type, ushort x, ushort y)> Sites = new List<(sbyte, BuildingType, ushort, ushort)>();
        /// <summary>How often each query function was asked.</summary>
        public readonly Dictionary<string, int> Queries = new Dictionary<string, int>();

        private readonly object sync = new object();
        private readonly Random random;
        private static (short dx, short dy, ushort distance)[] ringOffsets = Array.Empty<(short, short, ushort)>();
        private static int ringRadius = -1;

        public GameHost(uint mapSize, int seed = 1)
        {
            random = new Random(seed);
            Data = (GameDataApi*)NativeMemory.AllocZeroed((nuint)sizeof(GameDataApi));
            Data->mapSize = mapSize;
            Data->players = (Player*)NativeMemory.AllocZeroed(20, (nuint)sizeof(Player));
            Data->mapTiles = (MapTile*)NativeMemory.AllocZeroed(Stride * Stride, (nuint)sizeof(MapTile));
            Data->buildings = (Building*)NativeMemory.AllocZeroed(MaxBuildings, (nuint)sizeof(Building));
            Data->settlers = (Settler*)NativeMemory.AllocZeroed(MaxSettlers, (nuint)sizeof(Settler));
            Data->piles = (Pile*)NativeMemory.AllocZeroed(MaxPiles, (nuint)sizeof(Pile));
            Data->ecoSectors = (EcoSector*)NativeMemory.AllocZeroed(MaxEcoSectors, (nuint)sizeof(EcoSector));
            for (int i = 0; i < MaxBuildings; i++) Data->buildings[i].owningPlayerIndex = -1;
            for (int i = 0; i < MaxSettlers; i++) Data->settlers[i].owningPlayerIndex = -1;
            for (int i = 0; i < MaxEcoSectors; i++) Data->ecoSectors[i].owningPlayer = -1;
            for (int i = 0; i < Stride * Stride; i++) Data->mapTiles[i].owningPlayerIndex = -1;

            GameApiFunctions* f = (GameApiFunctions*)NativeMemory.AllocZeroed((nuint)sizeof(GameApiFunctions));
            f->createBuilding = &CreateBuilding;
            f->crushBuilding = &CrushBuilding;
            f->findBuildingSpotsNear = &FindBuildingSpotsNear;
            f->computeDiggingEffort = &ComputeDiggingEffort;
            f->getCoordinatesAround = &GetCoordinatesAround;
            f->isTileCapturable = &IsTileCapturable;
            f->capturePathway = &CapturePathway;
            f->updateUnitGroup = &UpdateUnitGroup;
            f->moveSettler = &MoveSettler;
            f->convertSettler = &ConvertSettler;
            f->convertSettlerAnyType = &ConvertSettlerAnyType;
            f->addSettlers = &AddSettlers;
            f->castSpell = &CastSpell;
            f->makeSoldierUpgrade = &MakeSoldierUpgrade;
            f->changeTowerStaffing = &ChangeTowerStaffing;
            f->changeBuildingStatus = &ChangeBuildingStatus;
            f->changeBuildingConstructionPriority = &ChangeBuildingConstructionPriority;
            f->changeWorkCenter = &ChangeWorkCenter;
            f->resetWorkRadius = &ResetWorkRadius;
            f->changeTradeSource = &ChangeTradeSource;
            f->changeTradeTarget = &ChangeTradeTarget;
            f->changeItemTradeCount = &ChangeItemTradeCount;
            f->placePlank = &PlacePlank;
            f->changeItemProductionPercentage = &ChangeItemProductionPercentage;
            f->changeItemProductionCount = &ChangeItemProductionCount;
            f->updateStorageSettings = &UpdateStorageSettings;
            f->updateGoodDistributionSettings = &UpdateGoodDistributionSettings;
            f->updateAutomaticRecruiting = &UpdateAutomaticRecruiting;
            f->updateFixedRecruitingCount = &UpdateFixedRecruitingCount;
            f->addItems = &AddItems;
            f->removeItems = &RemoveItems;
            f->addChatMessage = &AddChatMessage;
            f->getActiveLanguage = &GetActiveLanguage;
            f->nextRandomInt = &NextRandomInt;
            Api = (IntPtr)f;
            Current = this;
        }

        public void Dispose()
        {
            NativeMemory.Free(Data->players);
            NativeMemory.Free(Data->mapTiles);
            NativeMemory.Free(Data->buildings);
            NativeMemory.Free(Data->settlers);
            NativeMemory.Free(Data->piles);
            NativeMemory.Free(Data->ecoSectors);
            NativeMemory.Free(Data);
            NativeMemory.Free((void*)Api);
        }

        // ---- laying out a map ----

        public ref MapTile Tile(int x, int y) => ref Data->mapTiles[x * Stride + y];

        public void SetMapName(string name)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(name);
            for (int i = 0; i < 255; i++) Data->mapName[i] = i < bytes.Length ? bytes[i] : (byte)0;
        }

        /// <summary>Every tile in the map gets this ground.</summary>
        public void FillGround(byte terrain, byte height, byte continent)
        {
            for (int x = 0; x < Data->mapSize; x++)
                for (int y = 0; y < Data->mapSize; y++)
                {
                    ref MapTile t = ref Tile(x, y);
                    t.terrain = terrain; t.height = height; t.continentIndex = continent;
                }
        }

        public void SetPlayer(int p, PlayerType type, Race race, uint team, int startX, int startY)
        {
            Data->players[p].type = type;
            Data->players[p].race = race;
            Data->players[p].team = team;
            Data->players[p].startX = startX;
            Data->players[p].startY = startY;
        }

        /// <summary>The tiles within radius of the centre become the player's land in the sector.</summary>
        public void ClaimLand(int cx, int cy, int radius, sbyte player, ushort ecoSector)
        {
            foreach (var (x, y, _) in Around(cx, cy, radius))
            {
                ref MapTile t = ref Tile(x, y);
                t.owningPlayerIndex = player; t.ecoSectorIndex = ecoSector;
            }
            if (ecoSector >= MaxEcoSectors) return;
            Data->ecoSectors[ecoSector].owningPlayer = player;
            Data->maxEcoSectorIndex = Math.Max(Data->maxEcoSectorIndex, ecoSector + 1);
        }

        public int PlaceBuilding(int x, int y, sbyte player, BuildingType type, ConstructionState state)
        {
            int i = FreeSlot(Data->buildings, MaxBuildings, Data->maxBuildingIndex, b => b.owningPlayerIndex == -1);
            if (i < 0) return -1;
            Building* b = &Data->buildings[i];
            *b = default;
            b->owningPlayerIndex = player;
            b->center = new Coord((ushort)x, (ushort)y);
            b->door = new Coord((ushort)(x + 1), (ushort)(y + 2));
            b->type = type;
            b->race = player >= 0 ? Data->players[player].race : Race.Roman;
            b->constructionState = state;
            ref MapTile t = ref Tile(x, y);
            t.otherEntityIndex = (ushort)i;
            t.bitmask |= 0x20;
            Data->maxBuildingIndex = Math.Max(Data->maxBuildingIndex, i);
            return i;
        }

        public int PlaceSettler(int x, int y, sbyte player, SettlerType type)
        {
            int i = FreeSlot(Data->settlers, MaxSettlers, Data->maxSettlerIndex, s => s.owningPlayerIndex == -1);
            if (i < 0) return -1;
            Settler* s = &Data->settlers[i];
            *s = default;
            s->owningPlayerIndex = player;
            s->type = type;
            s->race = player >= 0 ? Data->players[player].race : Race.Roman;
            s->healthPoints = 100;
            s->currentCoord = s->targetCoord = new Coord((ushort)x, (ushort)y);
            s->currentState = 55;
            Tile(x, y).settlerIndex = (ushort)i;
            Data->maxSettlerIndex = Math.Max(Data->maxSettlerIndex, i);
            return i;
        }

        public int PlacePile(int x, int y, ItemType item, int count)
        {
            int i = FreeSlot(Data->piles, MaxPiles, Data->maxPileIndex, p => p.itemCount == 0);
            if (i < 0) return -1;
            Data->piles[i] = new Pile { itemType = (byte)item, itemCount = (byte)count, pileType = (byte)PileType.PILE_ON_MAP, coord = new Coord((ushort)x, (ushort)y) };
            Tile(x, y).otherEntityIndex = (ushort)i;
            Data->maxPileIndex = Math.Max(Data->maxPileIndex, i);
            return i;
        }

        /// <summary>
        /// A 128-tile map: CPU player 0 (Roman) with a completed tower, land, trees, stones, a river,
        /// carriers, swordsmen and two piles; human player 1 with a tower and land of its own.
        /// </summary>
        public static GameHost CreateDemoMap(int seed = 1)
        {
            var host = new GameHost(128, seed);
            host.SetMapName("demo");
            host.FillGround(16, 20, 1);
            host.SetPlayer(0, PlayerType.CPU_PLAYER, Race.Roman, 0, 40, 40);
            host.SetPlayer(1, PlayerType.HUMAN_PLAYER, Race.Roman, 1, 96, 96);
            host.ClaimLand(40, 40, 30, 0, 1);
            host.ClaimLand(96, 96, 20, 1, 2);
            host.PlaceBuilding(40, 40, 0, BuildingType.SmallTower, ConstructionState.Completed);
            host.PlaceBuilding(96, 96, 1, BuildingType.SmallTower, ConstructionState.Completed);
            for (int x = 48; x <= 53; x++) for (int y = 44; y <= 49; y++) host.Tile(x, y).objectId = 70;
            for (int x = 28; x <= 30; x++) for (int y = 46; y <= 47; y++) host.Tile(x, y).objectId = 115;
            for (int x = 20; x <= 22; x++) for (int y = 36; y <= 44; y++) host.Tile(x, y).terrain = 0x60;
            for (int n = 0; n < 20; n++) host.PlaceSettler(44 + n % 5, 36 + n / 5, 0, SettlerType.Carrier);
            host.PlaceSettler(42, 36, 0, SettlerType.Sword);
            host.PlaceSettler(43, 36, 0, SettlerType.Sword);
            host.PlacePile(42, 46, ItemType.Planks, 8);
            host.PlacePile(43, 46, ItemType.Stones, 8);
            return host;
        }

        /// <summary>
        /// The game's builders at work: every construction site moves on one stage, from placed
        /// through digging and building progress to completed.
        /// </summary>
        public void AdvanceConstruction()
        {
            for (int i = 1; i <= Data->maxBuildingIndex; i++)
            {
                Building* b = &Data->buildings[i];
                if (b->owningPlayerIndex == -1 || b->constructionState == ConstructionState.Completed) continue;
                int state = (int)b->constructionState;
                b->constructionState = (ConstructionState)(state == 100 ? 0 : state < 3 ? state + 1 : state == 3 ? 5 : Math.Min(100, state + 20));
            }
        }

        // ---- what the host reports ----

        private void Record(string call)
        {
            lock (sync)
            {
                Calls.Add(call);
                if (Echo) Console.WriteLine($"[tick {Data->gameTick}] {call}");
            }
        }

        private void Count(string query)
        {
            lock (sync)
            {
                Queries.TryGetValue(query, out int n);
                Queries[query] = n + 1;
            }
        }

        // ---- helpers over the memory ----

        private static int FreeSlot<T>(T* items, int capacity, int maxIndex, Func<T, bool> isFree) where T : unmanaged
        {
            for (int i = 1; i < capacity; i++)
                if (i > maxIndex || isFree(items[i])) return i;
            return -1;
        }

        private bool InMap(int x, int y) => x >= 0 && y >= 0 && x < Data->mapSize && y < Data->mapSize;

        private static bool IsWater(in MapTile t) => t.terrain < 8;

        /// <summary>Tiles within hex distance radius, nearest first and in a fixed order per ring.</summary>
        public IEnumerable<(ushort x, ushort y, ushort distance)> Around(int cx, int cy, int radius)
        {
            var offsets = RingOffsets(radius);
            for (int i = 0; i < offsets.Length && offsets[i].distance <= radius; i++)
            {
                int x = cx + offsets[i].dx, y = cy + offsets[i].dy;
                if (InMap(x, y)) yield return ((ushort)x, (ushort)y, offsets[i].distance);
            }
        }

        private static (short dx, short dy, ushort distance)[] RingOffsets(int radius)
        {
            if (radius <= ringRadius) return ringOffsets;
            lock (typeof(GameHost))
            {
                if (radius <= ringRadius) return ringOffsets;
                int r = Math.Max(radius, 64);
                var list = new List<(short, short, ushort)>();
                for (int dx = -r; dx <= r; dx++)
                    for (int dy = -r; dy <= r; dy++)
                    {
                        int d = Math.Max(Math.Abs(dx), Math.Max(Math.Abs(dy), Math.Abs(dx - dy)));
                        if (d <= r) list.Add(((short)dx, (short)dy, (ushort)d));
                    }
                ringOffsets = list.OrderBy(o => o.Item3).ThenBy(o => o.Item1).ThenBy(o => o.Item2).ToArray();
                ringRadius = r;
                return ringOffsets;
            }
        }

        /// <summary>
        /// 0 where nothing can be built: near the edge, on water or a river, on an object or entity,
        /// or (unless skipped) on land that is not the player's. Else 1 plus the height spread.
        /// </summary>
        private int DiggingEffort(int x, int y, int player, bool skipLandOwnerCheck)
        {
            if (x < EdgeMargin || y < EdgeMargin || x >= Data->mapSize - EdgeMargin || y >= Data->mapSize - EdgeMargin) return 0;
            ref MapTile t = ref Tile(x, y);
            if (IsWater(t) || t.IsRiver() || t.objectId != 0 || t.otherEntityIndex != 0) return 0;
            if (!skipLandOwnerCheck && t.owningPlayerIndex != player) return 0;
            int min = t.height, max = t.height;
            foreach (var (nx, ny) in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1), (x + 1, y + 1), (x - 1, y - 1) })
            {
                min = Math.Min(min, Tile(nx, ny).height);
                max = Math.Max(max, Tile(nx, ny).height);
            }
            return 1 + max - min;
        }

        // ---- the function table ----

        [UnmanagedCallersOnly]
        private static byte CreateBuilding(ushort x, ushort y, sbyte player, byte type)
        {
            var h = Current;
            int index;
            lock (h.sync)
            {
                index = h.DiggingEffort(x, y, player, false) > 0 ? h.PlaceBuilding(x, y, player, (BuildingType)type, ConstructionState.Placed) : -1;
                if (index > 0) h.Sites.Add((player, (BuildingType)type, x, y));
            }
            h.Record($"CreateBuilding({x},{y}, player {player}, {(BuildingType)type}) -> " + (index > 0 ? $"site #{index}" : "refused"));
            return index > 0 ? (byte)1 : (byte)0;
        }

        [UnmanagedCallersOnly]
        private static byte CrushBuilding(int building)
        {
            var h = Current;
            Building* b = &h.Data->buildings[building];
            bool done = building > 0 && building <= h.Data->maxBuildingIndex && b->owningPlayerIndex != -1;
            if (done)
            {
                ref MapTile t = ref h.Tile(b->center.x, b->center.y);
                t.otherEntityIndex = 0;
                t.bitmask &= unchecked((byte)~0x20);
                b->owningPlayerIndex = -1;
                b->type = 0;
            }
            h.Record($"CrushBuilding(#{building}) -> {done}");
            return done ? (byte)1 : (byte)0;
        }

        [UnmanagedCallersOnly]
        private static int FindBuildingSpotsNear(ushort x, ushort y, sbyte player, byte type, int maxDistance, byte skip, BuildingSpot* buffer, int capacity)
        {
            var h = Current;
            h.Count("FindBuildingSpotsNear");
            int n = 0;
            foreach (var (sx, sy, d) in h.Around(x, y, maxDistance))
            {
                if (n >= capacity) break;
                int effort = h.DiggingEffort(sx, sy, player, skip != 0);
                if (effort > 0) buffer[n++] = new BuildingSpot(sx, sy, d, (byte)Math.Min(effort, 255));
            }
            return n;
        }

        [UnmanagedCallersOnly]
        private static int ComputeDiggingEffort(ushort x, ushort y, sbyte player, byte type, byte skip)
        {
            Current.Count("ComputeDiggingEffort");
            return Current.DiggingEffort(x, y, player, skip != 0);
        }

        [UnmanagedCallersOnly]
        private static int GetCoordinatesAround(ushort x, ushort y, int maxDistance, ushort* buffer, int capacity)
        {
            var h = Current;
            h.Count("GetCoordinatesAround");
            int n = 0;
            foreach (var (cx, cy, d) in h.Around(x, y, maxDistance))
            {
                if (n >= capacity) break;
                buffer[3 * n] = cx; buffer[3 * n + 1] = cy; buffer[3 * n + 2] = d;
                n++;
            }
            return n;
        }

        [UnmanagedCallersOnly]
        private static byte IsTileCapturable(uint player, ushort x, ushort y)
        {
            var h = Current;
            h.Count("IsTileCapturable");
            return h.InMap(x, y) && !IsWater(h.Tile(x, y)) && h.Tile(x, y).owningPlayerIndex != (int)player ? (byte)1 : (byte)0;
        }

        [UnmanagedCallersOnly]
        private static byte CapturePathway(uint player, int group, ushort fromX, ushort fromY, ushort toX, ushort toY)
        {
            Current.Record($"CapturePathway(player {player}, group {group}, {fromX},{fromY} -> {toX},{toY})");
            return 1;
        }

        [UnmanagedCallersOnly]
        private static void UpdateUnitGroup(uint player, int group, int count, ushort* ids)
        {
            var members = new List<ushort>();
            for (int i = 0; i < count; i++) members.Add(ids[i]);
            Current.Record($"UpdateUnitGroup(player {player}, group {group}, [{string.Join(",", members)}])");
        }

        [UnmanagedCallersOnly]
        private static void MoveSettler(int settler, ushort x, ushort y, int mode, byte fromAi)
        {
            Current.Data->settlers[settler].targetCoord = new Coord(x, y);
            Current.Record($"MoveSettler(#{settler} -> {x},{y}, {(MoveMode)mode}, {(fromAi != 0 ? "AI" : "script")})");
        }

        [UnmanagedCallersOnly]
        private static void ConvertSettler(int settler, int type)
        {
            Current.Data->settlers[settler].type = (SettlerType)type;
            Current.Record($"ConvertSettler(#{settler} -> {(SettlerType)type})");
        }

        [UnmanagedCallersOnly]
        private static void ConvertSettlerAnyType(int settler, byte type)
        {
            Current.Data->settlers[settler].type = (SettlerType)type;
            Current.Record($"ConvertSettlerAnyType(#{settler} -> {(SettlerType)type})");
        }

        [UnmanagedCallersOnly]
        private static void AddSettlers(sbyte player, int type, int count, ushort x, ushort y)
        {
            var h = Current;
            var added = new List<int>();
            lock (h.sync)
            {
                foreach (var (sx, sy, _) in h.Around(x, y, 10))
                {
                    if (added.Count >= count) break;
                    if (h.Tile(sx, sy).settlerIndex == 0 && !IsWater(h.Tile(sx, sy))) added.Add(h.PlaceSettler(sx, sy, player, (SettlerType)type));
                }
            }
            h.Record($"AddSettlers(player {player}, {(SettlerType)type} x{count} at {x},{y}) -> #{string.Join(",#", added)}");
        }

        [UnmanagedCallersOnly]
        private static void CastSpell(int priest, int spell, ushort x, ushort y)
        {
            var h = Current;
            sbyte owner = h.Data->settlers[priest].owningPlayerIndex;
            bool cast = owner >= 0 && spell >= 0 && spell < 8 && h.Data->players[owner].availableMana >= h.Data->players[owner].currentSpellCosts[spell];
            if (cast) h.Data->players[owner].availableMana -= h.Data->players[owner].currentSpellCosts[spell];
            h.Record($"CastSpell(priest #{priest}, spell {spell} at {x},{y}) -> {(cast ? "cast" : "not enough mana")}");
        }

        [UnmanagedCallersOnly]
        private static void MakeSoldierUpgrade(int player, int type)
        {
            Player* p = &Current.Data->players[player];
            bool made = p->availableSoldierUpgradePoints >= p->requiredSoldierUpgradePointsForNextLevel;
            if (made)
            {
                p->availableSoldierUpgradePoints -= p->requiredSoldierUpgradePointsForNextLevel;
                if (type == (int)SoldierType.Swords) p->madeSwordUpgrades++;
                if (type == (int)SoldierType.Bows) p->madeBowUpgrades++;
                if (type == (int)SoldierType.Spears) p->madeSpearUpgrades++;
            }
            Current.Record($"MakeSoldierUpgrade(player {player}, {(SoldierType)type}) -> {(made ? "made" : "not enough points")}");
        }

        [UnmanagedCallersOnly]
        private static void ChangeTowerStaffing(int building, int type, int amount)
        {
            Building* b = &Current.Data->buildings[building];
            if (type == (int)SoldierType.Swords) b->numRequestedSwords = (byte)amount;
            if (type == (int)SoldierType.Bows) b->numRequestedBows = (byte)amount;
            if (type == (int)SoldierType.Spears) b->numRequestedSpears = (byte)amount;
            Current.Record($"ChangeTowerStaffing(#{building}, {(SoldierType)type} x{amount})");
        }

        [UnmanagedCallersOnly]
        private static void ChangeBuildingStatus(int building, byte enabled) => Current.Record($"ChangeBuildingStatus(#{building}, {(enabled != 0 ? "on" : "off")})");

        [UnmanagedCallersOnly]
        private static void ChangeBuildingConstructionPriority(int building, ushort priority) => Current.Record($"ChangeBuildingConstructionPriority(#{building}, {priority})");

        [UnmanagedCallersOnly]
        private static void ChangeWorkCenter(int building, ushort x, ushort y) => Current.Record($"ChangeWorkCenter(#{building} -> {x},{y})");

        [UnmanagedCallersOnly]
        private static void ResetWorkRadius(int building) => Current.Record($"ResetWorkRadius(#{building})");

        [UnmanagedCallersOnly]
        private static void ChangeTradeSource(int building, byte onlyProduction) => Current.Record($"ChangeTradeSource(#{building}, {onlyProduction})");

        [UnmanagedCallersOnly]
        private static void ChangeTradeTarget(int building, ushort x, ushort y) => Current.Record($"ChangeTradeTarget(#{building} -> {x},{y})");

        [UnmanagedCallersOnly]
        private static void ChangeItemTradeCount(int building, int item, byte amount) => Current.Record($"ChangeItemTradeCount(#{building}, {(ItemType)item} x{amount})");

        [UnmanagedCallersOnly]
        private static void PlacePlank(int building, ushort x, ushort y) => Current.Record($"PlacePlank(#{building} -> {x},{y})");

        [UnmanagedCallersOnly]
        private static void ChangeItemProductionPercentage(int sector, int item, int percent)
        {
            SectorByte(sector, 0x1AE + item) = (byte)percent;
            Current.Record($"ChangeItemProductionPercentage(sector {sector}, {(ItemType)item} {percent}%)");
        }

        [UnmanagedCallersOnly]
        private static void ChangeItemProductionCount(int sector, int item, int amount)
        {
            SectorByte(sector, 0x18A + item) = (byte)amount;
            Current.Record($"ChangeItemProductionCount(sector {sector}, {(ItemType)item} x{amount})");
        }

        [UnmanagedCallersOnly]
        private static void UpdateStorageSettings(int sector, int item, byte enabled)
        {
            SectorByte(sector, 0x21A + item) = enabled;
            Current.Record($"UpdateStorageSettings(sector {sector}, {(ItemType)item} {(enabled != 0 ? "stored" : "not stored")})");
        }

        [UnmanagedCallersOnly]
        private static void UpdateGoodDistributionSettings(int sector, byte setting, int value) => Current.Record($"UpdateGoodDistributionSettings(sector {sector}, setting {setting} = {value})");

        [UnmanagedCallersOnly]
        private static void UpdateAutomaticRecruiting(int sector, byte enabled)
        {
            SectorByte(sector, 0x241) = enabled;
            Current.Record($"UpdateAutomaticRecruiting(sector {sector}, {enabled})");
        }

        [UnmanagedCallersOnly]
        private static void UpdateFixedRecruitingCount(int sector, int type, sbyte amount)
        {
            if (type >= 0 && type < 3) SectorByte(sector, 0x242 + type) = (byte)amount;
            Current.Record($"UpdateFixedRecruitingCount(sector {sector}, {(SoldierType)type} x{amount})");
        }

        private static ref byte SectorByte(int sector, int offset) => ref ((byte*)&Current.Data->ecoSectors[sector])[offset];

        [UnmanagedCallersOnly]
        private static void AddItems(int item, int amount, ushort x, ushort y)
        {
            var h = Current;
            var piles = new List<int>();
            lock (h.sync)
            {
                foreach (var (px, py, _) in h.Around(x, y, 10))
                {
                    if (amount <= 0) break;
                    ref MapTile t = ref h.Tile(px, py);
                    if (t.otherEntityIndex != 0 || t.objectId != 0 || IsWater(t)) continue;
                    int n = Math.Min(8, amount);
                    piles.Add(h.PlacePile(px, py, (ItemType)item, n));
                    amount -= n;
                }
            }
            h.Record($"AddItems({(ItemType)item} at {x},{y}) -> piles #{string.Join(",#", piles)}");
        }

        [UnmanagedCallersOnly]
        private static void RemoveItems(int item, uint amount, ushort x, ushort y, int radius, int player)
        {
            var h = Current;
            uint removed = 0;
            lock (h.sync)
            {
                foreach (var (px, py, _) in h.Around(x, y, radius))
                {
                    if (removed >= amount) break;
                    ref MapTile t = ref h.Tile(px, py);
                    if (t.otherEntityIndex == 0 || (t.bitmask & 0x20) != 0 || (player >= 0 && t.owningPlayerIndex != player)) continue;
                    Pile* pile = &h.Data->piles[t.otherEntityIndex];
                    if (pile->itemType != item) continue;
                    uint take = Math.Min(pile->itemCount, amount - removed);
                    pile->itemCount -= (byte)take;
                    removed += take;
                    if (pile->itemCount == 0) t.otherEntityIndex = 0;
                }
            }
            h.Record($"RemoveItems({(ItemType)item} x{amount} around {x},{y}) -> {removed} removed");
        }

        [UnmanagedCallersOnly]
        private static void AddChatMessage(int player, byte* text)
        {
            string line = Marshal.PtrToStringUTF8((IntPtr)text);
            lock (Current.sync) Current.ChatLines.Add((player, line));
            Current.Record($"AddChatMessage(player {player}, \"{line}\")");
        }

        [UnmanagedCallersOnly]
        private static int GetActiveLanguage()
        {
            Current.Count("GetActiveLanguage");
            return (int)Current.Language;
        }

        [UnmanagedCallersOnly]
        private static int NextRandomInt(int max)
        {
            var h = Current;
            h.Count("NextRandomInt");
            lock (h.sync) return max > 0 ? h.random.Next(max) : 0;
        }
    }
}
