using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Newtonsoft.Json;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.services;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using Xunit;

namespace settlers_ai.Tests
{
    /// <summary>One test per job of the library, driven through S3Ai as the game drives it.</summary>
    public unsafe class JobTests
    {
        /// <summary>
        /// Spawn point SpawnPoint at 44,44 and area HomeArea spanning 20..60 on both axes; tests
        /// measure spawned units, piles and sites against 44,44.
        /// </summary>
        public const string DemoPolygons =
            "{\"id\": 1, \"name\": \"SpawnPoint\", \"type\": \"POINT\", \"points\": [{\"id\": 1, \"name\": \"sp\", \"x\": 44, \"y\": 44}]}," +
            "{\"id\": 2, \"name\": \"HomeArea\", \"type\": \"AREA\", \"points\": [{\"id\": 1, \"name\": \"a1\", \"x\": 20, \"y\": 20}, {\"id\": 2, \"name\": \"a2\", \"x\": 60, \"y\": 20}, {\"id\": 3, \"name\": \"a3\", \"x\": 60, \"y\": 60}, {\"id\": 4, \"name\": \"a4\", \"x\": 20, \"y\": 60}]}";
        /// <summary>
        /// Trigger p1IsAI holds when script player 1 is a computer player; script player 1 shows up
        /// as index 0 in the game data, as the owningPlayerIndex checks below show.
        /// </summary>
        public const string P1IsAi = "{\"id\": 1, \"name\": \"p1IsAI\", \"conditionVariable\": \"playerIsAI()\", \"parameters\": \"1\", \"operatorSign\": \"==\", \"comparingValue\": \"True\"}";
        /// <summary>
        /// greetedDone compares the variable greeted, as text, with "yes"; only Welcome's
        /// setVariable action sets it, so Reinforce and Supplies run after Welcome.
        /// </summary>
        const string DemoTriggers = P1IsAi + ",{\"id\": 2, \"name\": \"greetedDone\", \"conditionVariable\": \"greeted\", \"parameters\": \"\", \"operatorSign\": \"==\", \"comparingValue\": \"yes\"}";
        /// <summary>
        /// Each condition ends with removeCondition, so it runs once; the test expects %VAR1% in
        /// Reinforce's chat text to become the value of greeted ("yes").
        /// </summary>
        const string DemoConditions =
            "{\"id\": 1, \"name\": \"Welcome\", \"conditionString\": \"p1IsAI\", \"actions\": [{\"id\": 1, \"actionName\": \"chatText\", \"parameters\": \"1;Any;Map script active: player 1 is AI\"}, {\"id\": 2, \"actionName\": \"setVariable\", \"parameters\": \"greeted;yes\"}, {\"id\": 3, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}," +
            "{\"id\": 2, \"name\": \"Reinforce\", \"conditionString\": \"greetedDone\", \"actions\": [{\"id\": 1, \"actionName\": \"spawnUnit\", \"parameters\": \"1;Sword;SpawnPoint;3\"}, {\"id\": 2, \"actionName\": \"chatText\", \"parameters\": \"1;Any;Reinforcements sent, greeted=%VAR1%;greeted;greeted;greeted\"}, {\"id\": 3, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}," +
            "{\"id\": 3, \"name\": \"Supplies\", \"conditionString\": \"greetedDone\", \"actions\": [{\"id\": 1, \"actionName\": \"spawnGood\", \"parameters\": \"Planks;SpawnPoint;8\"}, {\"id\": 2, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}";
        /// <summary>
        /// Removes player 1's towers of these three types inside HomeArea;
        /// ADefeatedAiSaysSoInTheGamesLanguage expects this to make the AI report its defeat.
        /// </summary>
        public const string CrushTowers =
            "{\"id\": 1, \"name\": \"CrushTowers\", \"conditionString\": \"p1IsAI\", \"actions\": [{\"id\": 1, \"actionName\": \"removeBuilding\", \"parameters\": \"1;SmallTower|BigTower|Fortress;HomeArea;Any;999\"}, {\"id\": 2, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}";

        [Fact]
        public void StartingAGameCreatesAFactionForEachCpuSlotOnly()
        {
            // Adds an Asian computer player in slot 2; slot 0 comes from the demo map as a Roman
            // CPU, and slot 1 is no CPU, so its faction stays null.
            using var game = new Game(layout: h => h.SetPlayer(2, PlayerType.CPU_PLAYER, Race.Asia, 2, 96, 40));
            Assert.IsType<Roman>(GameData.Instance.factions[0]);
            Assert.Null(GameData.Instance.factions[1]);
            Assert.IsType<Asia>(GameData.Instance.factions[2]);
            Assert.All(GameData.Instance.factions.Skip(3), Assert.Null);
        }

        [Fact]
        public void TheAiTickPlacesConstructionSitesThroughTheGamesFunctions()
        {
            using var game = new Game();
            game.Run(10);
            Assert.NotEmpty(game.Host.Sites);
            Assert.All(game.Host.Sites, s => Assert.Equal(0, s.player));
            var site = game.Host.Sites[0];
            // The tile under a site holds otherEntityIndex, the site's index into buildings, which
            // must agree on type and owner.
            int index = game.Host.Tile(site.x, site.y).otherEntityIndex;
            Assert.Equal(site.type, game.Host.Data->buildings[index].type);
            Assert.Equal(0, game.Host.Data->buildings[index].owningPlayerIndex);
        }

        [Fact]
        public void SavingAndRestoringTheAiState()
        {
            using var game = new Game();
            game.Run(7);
            uint size = 0;
            // A call with a null buffer only writes the needed size into size; the second call
            // fills the buffer.
            S3Ai.getState(IntPtr.Zero, (UIntPtr)(&size));
            Assert.Equal((uint)Marshal.SizeOf<AiState>(), size);
            byte[] saved = new byte[size];
            fixed (byte* buffer = saved)
            {
                S3Ai.getState((IntPtr)buffer, (UIntPtr)size);
                // After 7 ticks the first byte of the saved state reads 7, and restoring it sets
                // mapFieldUpdateIndex back to 7.
                Assert.Equal(7, saved[0]);

                S3Ai.init(game.Host.Api, game.Host.Data, (IntPtr)buffer, size);
                Assert.Equal(7, GameData.Instance.state.mapFieldUpdateIndex);

                // A length one byte off the size of AiState is not restored: the state starts
                // fresh and mapFieldUpdateIndex is 0.
                S3Ai.init(game.Host.Api, game.Host.Data, (IntPtr)buffer, size + 1);
                Assert.Equal(0, GameData.Instance.state.mapFieldUpdateIndex);
            }
        }

        [Fact]
        public void AMapScriptRunsTheActionsOfItsConditions()
        {
            // The variable map is static and may still hold greeted from an earlier test, which
            // would make Reinforce fire without Welcome.
            ScriptService.variableMapFromGameString.Remove("greeted");
            using var game = new Game(Game.Script(DemoPolygons, DemoTriggers, DemoConditions));
            // Units spawned by the script take indices after settlersBefore, so only those are
            // counted.
            int settlersBefore = game.Host.Data->maxSettlerIndex;
            game.Run(4);

            Assert.Equal(new[] { "Map script active: player 1 is AI", "Reinforcements sent, greeted=yes" }, game.Host.ChatLines.Select(c => c.text));
            Assert.Equal("yes", ScriptService.variableMapFromGameString["greeted"]);
            var spawned = Enumerable.Range(settlersBefore + 1, game.Host.Data->maxSettlerIndex - settlersBefore).Select(i => game.Host.Data->settlers[i]).ToList();
            Assert.Equal(3, spawned.Count(s => s.type == SettlerType.Sword && s.owningPlayerIndex == 0));
            // spawnGood with 8 planks must leave a pile of exactly 8 within distance 2 of
            // SpawnPoint.
            Assert.Contains(Enumerable.Range(1, game.Host.Data->maxPileIndex).Select(i => game.Host.Data->piles[i]),
                p => p.itemType == (byte)ItemType.Planks && p.itemCount == 8 && Utilities.GetDistance(p.coord, new Coord(44, 44)) <= 2);
        }

        [Fact]
        public void AScriptQueuesABuildingForEveryPlayerAndGoesOnWithItsActions()
        {
            const string wasAlive = "{\"id\": 1, \"name\": \"p1WasAlive\", \"conditionVariable\": \"playerWasAlive()\", \"parameters\": \"1\", \"operatorSign\": \"==\", \"comparingValue\": \"True\"}";
            // The chat action after the queue action must still run, and player index 0 must get a
            // sawmill site within distance 10 of SpawnPoint.
            const string queue = "{\"id\": 1, \"name\": \"Queue\", \"conditionString\": \"p1WasAlive\", \"actions\": [{\"id\": 1, \"actionName\": \"addBuildingToQueueByPoint\", \"parameters\": \"Any;Any;SawMill;SpawnPoint;10\"}, {\"id\": 2, \"actionName\": \"chatText\", \"parameters\": \"1;Any;queued\"}, {\"id\": 3, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}";
            using var game = new Game(Game.Script(DemoPolygons, wasAlive, queue));
            game.Run(4);
            Assert.Equal("queued", game.Host.ChatLines.Single().text);
            Assert.Contains(game.Host.Sites, s => s.player == 0 && s.type == BuildingType.SawMill && Utilities.GetDistance(new Coord(s.x, s.y), new Coord(44, 44)) <= 10);
        }

        [Fact]
        public void PioneersCaptureAnAreaAndTheScriptHearsWhenItIsDone()
        {
            // Player 1 of the demo map already owns the area and has no headquarters.
            const string own = "{\"id\": 1, \"name\": \"Own\", \"type\": \"AREA\", \"points\": [{\"id\": 1, \"name\": \"o1\", \"x\": 32, \"y\": 32}, {\"id\": 2, \"name\": \"o2\", \"x\": 36, \"y\": 32}, {\"id\": 3, \"name\": \"o3\", \"x\": 36, \"y\": 36}, {\"id\": 4, \"name\": \"o4\", \"x\": 32, \"y\": 36}]}";
            // captureAreaWithPios takes the variable name captured as its fourth parameter; Done
            // fires only once that variable equals True.
            const string captured = ",{\"id\": 2, \"name\": \"capturedDone\", \"conditionVariable\": \"captured\", \"parameters\": \"\", \"operatorSign\": \"==\", \"comparingValue\": \"True\"}";
            const string conditions =
                "{\"id\": 1, \"name\": \"Capture\", \"conditionString\": \"p1IsAI\", \"actions\": [{\"id\": 1, \"actionName\": \"captureAreaWithPios\", \"parameters\": \"1;Own;2;captured;Closest\"}, {\"id\": 2, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}," +
                "{\"id\": 2, \"name\": \"Done\", \"conditionString\": \"capturedDone\", \"actions\": [{\"id\": 1, \"actionName\": \"chatText\", \"parameters\": \"1;Any;area captured\"}, {\"id\": 2, \"actionName\": \"removeCondition\", \"parameters\": \"\"}]}";
            // Cleared for the same reason as greeted: a leftover value would make Done fire at
            // once.
            ScriptService.variableMapFromGameString.Remove("captured");
            using var game = new Game(Game.Script(own, P1IsAi + captured, conditions));
            game.Run(6);
            Assert.Equal("area captured", game.Host.ChatLines.Single().text);
        }

        [Fact]
        public void AScriptThatFailsValidationIsReportedAndNotRun()
        {
            // Version 7 fails validation, so only the two report lines appear and none of the
            // conditions run.
            using var game = new Game(Game.Script(DemoPolygons, DemoTriggers, DemoConditions, version: 7));
            game.Run(4);
            Assert.Equal(new[] { "MapScript validation failed. Reason:", "Version: 7 not supported. Aborting script execution" }, game.Host.ChatLines.Select(c => c.text));
        }

        [Fact]
        public void ADefeatedAiSaysSoInTheGamesLanguage()
        {
            // DefeatMessages is private and static, so reflection is the only way to read the
            // lists per language.
            var messages = (Dictionary<Language, List<string>>)typeof(MessageProvider).GetField("DefeatMessages", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // With the game in German, crushing the towers must produce a CrushBuilding call and
            // exactly one chat line taken from the German list.
            using var game = new Game(Game.Script(DemoPolygons, P1IsAi, CrushTowers), Language.GERMAN);
            game.Run(4);
            Assert.Contains(game.Host.Calls, c => c.StartsWith("CrushBuilding(#1)"));
            Assert.Contains(game.Host.ChatLines.Single().text, messages[Language.GERMAN]);

            // Language.Any gives the first English message, not a random one.
            Assert.Equal(messages[Language.ENGLISH][0], MessageProvider.GetRandomDefeatMessage(Language.Any));
        }

        [Fact]
        public void TheDebugLogIsWrittenOnlyWhenEnabled()
        {
            using var game = new Game();
            // Any log left by an earlier run would make the first assertion fail.
            File.Delete("Map/debug.log");
            new Logger().Log(1, "JobTests", "not written");
            Assert.False(File.Exists("Map/debug.log"));

            // Logging starts once this marker file exists; the player number passed to Log appears
            // as "Player 1" in the line.
            File.WriteAllText("Map/ENABLELOGFILEDEBUGGING", "");
            try
            {
                new Logger().Log(1, "JobTests", "written");
                Assert.EndsWith("Player 1: [JobTests] written", File.ReadAllLines("Map/debug.log").Single());
            }
            finally
            {
                File.Delete("Map/ENABLELOGFILEDEBUGGING");
                File.Delete("Map/debug.log");
            }
        }

        [Fact]
        public void TheBuildOrderRecorderWritesItsFileOnceRunsStop()
        {
            const string log = "Map/buildorderlog-demo.log";
            // counter only ever becomes 1, so Waiting never runs and the script adds nothing to
            // the game.
            const string never = "{\"id\": 1, \"name\": \"never\", \"conditionVariable\": \"counter\", \"parameters\": \"\", \"operatorSign\": \"==\", \"comparingValue\": \"99\"}";
            const string waiting = "{\"id\": 1, \"name\": \"Waiting\", \"conditionString\": \"never\", \"actions\": [{\"id\": 1, \"actionName\": \"setVariable\", \"parameters\": \"counter;1\"}]}";
            Directory.CreateDirectory("Map");
            File.Delete(log);
            // The build-order recorder writes only while this marker file exists.
            File.WriteAllText("Map/ENABLEBUILDINGLOGGING", "");
            try
            {
                using var game = new Game(Game.Script("", never, waiting));
                game.Run(10);
                string[] lines = null;
                // Polls every 200 ms for up to 10 s, since the recorder writes its file only after
                // the runs have stopped for a while.
                for (var deadline = DateTime.Now.AddSeconds(10); lines == null && DateTime.Now < deadline; Thread.Sleep(200))
                {
                    try
                    {
                        // Opening it with FileShare.Read fails while the recorder still writes it.
                        using var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.Read));
                        lines = reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
                    }
                    catch (IOException) { }
                }
                Assert.NotNull(lines);
                // The first line is a point polygon followed by a comma; its name is "P0", the
                // building type, then "0", and its point must sit on a placed site.
                var point = JsonConvert.DeserializeObject<Polygon>(lines[0].TrimEnd(','));
                Assert.Contains(game.Host.Sites, s => point.name == "P0" + s.type + "0" && s.x == point.points[0].x && s.y == point.points[0].y);
                // The last line is the recorded condition, whose first action queues the building
                // at that point with 3 as its last parameter.
                var recorded = JsonConvert.DeserializeObject<Condition>(lines[^1]);
                Assert.Equal("RecordedBuildorder", recorded.name);
                Assert.Equal("addBuildingToQueueByPoint", recorded.actions[0].actionName);
                Assert.EndsWith(";" + point.name + ";3", recorded.actions[0].parameters);
            }
            finally
            {
                // Runs even when an assertion fails, so the marker and log cannot switch recording
                // on for later tests.
                File.Delete("Map/ENABLEBUILDINGLOGGING");
                File.Delete(log);
            }
        }
    }
}
