/*
 * Checks the world rules the AI relies on against one game that xUnit builds once for the whole
 * class through the World fixture. The fixture places buildings in each construction state, piles,
 * a tree block, ore tiles and a few altered tiles. It records building indices by letter in B and
 * trunk pile indices in Logs so tests can name them. Tests read the shared host data through
 * GameData.Instance helpers. Tests that change tiles or buildings restore them in finally blocks,
 * but the pile-removal test leaves the trunk piles reduced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S3GameHost;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using Xunit;

namespace settlers_ai.Tests
{
    /// <summary>The rules the jobs rest on: building filters, build orders, areas, territory, piles, map view.</summary>
    public unsafe class WorldRulesTests : IClassFixture<WorldRulesTests.World>
    {
        /// <summary>The demo map plus buildings in given states, piles, trees, resources and odd tiles.</summary>
        public sealed class World : IDisposable
        {
            /// <summary>
            /// The game this fixture owns and disposes; its Host gives the tests direct access to
            /// the data.
            /// </summary>
            public readonly Game Game;
            /// <summary>
            /// Maps a label to the index from PlaceBuilding: P, D, B and C are player 0's
            /// woodcutters in four construction states inside Yard, H is player 1's house also
            /// inside Yard, and E is player 0's woodcutter elsewhere.
            /// </summary>
            public readonly Dictionary<char, int> B = new Dictionary<char, int>();
            /// <summary>
            /// Indices of the three trunk piles in placement order, so the removal test can read
            /// their counts back.
            /// </summary>
            public int[] Logs;
            /// <summary>
            /// All placement happens in the layout callback passed to Game, whose host h places
            /// buildings and piles and edits tiles.
            /// </summary>
            public World() => Game = new Game(layout: h =>
            {
                B['P'] = h.PlaceBuilding(60, 50, 0, BuildingType.WoodCutter, ConstructionState.Placed);
                B['D'] = h.PlaceBuilding(62, 50, 0, BuildingType.WoodCutter, ConstructionState.DiggingInProgress);
                B['B'] = h.PlaceBuilding(64, 50, 0, BuildingType.WoodCutter, ConstructionState.BuildingInProgress_40);
                B['C'] = h.PlaceBuilding(66, 50, 0, BuildingType.WoodCutter, ConstructionState.Completed);
                B['H'] = h.PlaceBuilding(68, 52, 1, BuildingType.SmallHouse, ConstructionState.Completed);
                B['E'] = h.PlaceBuilding(30, 60, 0, BuildingType.WoodCutter, ConstructionState.Completed);
                // Giving only this tile continent 2 is what lets the continent filter in
                // BuildingsAreFilteredByAreaContinentAndPlayer return E alone.
                h.Tile(31, 62).continentIndex = 2; // E's door
                // Player 1's fortress, whose claimed land the expansion test checks at (61,30).
                h.PlaceBuilding(60, 30, 1, BuildingType.Fortress, ConstructionState.Completed);
                // A player 1 woodcutter far from the rest; the expansion test expects it to claim
                // no land.
                h.PlaceBuilding(15, 15, 1, BuildingType.WoodCutter, ConstructionState.Completed);
                // The pile test's heap area covers these three piles: 8 + 5 = 13 coal, plus fish
                // that must not count.
                h.PlacePile(50, 30, ItemType.Coal, 8); h.PlacePile(51, 30, ItemType.Coal, 5); h.PlacePile(52, 30, ItemType.Fish, 8);
                // Coal outside the heap, which the pile test expects an inverted heap query to
                // find.
                h.PlacePile(56, 36, ItemType.Coal, 8);
                Logs = new[] { h.PlacePile(55, 27, ItemType.Trunks, 8), h.PlacePile(50, 26, ItemType.Trunks, 8), h.PlacePile(51, 26, ItemType.Trunks, 8) };
                // Player 0's coal stock, which HasPilesInArea reads when no area is given.
                h.Data->players[0].goodCounts[(int)ItemType.Coal] = 20;
                // A 16 by 16 block (256 tiles) that the map-field test expects to read as trees.
                for (int x = 96; x < 112; x++) for (int y = 16; y < 32; y++) h.Tile(x, y).objectId = 70;
                for (int x = 100; x < 105; x++) h.Tile(x, 50).resources = (byte)(x < 103 ? 0x1F : 0x23); // 3 x 15 coal, 2 x 3 iron
                // Every tile within hex distance 4 of (80,70) gets the same value, which the mine
                // estimate reads.
                foreach (var (x, y, _) in h.Around(80, 70, 4)) h.Tile(x, y).resources = 0x1F;
                // Each altered tile lies on a diagonal inside the capture test's box, so each one
                // tests a single reason for exclusion.
                h.Tile(102, 36).objectId = 70; h.Tile(103, 37).terrain = 80; h.Tile(104, 38).terrain = 5;
                // (105,39) becomes player 0's own tile; (106,40) gets terrain the capture test
                // expects to stay capturable.
                h.Tile(105, 39).owningPlayerIndex = 0; h.Tile(106, 40).terrain = 0x60;
            });
            public void Dispose() => Game.Dispose();
        }

        private readonly World world;
        private GameHost Host => world.Game.Host;
        private static BuildingFunctions Buildings => GameData.Instance.buildingFunctions;
        public WorldRulesTests(World world) => this.world = world;

        /// <summary>
        /// Corners are joined in the given order; the type string matters to
        /// capturableCoordinatesInside, which returns null for PATH.
        /// </summary>
        private static Polygon Area(string type, params (int x, int y)[] corners) =>
            new Polygon { type = type, points = corners.Select(c => new Point { x = c.x, y = c.y }).ToArray() };
        /// <summary>
        /// Spans x 58..70 and y 48..54, enclosing P, D, B, C and H but not E.
        /// </summary>
        private static readonly Polygon Yard = Area("AREA", (58, 48), (70, 48), (70, 54), (58, 54));
        /// <summary>
        /// Non-letters are skipped and the indices sorted, so an empty label string yields an empty
        /// expectation.
        /// </summary>
        private int[] Ids(string labels) => labels.Where(char.IsLetter).Select(c => world.B[c]).OrderBy(i => i).ToArray();
        /// <summary>
        /// Scans every slot up to maxBuildingIndex inclusive, so expected sets also cover buildings
        /// of the demo map.
        /// </summary>
        private IEnumerable<int> Slots(Func<Building, bool> which) => Enumerable.Range(0, Host.Data->maxBuildingIndex + 1).Where(i => which(Host.Data->buildings[i]));

        /// <summary>
        /// The rows show how states group. NotStarted matches Placed and DiggingInProgress in the
        /// area query, but nothing in the per-player query. Any in the per-player query leaves out
        /// completed buildings, so Completed must also find E outside the Yard.
        /// </summary>
        [Theory]
        [InlineData("Placed", "P", "P")]
        [InlineData("Completed", "C", "CE")]
        [InlineData("Any", "PDBC", "PDB")]
        [InlineData("NotStarted", "PD", "")]
        public void BuildingsAreFilteredByConstructionState(string state, string inYard, string ofPlayerInStates)
        {
            var list = new[] { Enum.Parse<ConstructionState>(state) };
            var found = Buildings.GetBuildingIndexessInArea(Yard, new PlayerNumber("1"), new[] { BuildingType.WoodCutter }, list, false);
            Assert.Equal(Ids(inYard), found.OrderBy(i => i));
            // Both area queries must select the same buildings, compared by center.
            Assert.Equal(found.Select(i => Host.Data->buildings[i].center),
                Buildings.GetBuildingsInArea(Yard, new PlayerNumber("1"), new[] { BuildingType.WoodCutter }, list, false).Select(b => b.center));
            Assert.Equal(Ids(ofPlayerInStates), Buildings.GetBuildingsFromPlayerInStates(0, BuildingType.WoodCutter, list.ToList()).OrderBy(i => i));
        }

        [Fact]
        public void BuildingsAreFilteredByAreaContinentAndPlayer()
        {
            var any = new[] { BuildingType.Any };
            var allStates = new[] { ConstructionState.Any };
            var mine = new PlayerNumber("1");
            Assert.Equal(Ids("PDBC"), Buildings.GetBuildingIndexessInArea(Yard, mine, any, allStates, false));
            // With the last flag true the area is inverted: every player 0 building outside the
            // Yard.
            Assert.Equal(Slots(b => b.owningPlayerIndex == 0).Except(Ids("PDBC")), Buildings.GetBuildingIndexessInArea(Yard, mine, any, allStates, true));
            // A null area with continent 2 drops the area test and keeps only buildings whose door
            // lies on that continent.
            Assert.Equal(Ids("E"), Buildings.GetBuildingIndexessInArea(null, mine, any, allStates, false, continent: 2));
            Assert.Equal(Ids("PDBCH"), Buildings.GetBuildingIndexessInArea(Yard, new PlayerNumber("Any"), any, allStates, false));
            // A null area and player Any return every slot whose owner is not -1.
            Assert.Equal(Slots(b => b.owningPlayerIndex != -1), Buildings.GetBuildingIndexessInArea(null, new PlayerNumber("Any"), any, allStates, false));
            Assert.Equal(Slots(b => b.owningPlayerIndex == 0 && b.constructionState != ConstructionState.Completed),
                Buildings.GetBuildingsFromPlayerInStates(0, new List<ConstructionState> { ConstructionState.Any }));
        }

        [Theory]
        [InlineData(Race.Roman)]
        [InlineData(Race.Egypt)]
        [InlineData(Race.Asia)]
        [InlineData(Race.Amazon)]
        public void EachRaceHasBuildOrdersOfBuildingsItCanBuild(Race race)
        {
            var opening = BuildingLists.GetBasicConstructionList(race, null).Select(b => b.Type).ToList();
            var repeat = BuildingLists.GetConstructionRepeatList(race, null).Select(b => b.Type).ToList();
            Assert.True(opening.Count >= 3 && repeat.Count >= 3);
            Assert.Subset(opening.ToHashSet(), new HashSet<BuildingType> { BuildingType.WoodCutter, BuildingType.StoneCutter, BuildingType.SawMill, BuildingType.Forester });
            Assert.Contains(opening, t => t == BuildingType.SmallHouse || t == BuildingType.MiddleHouse || t == BuildingType.LargeHouse);
            var all = opening.Concat(repeat).Concat(BuildingLists.GetConstructionList(race).Select(b => b.Type)).Concat(BuildingLists.GetImportantBuildingTyps(race).Select(b => b.Type));
            // Every type in every list is already the race's own version, so the replacement must
            // return it unchanged.
            Assert.All(all, t => Assert.Equal(t, BuildingFunctions.ReplaceFactionExclusiveBuildings(race, t)));

            // Clearing and trimming the returned lists must not change what the next calls return.
            BuildingLists.GetBasicConstructionList(race, null).Clear();
            BuildingLists.GetConstructionRepeatList(race, null).RemoveFirst();
            Assert.Equal(opening, BuildingLists.GetBasicConstructionList(race, null).Select(b => b.Type));
            Assert.Equal(repeat, BuildingLists.GetConstructionRepeatList(race, null).Select(b => b.Type));
        }

        [Theory]
        [InlineData(40, 40, true)]
        [InlineData(20, 40, true)]   // left edge: inside
        [InlineData(40, 20, true)]   // top edge: inside
        [InlineData(60, 40, false)]  // right edge: outside
        [InlineData(40, 60, false)]  // bottom edge: outside
        [InlineData(50, 50, false)]  // the L's notch, inside the bounding box
        public void PointsInAnLShapedArea(int x, int y, bool inside)
        {
            // The notch is the square x 45..60, y 45..60 cut from the 20..60 box.
            var l = Area("AREA", (20, 20), (60, 20), (60, 45), (45, 45), (45, 60), (20, 60));
            // By the rows, points on the left and top edges count as inside and points on the
            // right and bottom edges count as outside.
            Assert.Equal(inside, Utilities.IsPointInPolygon(new Coord((ushort)x, (ushort)y), l.points));
        }

        [Fact]
        public void CapturableTilesOfAnAreaAreFreeWalkableAndNotYetOwned()
        {
            var box = new[] { (100, 34), (110, 34), (110, 44), (100, 44) };
            Assert.Null(Area("PATH", box).capturableCoordinatesInside(0));
            // Player 0 is the capturing player, so the tile it already owns drops out.
            var tiles = Area("AREA", box).capturableCoordinatesInside(0);
            Assert.Equal(10 * 10 - 4, tiles.Length);  // x 100..109, y 34..43 without tree, terrain 80, water, own tile
            Assert.Contains(new Coord(106, 40), tiles);  // river terrain is walkable
            Assert.DoesNotContain(new Coord(102, 36), tiles);
            Assert.DoesNotContain(new Coord(103, 37), tiles);
            Assert.DoesNotContain(new Coord(104, 38), tiles);
            Assert.DoesNotContain(new Coord(105, 39), tiles);
        }

        [Fact]
        public void TowersClaimThePredictedLandAroundThem()
        {
            // The shared calculator's map, built from the unchanged demo plus fixture buildings.
            var map = GameData.Instance.expansionCalculator.map;
            Assert.Equal(0, map[40, 40].PlayerId);
            Assert.Equal(0, map[45, 45].PlayerId);
            Assert.Equal(1, map[90, 90].PlayerId);
            Assert.Equal(1, map[61, 30].PlayerId);  // player 1's fortress
            Assert.Equal(0, map[16, 15].PlayerId);  // player 1's woodcutter claims nothing
            Assert.True(map[45, 45].BuildingCanBePlaced);
            Assert.False(map[50, 46].BuildingCanBePlaced);  // a tree
            // Walks the diagonal from (41,41) up to (95,95) to the first tile not held by player
            // 0. That tile must be player 1's, and the tile before it is player 0's border.
            int k = Enumerable.Range(41, 55).First(i => map[i, i].PlayerId != 0);
            Assert.Equal(1, map[k, k].PlayerId);
            Assert.True(map[k - 1, k - 1].IsBorder);
            Assert.False(map[45, 45].IsBorder);
        }

        [Fact]
        public void ARunAgainAfterATowerChangedHandsStartsFromTheTowersAndTerrainIsCountedOnTheMapOnly()
        {
            // A fresh calculator, so the shared map the other tests read is left alone.
            var calc = new ExpansionCalculator();
            calc.CalculateExpansionWithSpeed();
            Assert.Equal(1, calc.map[90, 90].PlayerId);
            // The building centered at (96,96), which holds (90,90) for player 1.
            int tower = Slots(b => b.center.x == 96 && b.center.y == 96).Single();
            Host.Data->buildings[tower].owningPlayerIndex = 0;
            try
            {
                // After the owner change, the second run must give (90,90) to player 0. It
                // therefore starts again from the towers rather than reusing the earlier result.
                calc.CalculateExpansion();
                Assert.Equal(0, calc.map[90, 90].PlayerId);
            }
            finally { Host.Data->buildings[tower].owningPlayerIndex = 1; }
            calc.CalculateExpansionWithSpeed();
            Assert.Equal(1, calc.map[90, 90].PlayerId);

            int size = (int)Host.Data->mapSize;
            // Each tile of the size by size map is counted exactly once across the terrain types.
            Assert.Equal(size * size, calc.CountTerrainTypes().Values.Sum());
        }

        [Fact]
        public void EachRaceTakesItsOwnTempleForAnotherRacesTemple()
        {
            // Egypt's small and big temples are the Sphinx and the Pyramid.
            var small = new Dictionary<Race, BuildingType> { [Race.Roman] = BuildingType.SmallTempleRomans, [Race.Egypt] = BuildingType.Sphinx, [Race.Asia] = BuildingType.SmallTempleAsia, [Race.Amazon] = BuildingType.SmallTempleAmazon };
            var big = new Dictionary<Race, BuildingType> { [Race.Roman] = BuildingType.BigTempleRomans, [Race.Egypt] = BuildingType.Pyramid, [Race.Asia] = BuildingType.BigTempleAsian, [Race.Amazon] = BuildingType.BigTempleAmazon };
            foreach (var race in small.Keys)
            {
                // For each race, any race's temple of a size maps to that race's own temple of the
                // same size.
                Assert.All(small.Values, t => Assert.Equal(small[race], BuildingFunctions.ReplaceFactionExclusiveBuildings(race, t)));
                Assert.All(big.Values, t => Assert.Equal(big[race], BuildingFunctions.ReplaceFactionExclusiveBuildings(race, t)));
            }
        }

        [Theory]
        [InlineData(0x30)]  // impassable
        [InlineData(0x14)]  // slow
        public void HardGroundAroundATowerGivesTheLandBehindItToTheOtherPlayer(byte terrain)
        {
            // Only the tiles at exactly distance 2 from (40,40) form the ring.
            var ring = Host.Around(40, 40, 2).Where(t => t.distance == 2).ToList();
            foreach (var t in ring) Host.Tile(t.x, t.y).terrain = terrain;
            try
            {
                var calc = new ExpansionCalculator();
                calc.CalculateExpansionWithSpeed();
                // The tower keeps the tile next to it, but the land beyond the hard ring goes to
                // player 1.
                Assert.Equal(0, calc.map[41, 41].PlayerId);
                Assert.Equal(1, calc.map[45, 45].PlayerId);
            }
            finally
            {
                // Runs even if an assert fails, so the shared world gets its ring reset for other
                // tests.
                foreach (var t in ring) Host.Tile(t.x, t.y).terrain = 16;
            }
        }

        [Fact]
        public void PilesAreCountedByCoordAreaTypeAndOwner()
        {
            var piles = GameData.Instance.pileFunctions;
            var heap = Area("AREA", (49, 29), (54, 29), (54, 32), (49, 32));
            Assert.Equal(13, piles.GetItemCount(new List<Coord> { new(50, 30), new(51, 30), new(52, 30) }, ItemType.Coal));
            Assert.True(piles.IsPileOn(new List<Coord> { new(50, 30) }));
            Assert.False(piles.IsPileOn(new List<Coord> { new(51, 30) }));  // 5 items
            // 13 coal in the heap meets a wanted 13 but not 14, so the check is at least the
            // wanted count.
            Assert.True(piles.HasPilesInArea("1", new[] { ItemType.Coal }, 13, heap, false));
            Assert.False(piles.HasPilesInArea("1", new[] { ItemType.Coal }, 14, heap, false));
            // Player number "2" is player index 1, which owns none of the heap's land.
            Assert.False(piles.HasPilesInArea("2", new[] { ItemType.Coal }, 1, heap, false));  // player 2 owns none of the land
            Assert.True(piles.HasPilesInArea("1", new[] { ItemType.Coal }, 8, heap, true));  // (56,36) only
            Assert.False(piles.HasPilesInArea("1", new[] { ItemType.Coal }, 9, heap, true));
            // With no area, the 20 from goodCounts is compared instead of piles.
            Assert.True(piles.HasPilesInArea("1", new[] { ItemType.Coal }, 20, null, false));  // the player's stock
            Assert.False(piles.HasPilesInArea("1", new[] { ItemType.Coal }, 21, null, false));
        }

        [Fact]
        public void RemovingGoodsTakesExactlyTheWantedAmountFromPilesInTheArea()
        {
            // Covers x 49..53 and y 25..28, which holds the piles at (50,26) and (51,26) but not
            // the one at (55,27).
            var logs = Area("AREA", (49, 25), (53, 25), (53, 28), (49, 28));
            // Wanting 10 of the 16 trunks in the area empties the first inside pile (8) and takes
            // 2 from the next, leaving 6.
            int removed = GameData.Instance.pileFunctions.RemovePilesInArea(new PlayerNumber("1"), ItemType.Trunks, 10, logs, false);
            Assert.Equal(10, removed);
            Assert.Equal(new[] { 8, 0, 6 }, world.Logs.Select(i => (int)Host.Data->piles[i].itemCount));  // (55,27), first in the list, lies outside
        }

        [Fact]
        public void MapFieldsSumTheirTilesCappedAt30()
        {
            var view = GameData.Instance.mapView;
            var trees = view.GetMapFieldByCoord(new Coord(100, 20));
            // 256 tree tiles are capped at 30.
            Assert.Equal(30, trees.numTrees);  // 256 trees
            Assert.Equal(24, view.GetMapFieldByCoord(new Coord(50, 45)).numTrees);  // demo: 6 x 4 trees
            Assert.Equal(30, view.GetMapFieldByCoord(new Coord(28, 46)).numStones);  // demo: 6 stones of 12
            var ores = view.GetMapFieldByCoord(new Coord(100, 50)).numResources;
            // 45 coal across three tiles is capped at 30, while the 6 iron stays below the cap.
            Assert.Equal(30u, ores[ResourceType.COAL]);  // 3 x 15
            Assert.Equal(6u, ores[ResourceType.IRON]);
        }

        [Fact]
        public void MapFieldsKnowTheirOwnersAndRivers()
        {
            var view = GameData.Instance.mapView;
            Assert.Equal(new sbyte[] { -1, 0 }, view.GetMapFieldByCoord(new Coord(0, 0)).owners.OrderBy(o => o));  // (0,0) is 40 from the tower, (15,15) 25
            Assert.Equal(new sbyte[] { 0 }, view.GetMapFieldByCoord(new Coord(40, 40)).owners);
            // (20,36) lies in a field of the demo map holding river terrain.
            Assert.True(view.GetMapFieldByCoord(new Coord(20, 36)).hasWater);
            Assert.False(view.GetMapFieldByCoord(new Coord(40, 40)).hasWater);
            Assert.Contains(view.GetMapFieldByCoord(new Coord(20, 36)), view.GetFieldsWithRiver());
        }

        /// <summary>
        /// Worked: 61 tiles each count at most 4, and dividing by 4 and by 64 tiles gives 61 / 64 =
        /// 0.953125, so the estimate is 95.3125 percent.
        /// </summary>
        [Fact]
        public void MineEstimateReadsTheNearest64TilesCountingAtMost4Each()
        {
            // 61 tiles lie within hex distance 4 and hold 15 coal each; the 3 further tiles read hold none.
            Assert.Equal(61 * 4 / 4f / 64f * 100f, GameData.Instance.mapView.EstimateMinePercentage(80, 70, ResourceType.COAL));
        }
    }
}
