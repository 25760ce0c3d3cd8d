/*
 * Maps script action names to action objects and runs a condition's list of actions in order.
 * listOfActions holds the names, and the int constants are positions in that array. createAction
 * matches a name case-insensitively against the prototypes in registeredClasses and returns a new
 * instance of the matching type. NewRunActions walks an action array from the start, gives some
 * actions the calling condition's name before they run, jumps after a successful goTo and ends the
 * whole run after a successful sleep. Both methods log through GameData.Instance.logger under
 * ScriptService.className.
 */
using settlers_ai.s3.mapScriptModel.Actions;
using settlers_ai.services;
using System;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel
{
    public class ScriptAction
    {
        public int id;
        public String actionName;
        public String parameters;
        /// <summary>
        /// Holds 107 names at positions 0 to 106, and each constant below selects one of them by
        /// position. NewRunActions finds special actions by comparing isAction() with entries
        /// picked by these constants, so inserting, removing or reordering a name changes which
        /// action a constant selects.
        /// </summary>
        public static String[] listOfActions = new String[]{"spawnUnit", 
                                                            "spawnGood", 
                                                            "placeBuilding", 
                                                            "removeUnit",
                                                            "removeGood", 
                                                            "removeBuilding",
                                                            "disableBuildingForPlayer",
                                                            "disableSpell",
                                                            "disableUnit",
                                                            "enableBuildingForPlayer",
                                                            "enableSpell",
                                                            "enableUnit",
                                                            "gameLooseForTeam",
                                                            "gameWinForTeam",
                                                            "removeCondition",
                                                            "setVariable",
        "spawnUnitMoveOnPath",
        "chatText",
"disableAI",
"enableAI",
"attackByDistance",
"defend",
"gameLooseForPlayer",
"gameWinForPlayer",
"moveUnits",
"talkText",
"goTo",
"disableGoodForPlayer",
"enableGoodForPlayer",
"disableGoodForTeam",
"enableGoodForTeam",
"enableBuildingForTeam",
"disableBuildingForTeam",
"playAudio",
"showPicture",
"playVideo",
"sleep",
"setHealth",
"moveUnitsInArea",
"stopAudio",
"hidePicture",
"stopVideo",
"definePlayerOnSpotAsPlayer",
"setTowerStaffing",
"changeItemProductionPercentage",
"changeItemProductionCount",
"changeBuildingStatus",
"changeBuildingConstructionPriority",
"changeWorkCenter",
"resetWorkRadius",
"convertSettlers",
"updateStorageSettings",
"updateGoodDistributionSetting",
"changeTradeTarget",
"changeTradeStatus",
"changeTradeSource",
"changeItemTradeCount",
"makeSoldierUpgrade",
"updateAutomaticRecruiting",
"updateFixedRecruitingCount",
"castSpell",
"setMaxConcurrentConstructions",
"addBuildingToQueueByPoint",
"addBuildingToQueueByPreference",
"addBuildingToQueueByOtherBuilding",
"addBuildingToQueueByExpansionResource",
"waitForBuildingQueueToFinish",
"crushTowersNotNeeded",
"crushHousesNotNeeded",
"maybeReplaceWoodCutter",
"maybeReplaceStoneCutter",
"captureAreaWithPios",
"setRandomNumber",
"moveUnitsToPoint",
"moveUnitsInAreaToPoint",
"changeBuildingStatusInArea",
"changeBuildingConstructionPriorityInArea",
"changeWorkCenterInArea",
"resetWorkRadiusInArea",
"changeTradeTargetInAreaToBuilding",
"changeTradeStatusInArea",
"changeTradeSourceInArea",
"changeItemTradeCountInArea",
"changeTradeTargetInAreaToPreference",
"setVariableMath",
"changeTeam",
"spawnUnitNearBuildingInArea",
"createPointFromBuildingInArea",
"createPointFromUnitInArea",
"defendGroupReset",
"changeUnitOwner",
"changeUnitType",
"changeBuilding",
"setAntiStuckService",
"writeTextInAreaWithObjects",
"createAreaAroundPoint",
"changeTerrainInArea",
"changeTerrainAtPoint",
"teleportUnitsInAreaToPoint",
"enableAIMilitaryManager",
"disableAIMilitaryManager",
"enableAITowerCrushing",
"disableAITowerCrushing",
"placePlanks",
"teleportGoods", 
"addUnitsToShip",
"attackByThreat" };


        /// <summary>
        /// Each value must equal the position of its name in listOfActions. For example, SLEEP = 36
        /// selects "sleep", GO_TO = 26 selects "goTo", and ADD_UNITS_TO_SHIP_FROM_AREA = 105
        /// selects "addUnitsToShip".
        /// </summary>
        public static readonly int SPAWN_UNIT = 0;
        public static readonly int SPAWN_GOOD = 1;
        public static readonly int PLACE_BUILDING = 2;
        public static readonly int REMOVE_UNIT = 3;
        public static readonly int REMOVE_GOOD = 4;
        public static readonly int REMOVE_BUILDING = 5;
        public static readonly int DISABLE_BUILDING_FOR_PLAYER = 6;
        public static readonly int DISABLE_SPELL = 7;
        public static readonly int DISABLE_UNIT = 8;
        public static readonly int ENABLE_BUILDING_FOR_PLAYER = 9;
        public static readonly int ENABLE_SPELL = 10;
        public static readonly int ENABLE_UNIT = 11;
        public static readonly int GAME_LOOSE_FOR_TEAM = 12;
        public static readonly int GAME_WIN_FOR_TEAM = 13;
        public static readonly int REMOVE_CONDITION = 14;
        public static readonly int SET_VARIABLE = 15;
        public static readonly int SPAWN_UNIT_MOVE_ON_PATH = 16;
        public static readonly int CHAT_TEXT = 17;
public static readonly int DISABLE_AI = 18;
public static readonly int ENABLE_AI = 19;
public static readonly int ATTACK_BY_DISTANCE = 20;
public static readonly int DEFEND = 21;
public static readonly int GAME_LOOSE_FOR_PLAYER = 22;
public static readonly int GAME_WIN_FOR_PLAYER = 23;
public static readonly int MOVE_UNITS = 24;
public static readonly int TALK_TEXT = 25;
public static readonly int GO_TO = 26;
public static readonly int DISABLE_GOOD_FOR_PLAYER = 27;
public static readonly int ENABLE_GOOD_FOR_PLAYER = 28;
public static readonly int DISABLE_GOOD_FOR_TEAM = 29;
public static readonly int ENABLE_GOOD_FOR_TEAM = 30;
public static readonly int ENABLE_BUILDING_FOR_TEAM = 31;
public static readonly int DISABLE_BUILDING_FOR_TEAM = 32;
public static readonly int PLAY_AUDIO = 33;
public static readonly int SHOW_PICTURE = 34;
public static readonly int PLAY_VIDEO = 35;
public static readonly int SLEEP = 36;
public static readonly int SET_HEALTH = 37;
public static readonly int MOVE_UNITS_IN_AREA = 38;
public static readonly int STOP_AUDIO = 39;
public static readonly int HIDE_PICTURE = 40;
public static readonly int STOP_VIDEO = 41;
public static readonly int DEFINE_PLAYER_ON_SPOT_AS_PLAYER = 42;
public static readonly int SET_TOWER_STAFFING = 43;
public static readonly int CHANGE_ITEM_PRODUCTION_PERCENTAGE = 44;
public static readonly int CHANGE_ITEM_PRODUCTION_COUNT = 45;
public static readonly int CHANGE_BUILDING_STATUS = 46;
public static readonly int CHANGE_BUILDING_CONSTRUCTION_PRIORITY = 47;
public static readonly int CHANGE_WORK_CENTER = 48;
public static readonly int RESET_WORK_RADIUS = 49;
public static readonly int CONVERT_SETTLERS = 50;
public static readonly int UPDATE_STORAGE_SETTING = 51;
public static readonly int UPDATE_GOOD_DISTRIBUTION_SETTING = 52;
public static readonly int CHANGE_TRADE_TARGET = 53;
public static readonly int CHANGE_TRADE_STATUS = 54;
public static readonly int CHANGE_TRADE_SOURCE = 55;
public static readonly int CHANGE_ITEM_TRADE_COUNT = 56;
public static readonly int MAKE_SOLDIER_UPGRADE = 57;
public static readonly int UPDATE_AUTOMATIC_RECRUITING = 58;
public static readonly int UPDATE_FIXED_RECRUITING = 59;
public static readonly int CAST_SPELL = 60;
public static readonly int SET_MAX_CONCURRENT_CONSTRUCTIONS = 61;
public static readonly int ADD_BUILDING_TO_QUEUE_BY_POINT = 62;
public static readonly int ADD_BUILDING_TO_QUEUE_BY_PREFERENCE = 63;
public static readonly int ADD_BUILDING_TO_QUEUE_BY_OTHER_BUILDING = 64;
public static readonly int ADD_BUILDING_TO_QUEUE_BY_EXPANSION_RESOURCE = 65;
public static readonly int WAIT_FOR_BUILDING_QUEUE_TO_FINISH = 66;
public static readonly int CRUSH_TOWERS_NOT_NEEDED = 67;
public static readonly int CRUSH_HOUSES_NOT_NEEDED = 68;
public static readonly int MAYBE_REPLACE_WOODCUTTER = 69;
public static readonly int MAYBE_REPLACE_STONE_CUTTER = 70;
public static readonly int CAPTURE_AREA_WITH_PIOS = 71;
public static readonly int SET_RANDOM_NUMBER = 72;
public static readonly int MOVE_UNITS_TO_POINT = 73;
public static readonly int MOVE_UNITS_IN_AREA_TO_POINT = 74;
public static readonly int CHANGE_BUILDING_STATUS_IN_AREA = 75;
public static readonly int CHANGE_BUILDING_CONSTRUCTION_PRIORITY_IN_AREA = 76;
public static readonly int CHANGE_WORKCENTER_IN_AREA = 77;
public static readonly int RESET_WORK_RADIUS_IN_AREA = 78;
public static readonly int CHANGE_TRADE_TARGET_IN_AREA_TO_BUILDING = 79;
public static readonly int CHANGETRADESTATUSINAREA = 80;
public static readonly int CHANGE_TRADE_SOURCE_IN_AREA = 81;
public static readonly int CHANGE_ITEM_TRADE_COUNT_IN_AREA = 82;
public static readonly int CHANGE_TRADE_TARGET_IN_AREA_TO_PREFERENCE = 83;
public static readonly int SET_VARIABLE_MATH = 84;
public static readonly int CHANGE_TEAM = 85;
public static readonly int SPAWN_UNIT_NEAR_BUILDING_IN_AREA = 86;
public static readonly int CREATE_POINT_FROM_BUILDING_IN_AREA = 87;
public static readonly int CREATE_POINT_FROM_UNIT_IN_AREA = 88;
public static readonly int DEFEND_GROUP_RESET = 89;
public static readonly int CHANGE_UNIT_OWNER = 90;
public static readonly int CHANGE_UNIT_TYPE = 91;
public static readonly int CHANGE_BUILDING = 92;
public static readonly int SET_ANTI_STUCK_SERVICE = 93;
public static readonly int WRITE_TEXT_IN_AREA_WITH_OBJECTS = 94;
public static readonly int CREATE_AREA_AROUND_POINT = 95;
public static readonly int CHANGE_TERRAIN_IN_AREA = 96;
public static readonly int CHANGE_TERRAIN_AT_POINT = 97;
public static readonly int TELEPORT_UNITS_IN_AREA_TO_POINT = 98;
public static readonly int ENABLE_AI_MILITARY_MANAGER = 99;
public static readonly int DISABLE_AI_MILITARY_MANAGER = 100;
public static readonly int ENABLE_AI_TOWER_CRUSHING = 101;
public static readonly int DISABLE_AI_TOWER_CRUSHING = 102;
public static readonly int PLACE_PLANKS = 103;
public static readonly int TELEPORT_GOODS = 104;
public static readonly int ADD_UNITS_TO_SHIP_FROM_AREA = 105;
public static readonly int ATTACK_BY_THREAT = 106;

        /// <summary>
        /// Prototype instances whose isAction() names are matched by createAction; each call
        /// returns a fresh object of the matching type, so state set by parse or execute is never
        /// shared through these prototypes. When two entries report the same name, the one earlier
        /// in this array wins.
        /// </summary>
        private static readonly ScriptActionBase[] registeredClasses = new ScriptActionBase[]{  
new AttackByDistanceAction(),
new AttackByThreatAction(),
new AddBuildingToQueueByExpansionResourceAction(),new AddBuildingToQueueByOtherBuildingAction(),new AddBuildingToQueueByPointAction(),
new AddBuildingToQueueByPreferenceAction(),new CaptureAreaWithPiosAction(),new ChangeBuildingAction(),
new ChangeBuildingConstructionPriorityAction(),new ChangeBuildingConstructionPriorityInAreaAction(),new ChangeBuildingStatusAction(),
new ChangeBuildingStatusInAreaAction(),new ChangeItemProductionCountAction(),new ChangeItemProductionPercentageAction(),new ChangeItemTradeCountAction(),
new ChangeItemTradeCountInAreaAction(),new ChangeTeamAction(),new ChangeTerrainInArea(),new ChangeTerrainAtPoint()
,new ChangeTradeSourceAction(),new ChangeTradeSourceInAreaAction(),new ChangeTradeTargetAction(),new ChangeTradeTargetInAreaToBuildingAction(),
new ChangeTradeTargetInAreaToPreferenceAction(),new ChangeUnitOwnerAction(),new ChangeUnitTypeAction(),
new ChangeWorkCenterAction(),new ChangeWorkcenterInAreaAction(),new ChatTextAction(),new ConvertSettlersAction(),
new CreateAreaAroundPointAction(),new CrushHousesNotNeededAction(),new CrushTowersNotNeededAction(),new CreatePointFromBuildingInAreaAction(),new CreatePointFromUnitInAreaAction(),
new DefendAction(),new DefendGroupResetAction(),new DefinePlayerOnSpotAsPlayerAction(),new DisableAiAction(),new DisableAiMilitaryManagerAction(),new DisableAiTowerCrushingAction(),
new DisableBuildingForPlayerAction(),new DisbaleBuildingForTeamAction(),new DisbaleGoodForPlayerAction(),new DisbaleGoodForTeamAction(),new EnableAiAction(),
new EnableAiMilitaryManagerAction(),new EnableAiTowerCrushingAction(),new EnableBuildingForPlayerAction(),new EnableBuildingForTeamAction(),new EnableGoodForPlayerAction(),
new EnableGoodForTeamAction(),new GameLooseForPlayerAction(),new GameLooseForTeamAction(),new GameWinForPlayerAction(),new GameWinForTeamAction(),
new GoToAction(),new MakeSoldierUpgradeAction(),new MaybeReplaceStoneCutterAction(),new MaybeReplaceWoodCutterAction(),new MoveUnitsAction(),
new MoveUnitsInAreaAction(),new MoveUnitsInAreaToPointAction(),new MoveUnitsToPointAction(),new PlaceBuildingAction(),new PlayAudioAction(),
new RemoveBuildingAction(),new RemoveConditionAction(),new RemoveUnitsAction(),new RemoveGoodAction(),
new ResetWorkRadiusAction(), new ResetWorkRadiusInAreaAction(),new SetMaxConcurrentConstructionsAction(),new SetTowerStaffingAction(),new SetRandomNumberAction(),new SetVariableAction(),
new SetVariableMathAction(),new SetHealthAction(),new SleepAction(),new SpawnGoodAction(),new SpawnUnitAction(),
new SpawnUnitNearBuildingInAreaAction(),new SpawnUnitMoveOnPathAction(),new StopAudioAction(),new TalkTextAction(),new TeleportUnitsInAreaToPointAction(),
new UpdateAutomaticRecruitingAction(),new UpdateFixedRecruitingAction(),new UpdateGoodDistributionAction(),new UpdateStorageSettingActionAction(),
new WaitForBuildingInQueueToFinsihAction(),new WriteTextInAreaWithObjectsAction(),new PlacePlanksAction(),new AddUnitsToShipFromAreaAction(),
new TeleportGoodsInAreaToPointAction(),new CastSpellAction(),new SetAntiStuckServiceAction()
    };

        /// <summary>
        /// Linear search over registeredClasses. The name comparison uses the current culture and
        /// ignores case, so "SLEEP" and "sleep" both match the same prototype.
        /// </summary>
        public static ScriptActionBase createAction(String actionName)
        {
            foreach (var clazz in registeredClasses)
            {
                if (String.Equals(clazz.isAction(), actionName, StringComparison.CurrentCultureIgnoreCase))
                {
                    GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " create Action of type "+clazz.GetType());
                    // Activator.CreateInstance builds a new object of the prototype's runtime type
                    // with its parameterless constructor, which each entry already has because the
                    // array creates it with one. The result has not been parsed yet, so the caller
                    // must run parse on it before execute.
                    return (ScriptActionBase)Activator.CreateInstance(clazz.GetType());
                }
            }
            // Returns null when no prototype reports the name. NewRunActions skips null entries,
            // so an unknown name is dropped from the run without an error.
            return null;
        }

        /// <summary>
        /// Runs actions[0], actions[1], … in order on the caller's thread. The loop index is
        /// changed inside the body by goTo, and the method returns early on sleep. callingCondition
        /// is used in the log messages and is passed to three kinds of action before they execute.
        /// </summary>
        public static void NewRunActions(ScriptActionBase[] actions, String callingCondition)
        {
            for (int i = 0; i < actions.Length; i++)
            {
                // Null entries, such as names that createAction did not recognise, are skipped.
                // The loop then moves on to the next index.
                if (actions[i] != null)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " execute Action: " + i + " " + actions[i].isAction() + " from condition:" + callingCondition);
                    // Unlike createAction, these checks use ==, which is an exact, case-sensitive
                    // string comparison. The special handling therefore applies only when
                    // isAction() returns exactly the spelling in listOfActions. The casts below
                    // assume that any action reporting that name is of the matching class;
                    // otherwise the cast throws InvalidCastException.
                    if (actions[i].isAction() == listOfActions[REMOVE_CONDITION])
                    {
                        ((RemoveConditionAction)actions[i]).callingCondition = callingCondition;
                    }
                    else if (actions[i].isAction() == listOfActions[SLEEP])
                    {
                        ((SleepAction)actions[i]).i = i;
                        ((SleepAction)actions[i]).conditionName = callingCondition;
                    }else if(actions[i].isAction() == listOfActions[SPAWN_UNIT_MOVE_ON_PATH])
                    {
                        ((SpawnUnitMoveOnPathAction)actions[i]).currentAction = callingCondition;
                    }
                    // The return value controls what happens next. With false, a goTo does not
                    // jump and a sleep does not stop the run, so the loop simply goes on to i + 1.
                    bool ans = actions[i].execute();
                    GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " action result:" + ans+" from: "+ actions[i].isAction()+" " +
                        (actions[i].isAction() == listOfActions[SLEEP]) +" "+listOfActions[SLEEP]);
                    // Jumps only when execute returned true and actionNumber is below
                    // actions.Length. A target equal to or past the end is ignored, and the loop
                    // goes on to the next action.
                    if (ans && actions[i].isAction() == listOfActions[GO_TO] && ((GoToAction)actions[i]).actionNumber<actions.Length)
                    {
                        GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " goTo " + ((GoToAction)actions[i]).actionNumber + " From:" + i);
                        // The loop's i++ runs after this assignment, so the next action executed
                        // is actionNumber + 1 and not actionNumber. Example: a goTo at index 4
                        // with actionNumber 1 makes index 2 run next.
                        i = ((GoToAction)actions[i]).actionNumber;
                    }
                    else if (ans && actions[i].isAction() == listOfActions[SLEEP])
                    {
                        GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " hibernate execution of condition due to sleep: " + callingCondition);
                        // Returns without running the remaining actions, and the caller gets no
                        // result value.
                        return;
                    }
                }
            }
        }
    }
}
