using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.s3.mapScriptModel.Actions;
using Xunit;
using static settlers_ai.functions.EvaluationFunctions;
using static settlers_ai.functions.ScriptFunctions;
using static settlers_ai.services.ScriptService;

namespace settlers_ai.Tests;

/// <summary>The rules the map-scripting job rests on, on one demo map shared by the class.</summary>
public unsafe class ScriptRulesTests : IClassFixture<ScriptRulesTests.DemoGame>, IDisposable
{
    public sealed class DemoGame : IDisposable
    {
        // Adds planks on player 1's land outside srtHome and 11 to player 1's stock.
        public readonly Game Game = new Game(layout: h => { h.PlacePile(65, 40, ItemType.Planks, 5); h.Data->players[0].goodCounts[(int)ItemType.Planks] = 11; });
        public void Dispose() => Game.Dispose();
    }

    readonly S3GameHost.GameHost host;
    public ScriptRulesTests(DemoGame demo) => host = demo.Game.Host;

    // What a test adds to the static script state is named "srt..." and removed here.
    public void Dispose()
    {
        foreach (IDictionary map in new IDictionary[] { variableMap, variableMapFromGameString, variableMapFromGameNumber, areaMap, pointMap, defendingGroups })
            foreach (string key in map.Keys.Cast<string>().Where(k => k.StartsWith("srt") || k.Contains("_srt")).ToList())
                map.Remove(key);
    }

    static void Trig(string name, string variable, string op, string value, string parameters = "") =>
        variableMap[name] = new Trigger { name = name, conditionVariable = variable, parameters = parameters, operatorSign = op, comparingValue = value };
    static bool Eval(string condition) => evaluateCondition(new Condition { conditionString = condition });
    static ScriptActionBase Act(string name, string parameters)
    {
        var action = ScriptAction.createAction(name);
        Assert.True(action.parse(parameters));
        return action;
    }

    [Theory]
    [InlineData("==")] [InlineData("!=")] [InlineData("<")] [InlineData(">")] [InlineData("<=")] [InlineData(">=")] [InlineData("%")]
    public void ANumericTriggerComparesWithItsOperatorAndANegationInvertsIt(string op)
    {
        int size = (int)host.Data->mapSize;
        foreach (int v in new[] { size - 1, size, size + 1 })
        {
            bool holds = op switch { "==" => size == v, "!=" => size != v, "<" => size < v, ">" => size > v, "<=" => size <= v, ">=" => size >= v, _ => size % v == 0 };
            Trig("srtSize", "getMapSize()", op, v.ToString());
            Assert.True(holds == Eval("srtSize"), $"{size} {op} {v}");
            Assert.True(holds != Eval("!srtSize"), $"!({size} {op} {v})");
        }
    }

    [Theory]
    [InlineData("srtT&&srtT", true)] [InlineData("srtT&&srtF", false)] [InlineData("srtF||srtT", true)] [InlineData("!srtF", true)]
    [InlineData("!srtT||srtF", false)] [InlineData("srtF&&srtT||srtT", true)] [InlineData("srtT||srtT&&srtF", true)] // && binds tighter
    [InlineData("srtNone||srtT", false)] [InlineData(null, true)] // an unknown trigger makes the condition false, none true
    [InlineData("srtNe", false)] [InlineData("srtGt", false)] [InlineData("!srtGt", false)] // text has no order: the term fails
    [InlineData("srtP1", true)] [InlineData("srtP2", false)] [InlineData("srtP2False", true)] [InlineData("srtP2Ne", true)] [InlineData("!srtP1False", true)]
    public void TextAndBooleanTriggersCombineWithAndOrAndNot(string condition, bool expected)
    {
        variableMapFromGameString["srtS"] = "yes";
        Trig("srtT", "srtS", "==", "yes");
        Trig("srtF", "srtS", "==", "no");
        Trig("srtNe", "srtS", "!=", "yes");
        Trig("srtGt", "srtS", ">", "a");
        // Player 1 of the demo map is a computer player, player 2 a human.
        Trig("srtP1", "playerIsAI()", "==", "True", "1");
        Trig("srtP1False", "playerIsAI()", "==", "False", "1");
        Trig("srtP2", "playerIsAI()", "==", "True", "2");
        Trig("srtP2False", "playerIsAI()", "==", "False", "2");
        Trig("srtP2Ne", "playerIsAI()", "!=", "True", "2");
        Assert.Equal(expected, Eval(condition));
    }

    [Fact]
    public void SetVariableStoresNumbersAndTextWhereConditionsReadThem()
    {
        Act("setVariable", "srtN;5").execute();
        Act("setVariable", "srtS;yes").execute();
        Act("setVariable", "srtCopy;srtN()").execute();
        Assert.Equal(5, variableMapFromGameNumber["srtCopy"]);
        Trig("srtIsFive", "srtN", "==", "5");
        Trig("srtIsYes", "srtS", "==", "yes");
        Assert.True(Eval("srtIsFive&&srtIsYes"));
        Act("setVariable", "srtN;6").execute();
        Assert.False(Eval("srtIsFive&&srtIsYes"));
    }

    [Theory]
    [InlineData("+", 7, 3)] [InlineData("-", 3, 7)] [InlineData("*", -4, 3)] [InlineData("/", -7, 2)] [InlineData("/", 7, 0)]
    [InlineData("%", 7, 3)] [InlineData("%", 7, 0)] [InlineData("^", 7, 3)]
    public void SetVariableMathStoresTheIntegerResult(string op, int a, int b)
    {
        // Division truncates toward zero; by zero, and any unknown operator, give 0.
        int expected = op switch { "+" => a + b, "-" => a - b, "*" => a * b, "/" => b == 0 ? 0 : a / b, "%" => b == 0 ? 0 : a % b, _ => 0 };
        Act("setVariable", "srtA;" + a).execute();
        Act("setVariableMath", $"srtA;{b};{op};srtR").execute();
        Assert.Equal(expected, variableMapFromGameNumber["srtR"]);
    }

    [Fact]
    public void SetRandomNumberDrawsFromMinUpToMax()
    {
        var roll = Act("setRandomNumber", "srtRoll;10;12");
        for (int i = 0; i < 20; i++)
        {
            roll.execute();
            Assert.InRange(variableMapFromGameNumber["srtRoll"], 10, 11);
        }
    }

    static bool InHome(Coord c) => c.x > 20 && c.x < 60 && c.y > 20 && c.y < 60;

    [Fact]
    public void NumericTriggersCountWhatTheGameHoldsOrGiveAStoredNumberOrNull()
    {
        areaMap["srtHome"] = JsonConvert.DeserializeObject<Polygon>("{'name':'srtHome','type':'AREA','points':[{'x':20,'y':20},{'x':60,'y':20},{'x':60,'y':60},{'x':20,'y':60}]}");
        static int? N(string command, string parameters) => checkConditionNumber(command, parameters);
        var d = host.Data;
        var swords = Enumerable.Range(1, d->maxSettlerIndex).Where(i => d->settlers[i].owningPlayerIndex == 0 && d->settlers[i].type == SettlerType.Sword).ToList();
        var towers = Enumerable.Range(1, d->maxBuildingIndex).Select(i => d->buildings[i]).Where(b => b.type == BuildingType.SmallTower && b.owningPlayerIndex >= 0).ToList();
        var planks = Enumerable.Range(1, d->maxPileIndex).Select(i => d->piles[i])
            .Where(p => p.itemType == (byte)ItemType.Planks && host.Tile(p.coord.x, p.coord.y).owningPlayerIndex == 0).ToList();

        Assert.Equal((int)d->mapSize, N("getMapSize()", ""));
        Assert.Equal(swords.Count, N("getUnits()", "1;Sword;Any"));
        d->settlers[swords[0]].healthPoints = 10;
        try { Assert.Equal(swords.Count - 1, N("getUnits()", "1;Sword;Any;>=;50")); }
        finally { d->settlers[swords[0]].healthPoints = 100; }
        Assert.Equal(towers.Count(b => b.owningPlayerIndex == 0 && InHome(b.center)), N("getBuildingsInArea()", "1;SmallTower;srtHome"));
        Assert.Equal(towers.Count(b => !InHome(b.center)), N("getBuildingsInArea()", "Any;SmallTower;!srtHome"));
        Assert.Equal(planks.Where(p => InHome(p.coord)).Sum(p => p.itemCount), N("getGoods()", "1;Planks;0;srtHome"));
        Assert.Equal(planks.Where(p => !InHome(p.coord)).Sum(p => p.itemCount), N("getGoods()", "1;Planks;0;!srtHome"));
        // Without a known area: the player's stock.
        int stock = d->players[0].goodCounts[(int)ItemType.Planks] + d->players[0].goodCounts[(int)ItemType.Stones];
        Assert.Equal(stock, N("getGoods()", "1;Planks|Stones;0;srtNoArea"));
        // A stored number of the command's name wins; a command that is no number gives null.
        variableMapFromGameNumber["getMapSize()"] = 7;
        try { Assert.Equal(7, N("getMapSize()", "")); }
        finally { variableMapFromGameNumber.Remove("getMapSize()"); }
        Assert.Null(N("playerIsAI()", "1"));
        Assert.Null(N("srtUnset", ""));
    }

    [Fact]
    public void PlayerWasAliveHoldsUpToThePlayerCountAndHasBuildingInAreaCountsFinishedOnesUnlessStatesAreNamed()
    {
        Trig("srtWas", "playerWasAlive()", "==", "True", playerCountInGame.ToString());
        Trig("srtWasNot", "playerWasAlive()", "==", "True", (playerCountInGame + 1).ToString());
        Assert.True(Eval("srtWas"));
        Assert.False(Eval("srtWasNot"));

        areaMap["srtHome"] = JsonConvert.DeserializeObject<Polygon>("{'name':'srtHome','type':'AREA','points':[{'x':20,'y':20},{'x':60,'y':20},{'x':60,'y':60},{'x':20,'y':60}]}");
        Trig("srtDone", "hasBuildingInArea()", "==", "True", "1;SmallTower;1;srtHome");
        Trig("srtBuilding", "hasBuildingInArea()", "==", "True", "1;SmallTower;1;srtHome;BuildingInProgress");
        Assert.True(Eval("srtDone"));
        Assert.False(Eval("srtBuilding"));
        var d = host.Data;
        int tower = Enumerable.Range(1, d->maxBuildingIndex).First(i => d->buildings[i].type == BuildingType.SmallTower && d->buildings[i].owningPlayerIndex == 0);
        d->buildings[tower].constructionState = ConstructionState.BuildingInProgress_3;
        try
        {
            Assert.False(Eval("srtDone"));
            Assert.True(Eval("srtBuilding"));
        }
        finally { d->buildings[tower].constructionState = ConstructionState.Completed; }
    }

    [Fact]
    public void GetParametersSplitsAndResolvesStoredNumbers()
    {
        Assert.Empty(getParameters(null));
        Assert.Equal(new[] { "1", "Sword", "" }, getParameters("1;Sword;"));
        variableMapFromGameNumber["srtNum"] = 42;
        Assert.Equal(new[] { "1", "42", "x" }, getParameters("1;srtNum();x"));
        // A numeric trigger leaves its result under its own name for later parameters.
        Trig("srtSize", "getMapSize()", ">", "0");
        Assert.True(Eval("srtSize"));
        Assert.Equal(new[] { host.Data->mapSize.ToString() }, getParameters("srtSize()"));
    }

    // A good script with polygon "P" (shape TYPE:points), trigger "ai" (op, pars) and condition "c" (cond) with one
    // action (name:parameters), with one of them changed by "key|value".
    static string Validate(string change)
    {
        string Get(string key, string good) => change.StartsWith(key + "|") ? change.Substring(key.Length + 1) : good;
        string[] poly = Get("shape", "AREA:3").Split(':'), act = Get("action", "chatText:1;Any;hi").Split(':');
        string points = string.Join(",", Enumerable.Range(1, int.Parse(poly[1])).Select(i => $"{{'x':{i},'y':{i * i}}}"));
        return MapExtensionValidator.validate(JsonConvert.DeserializeObject<MapExtension>(Game.Script(
            $"{{'name':'P','type':'{poly[0]}','points':[{points}]}}",
            $"{{'name':'ai','conditionVariable':'playerIsAI()','parameters':'{Get("pars", "1")}','operatorSign':'{Get("op", "==")}','comparingValue':'True'}}",
            $"{{'name':'c','conditionString':'{Get("cond", "ai")}','actions':[{{'actionName':'{act[0]}','parameters':'{act[1]}'}}]}}")));
    }

    const string X100 = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

    [Theory]
    [InlineData("", null)] [InlineData("action|chatText:1;Any;" + X100, null)]
    [InlineData("shape|AREA:2", "(Area) WARNING: 0(P) needs at least 3 points")]
    [InlineData("shape|PATH:1", "(Path) WARNING: 0(P) needs at least 2 points")]
    [InlineData("shape|POINT:2", "(Point) WARNING: 0(P) has too many points")]
    [InlineData("op|=>", "(ai) Operator Sign unknown =>")]
    [InlineData("pars|1;2", "(ai) Parameter Count not matching. needed:1 actual:2")]
    [InlineData("pars|21", "(ai) Parameter: 0 Parameter Player not in known values 21")]
    [InlineData("cond|ai&&!nope", "(c) cant find Trigger in Condition for :!nope")]
    [InlineData("action|fly:", "(c) cant resolve Action in Condition for :0 fly")]
    [InlineData("action|spawnUnit:1;Sword", "Action 'spawnUnit' not matching. needed:4 actual:2")]
    [InlineData("action|chatText:1;Any;x" + X100, "Text length outside of accepted range (1 - 100 characters) 101")]
    [InlineData("action|chatText:1;Klingon;hi", "Parameter: 1 Parameter Language not in known values Klingon")]
    public void TheValidatorNamesTheFaultOrPassesAGoodScript(string change, string expected)
    {
        string error = Validate(change);
        if (expected == null) Assert.Null(error);
        else Assert.Contains(expected, error);
    }

    static uint FirstTickOfMinute(int minutes) => (uint)((minutes * 60000 + 63) / 64);

    [Theory]
    [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)]
    public void APeaceTimeOfMinutesEndsAfterTheMinutesItIsNamedFor(int setting)
    {
        host.Data->peaceTimeSetting = setting;
        try
        {
            string name = getPeaceTimeSetting();
            Assert.Equal(name, checkConditionString("getPeaceTime()", ""));
            var faction = new Roman(0, Race.Roman, default, setting);
            host.Data->gameTick = FirstTickOfMinute(int.Parse(name.Substring(3)));
            Assert.False(faction.IsPeacTimeOver());
            host.Data->gameTick = FirstTickOfMinute(int.Parse(name.Substring(3)) + 1);
            Assert.True(faction.IsPeacTimeOver());
        }
        finally { host.Data->peaceTimeSetting = 0; host.Data->gameTick = 0; }
    }

    [Fact]
    public void NoPeaceIsOverAtOnceLevel2AtTheFirstSoldierUpgradeAndAnUnknownSettingNever()
    {
        Faction Faction(int setting) { host.Data->peaceTimeSetting = setting; return new Roman(0, Race.Roman, default, setting); }
        try
        {
            Assert.True(Faction(0).IsPeacTimeOver());
            Assert.Equal("NONE", getPeaceTimeSetting());
            host.Data->gameTick = FirstTickOfMinute(1000);
            var level2 = Faction(1);
            Assert.Equal("LEVEL2", getPeaceTimeSetting());
            Assert.False(level2.IsPeacTimeOver());
            level2.soldiersLevel = 1;
            Assert.True(level2.IsPeacTimeOver());
            Assert.False(Faction(8).IsPeacTimeOver());
            Assert.Null(getPeaceTimeSetting());
        }
        finally { host.Data->peaceTimeSetting = 0; host.Data->gameTick = 0; }
    }

    [Fact]
    public void EveryEnglishDefeatMessageCanBeDrawn()
    {
        var messages = ((Dictionary<Language, List<string>>)typeof(MessageProvider).GetField("DefeatMessages", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[Language.ENGLISH];
        var drawn = Enumerable.Range(0, 50 * messages.Count).Select(_ => MessageProvider.GetRandomDefeatMessage(Language.ENGLISH)).ToHashSet();
        Assert.Empty(messages.Except(drawn));
    }

    [Fact]
    public void DefendGroupResetRemovesOnlyThatPlayersGroupAsDefendTowersStoresIt()
    {
        List<string> Defend(string player, string group)
        {
            var before = defendingGroups.Keys.ToList();
            DefendTowers(new PlayerNumber(player), new[] { new PlayerNumber(player) }, 100, SoldierType.Swords, 10, 20, 30, group, false);
            return defendingGroups.Keys.Except(before).ToList();
        }
        var reset = Defend("1", "srtA");
        var kept = Defend("1", "srtB").Concat(Defend("2", "srtA")).ToList();
        Assert.NotEmpty(reset);
        Assert.Equal(2, kept.Count);

        Act("defendGroupReset", "1;srtA").execute();
        Assert.Empty(reset.Intersect(defendingGroups.Keys));
        Assert.Subset(defendingGroups.Keys.ToHashSet(), kept.ToHashSet());
    }

    [Fact]
    public void DefendAndAttackByThreatForAnyPlayerSendEveryPlayersSoldiers()
    {
        IEnumerable<string> Defenders(string group) => defendingGroups.Keys.Where(k => k.EndsWith(group)).Select(k => k.Split('/')[0]).Distinct().OrderBy(p => p);
        var everyIndex = Enumerable.Range(0, playerCountInGame).Select(i => i.ToString());
        Act("defend", "Any;1;100;Swords;10;srtD").execute();
        Assert.Equal(everyIndex, Defenders("srtD"));
        Act("attackByThreat", "Any;1;100;Swords;10;srtT").execute();
        Assert.Equal(everyIndex, Defenders("srtT"));
    }

    [Fact]
    public void ActionsParseTheirDocumentedFormsAndRefuseAnUnknownSpell()
    {
        pointMap["srtP"] = JsonConvert.DeserializeObject<Polygon>("{'name':'srtP','type':'POINT','points':[{'x':44,'y':44}]}");
        Act("talkText", "Any;Hello");
        Act("changeUnitOwner", "1;1;srtNoArea;Any;Sword;2");
        Assert.False(ScriptAction.createAction("castSpell").parse("1;srtNoArea;srtP;Fly"));
    }

    [Fact]
    public void ActionsThatFindNothingToWorkOnOrAnOddTextSizeDoNotThrow()
    {
        pointMap["srtFar"] = JsonConvert.DeserializeObject<Polygon>("{'name':'srtFar','type':'POINT','points':[{'x':12,'y':12}]}");
        pointMap["srtP"] = JsonConvert.DeserializeObject<Polygon>("{'name':'srtP','type':'POINT','points':[{'x':44,'y':44}]}");
        Assert.False(Act("changeWorkCenter", "srtFar;srtP").execute());
        Assert.False(Act("addUnitsToShip", "srtNoArea;1;Sword;>=;0;Any;1").execute());
        Assert.True(Act("writeTextInAreaWithObjects", "1;srtNoArea;Any;HI;a;b;c;bigStone_1;5;True").execute());

        areaMap["srtText"] = JsonConvert.DeserializeObject<Polygon>("{'name':'srtText','type':'AREA','points':[{'x':100,'y':10},{'x':120,'y':10},{'x':120,'y':30},{'x':100,'y':30}]}");
        Assert.True(Act("writeTextInAreaWithObjects", "1;srtText;Any;HI;a;b;c;bigStone_1;7;True").execute());
        Assert.Equal((byte)MapObject.bigStone_1, host.Tile(100, 10).objectId);
    }

    [Theory]
    [InlineData("castSpell", typeof(CastSpellAction))]
    [InlineData("setAntiStuckService", typeof(SetAntiStuckServiceAction))]
    [InlineData("defendGroupReset", typeof(DefendGroupResetAction))]
    public void AnActionIsCreatedByItsName(string name, Type type)
    {
        var action = ScriptAction.createAction(name);
        Assert.IsType(type, action);
        Assert.Equal(name, action.isAction());
    }
}
