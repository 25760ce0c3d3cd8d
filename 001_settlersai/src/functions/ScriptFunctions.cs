using settlers_ai.common;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.aiBehavior.s3.military;

namespace settlers_ai.functions
{
    public class ScriptFunctions
    {
        public static readonly String className = ScriptService.className;

        public static readonly Dictionary<String, List<SettlerIdentification>> defendingGroups = new Dictionary<string, List<SettlerIdentification>>();
        private static readonly SettlerType[] swordsOrSpears = new[] { SettlerType.Sword, SettlerType.SwordLevel2, SettlerType.SwordLevel3, SettlerType.Spear, SettlerType.SpearLevel2, SettlerType.SpearLevel3};
        private static readonly List<int> towerStatesSwordOrSpear = new List<int>{(int)SettlerState.SWORD_IN_TOWER_STATE, (int)SettlerState.SPEAR_IN_TOWER_STATE };

        public static Point spawnUnits(Point intendedSpawnPoint, SettlerType? settlerType, PlayerNumber player, int count)
        {
            Point actualSpawnPoint = intendedSpawnPoint;
            if (player.anyPlayer)
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, " spawn for any player on point..." + (ushort)intendedSpawnPoint.x + "/" + (ushort)intendedSpawnPoint.y);
                player.playerIndex = GameData.Instance.playerFunctions.getPlayerIndexOnPoint((ushort)intendedSpawnPoint.x, (ushort)intendedSpawnPoint.y);
                GameData.Instance.logger.Log(LogLevel.Info, className, " detected Player: " + player.playerIndex);
            }
            if (player.playerIndex < 0) {
                GameData.Instance.logger.Log(LogLevel.Info, className, "Warning do not spawn Units. No Player available to spawn for: " + player.playerIndex);
                return null;
            }

            GameData.Instance.logger.Log(LogLevel.Info, className, " settlerType is: " + settlerType);
            GameData.Instance.logger.Log(LogLevel.Info, className, " amount parse: " + count);
            GameData.Instance.logger.Log(LogLevel.Info, className, " amount is: " + count);
            GameData.Instance.logger.Log(LogLevel.Info, className, " spawnPoint is: " + intendedSpawnPoint.x + "/" + intendedSpawnPoint.y);

            if (!isSpotSpawnable((ushort)intendedSpawnPoint.x, (ushort)intendedSpawnPoint.y, player.playerIndex))
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, " spot is not spawnable. calculate alternative...");
                actualSpawnPoint = getSpawnablePointNearby(player.playerIndex); 
                if(actualSpawnPoint != null && settlerType != null)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, className, " alternative Spot:" + actualSpawnPoint.x + "/" + actualSpawnPoint.y);
                    ScriptService.addTeleportJob(actualSpawnPoint, intendedSpawnPoint, (SettlerType)settlerType, player, count);
                } else {
                    GameData.Instance.logger.Log(LogLevel.Info, className, " cant spawn, player has no completed buildings");
                }
            }
            if (actualSpawnPoint == null)
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, " cant find spawnable Point. Abort Action.");
            }
            else if (settlerType != null)
            {
                ushort spawnX = (ushort) actualSpawnPoint.x;
                ushort spawnY = (ushort) actualSpawnPoint.y;
                if (ScriptService.settlerListBefore == null || ScriptService.settlerListBefore.Any()){
                    ScriptService.settlerListBefore = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp((sbyte)player.playerIndex, SettlerType.Any);
                } else {
                    ScriptService.settlerListBefore = ScriptService.settlerListBefore.Concat(GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTyp((sbyte)player.playerIndex, SettlerType.Any));
                }
                GameData.Instance.logger.Log(LogLevel.Info, className, " now spawn at:" + spawnX +"/"+spawnY);
                GameData.Instance.gameApi.AddSettlers((sbyte)player.playerIndex, (SettlerType)settlerType, count, spawnX, spawnY);
                GameData.Instance.logger.Log(LogLevel.Info, className, " spawned " + count + " units as " + settlerType);
            }

            return actualSpawnPoint;
        }

        public static unsafe String getPeaceTimeSetting()
        {
            int peaceTimeSetting = (ScriptService.gameDataApi)->peaceTimeSetting;
            switch (peaceTimeSetting)
            {
                case 0:
                    return "NONE";
                case 1:
                    return "LEVEL2";
                case 2:
                    return "MIN35";
                case 3:
                    return "MIN60";
                case 4:
                    return "MIN90";
                case 5:
                    return "MIN100";
                case 6:
                    return "MIN30";
                case 7:
                    return "MIN80";
            }
            return null;
        }


        public static Point getSpawnablePointNearby(int playerIndex)
        {
            var buildings = GameData.Instance.buildingFunctions.GetBuildingsForPlayerBy((sbyte)playerIndex, ConstructionState.Completed).ToList();
            if (buildings.Any()){
                return new Point() { x = buildings.First().door.x, y = buildings.First().door.y };
            }
            return null;
        }

        public static bool isSpotSpawnable(ushort x, ushort y, int playerIndex)
        {
            return GameData.Instance.mapView.GetTile(x, y).owningPlayerIndex == playerIndex;
        }

        public static void disableGoodForPlayer(PlayerNumber player, string[] parameters)
        {

            Condition newCondition = new Condition();
            newCondition.id = int.MaxValue;
            newCondition.conditionString = "True";
            newCondition.name = "_ACTION_DISABLEGOOD_FROM_ACTION" + player.playerIndex + "-" + string.Join(";", parameters);

            ScriptAction addedAction = new ScriptAction();
            addedAction.actionName = ScriptAction.listOfActions[ScriptAction.REMOVE_GOOD];
            addedAction.parameters = player.playerNumber + ";" + parameters[1] + "999;_null_Area";
            addedAction.id = int.MaxValue;
            newCondition.actions = new ScriptAction[] { addedAction };

            ScriptService.mapExt.conditions = ScriptService.mapExt.conditions.Concat(new Condition[] { newCondition }).ToArray();

            GameData.Instance.logger.Log(LogLevel.Info, className, " Disabled building for Player :" + parameters);
        }

        public static void disableBuildingForPlayer(PlayerNumber player, string[] parameters)
        {

            Condition newCondition = new Condition();
            newCondition.id = int.MaxValue;
            newCondition.conditionString = "True";
            newCondition.name = "_ACTION_DISABLEBUILDING_FROM_ACTION" + player.playerIndex + "-" + string.Join(";", parameters);

            ScriptAction addedAction = new ScriptAction();
            addedAction.actionName = ScriptAction.listOfActions[ScriptAction.REMOVE_BUILDING];
            addedAction.parameters = string.Join(";", parameters) + ";_nullArea;NotStarted";
            addedAction.id = int.MaxValue;
            newCondition.actions = new ScriptAction[] { addedAction };

            ScriptService.mapExt.conditions = ScriptService.mapExt.conditions.Concat(new Condition[] { newCondition }).ToArray();

            GameData.Instance.logger.Log(LogLevel.Info, className, " Disabled building for Player :" + parameters);
        }

        public static void removeCondition(string conditionNameFromParameter, string callingCondition)
        {
            if(conditionNameFromParameter == null || conditionNameFromParameter.Equals(""))
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, " add Condition to be removed from evaluationList by Parameter:" + callingCondition);
                ScriptService.ConditionsToRemove = new string[] { callingCondition }.Concat(ScriptService.ConditionsToRemove).ToArray();
            } else
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, " add Condition to be removed from evaluationList by Calling Condition:" + conditionNameFromParameter);
                ScriptService.ConditionsToRemove = new string[] { conditionNameFromParameter }.Concat(ScriptService.ConditionsToRemove).ToArray();
            }
        }

        public static Coord getCoordForPoint(Point point)
        {
            return new Coord() { x = (ushort)point.x, y = (ushort)point.y };
        }

        /**
         *  Creates a new Action and the Condition How to act. 
         *  the task of moving Units around is fired as a new Condition, to only trigger one time and not every second.
         * */
        public static void createMoveActionFromCurrentAction(string actionName, string parameters, string newAction)
        {
            if (!ScriptService.variableMap.ContainsKey("_True"))
            {
                Trigger newTrigger = new Trigger();
                newTrigger.name = "_True";
                newTrigger.conditionVariable = Trigger.listOfTriggers[Trigger.GAMETIMEINSECONDS];
                newTrigger.operatorSign = ">=";
                newTrigger.parameters = "";
                newTrigger.comparingValue = 0 + "";

                ScriptService.variableMap[newTrigger.name] = newTrigger;
            }

            Condition addedCondition = new Condition();
            addedCondition.conditionString = "_True";
            addedCondition.id = int.MaxValue;
            addedCondition.name = "Generated From Action:" + actionName + " at " + GameData.Instance.playerFunctions.GetGameTime();
            ScriptAction addedAction = new ScriptAction();
            addedAction.id = 0;
            addedAction.actionName = newAction;
            addedAction.parameters = parameters;
            ScriptAction removeAction = new ScriptAction();
            removeAction.id = 1;
            removeAction.actionName = ScriptAction.listOfActions[ScriptAction.REMOVE_CONDITION];
            addedCondition.actions = new ScriptAction[] { addedAction, removeAction };

            addedCondition.populatedActions = new s3.mapScriptModel.Actions.ScriptActionBase[addedCondition.actions.Length];

            for (int j = 0; j < addedCondition.actions.Length; j++)
            {
                addedCondition.populatedActions[j] = ScriptAction.createAction(addedCondition.actions[j].actionName);
                bool ok = addedCondition.populatedActions[j].parse(addedCondition.actions[j].parameters);
                GameData.Instance.logger.Log(LogLevel.Info, className, " populated action parsing is ok? " + ok);
            }

            ScriptService.conditionsToAdd.Add(addedCondition);
        }

        public static unsafe void removeUnits(List<int> settlerIndexes)
        {
            GameData.Instance.logger.Log(LogLevel.Info, className, " UNSAFE FUNCTION");
            foreach (var settlerIndex in settlerIndexes)
            {
                Settler actuallySettler = (ScriptService.gameDataApi)->settlers[settlerIndex];

                (ScriptService.gameDataApi)->settlers[settlerIndex].owningPlayerIndex = -1;
                (ScriptService.gameDataApi)->settlers[settlerIndex].healthPoints = 0;
                MapTile* map = GameData.Instance.mapView.GetTilePointer(actuallySettler.currentCoord.x, actuallySettler.currentCoord.y);
                map->settlerIndex = 0;
            }
        }   

        public static unsafe void moveUnitsInPath(Polygon pathToMoveOn, MoveMode selecteMoveMode, PlayerNumber player, Point selectUnitsAroundPoint, SettlerType[] types, int amount, SettlerState[] settlerStates, string hpoperator, int hp)
        {
            LinkedList<int> listOfRequiredSettlerStates = new LinkedList<int>();
            if (settlerStates.Contains(SettlerState.Any))
            {
                listOfRequiredSettlerStates = null;
            } else
            {
                var arrayOfSettlerStates = settlerStates;
                foreach (var s in arrayOfSettlerStates)
                {
                    listOfRequiredSettlerStates.AddFirst((int)s);
                }
            }

            var settlerIndexList = GameData.Instance.settlerFunctions.GetIndexListOfSettlersByTypeAndState((sbyte)player.playerIndex, types, listOfRequiredSettlerStates, hpoperator, hp );
            if (ScriptService.settlerListBefore == null)
            {
                ScriptService.settlerListBefore = new List<int>();
            }
            List<int> selectedUnits = settlerIndexList.Except(ScriptService.settlerListBefore).ToList();
            
            GameData.Instance.logger.Log(LogLevel.Info, className, " selected unit count:" + selectedUnits.Count);

            //not larger than given amount
            if (selectedUnits.Count > amount)
            {
                selectedUnits = selectedUnits.GetRange(0, amount);
            }

            if (selectedUnits.Count == 0) return;
            //to be more reproducable, maybe the systems get the settlerindex by order
            selectedUnits.Sort();

            //disturb position by equal random value for x and y
            int disturbValue = selectedUnits.Count;
            if (disturbValue > 20)
            {
                disturbValue = 20;
            }

            MovementJob mJob = new MovementJob(pathToMoveOn, selecteMoveMode);

            int counter = 0;
            foreach (var selectedUnitIndex in selectedUnits)
            {
                int randomMoveOffsetX = GameData.Instance.gameApi.NextRandomInt(disturbValue) - (disturbValue / 2);
                int randomMoveOffsetY = GameData.Instance.gameApi.NextRandomInt(disturbValue) - (disturbValue / 2);

                GameData.Instance.logger.Log(LogLevel.Info, className, " moveTo(" + counter + "):" + (pathToMoveOn.points[counter].x + randomMoveOffsetX) + " / " + (pathToMoveOn.points[counter].y + randomMoveOffsetY));
                //Move Unit, beginning at offset of starting point
                GameData.Instance.gameApi.MoveSettler(selectedUnitIndex, (ushort)(pathToMoveOn.points[counter].x + randomMoveOffsetX), (ushort)(pathToMoveOn.points[counter].y + randomMoveOffsetY), selecteMoveMode, false);
                GameData.Instance.logger.Log(LogLevel.Info, className, " about to add or update:" + selectedUnitIndex);
                //If it is not a Path chosen (just one Point) there is no more movement update needed.
                if (pathToMoveOn.points.Length > 1 && !ScriptService.InMovementJob(selectedUnitIndex))
                {
                    mJob.addOrUpdateSettler(selectedUnitIndex, (ScriptService.gameDataApi)->settlers[selectedUnitIndex].type, (ScriptService.gameDataApi)->settlers[selectedUnitIndex].owningPlayerIndex, counter, pathToMoveOn.points[counter].x + randomMoveOffsetX, pathToMoveOn.points[counter].y + randomMoveOffsetY, (ScriptService.gameDataApi)->settlers[selectedUnitIndex].race);
                }
                //At this point no update of the movement toward target is known, since it makes the decision making more complicated.
            }

            if (pathToMoveOn.points.Length > 1 && mJob.jobList.Any())
            {
                ScriptService.addMovementJob(mJob);
            }
        }

        /** 
         * ultimate hack to teleport unit by two pointer manipulation
         * */
        public static unsafe void teleportUnits(List<int> settlerIndexes, Point targetPoint)
        {
            Coord coordOfTargetPoint;
            coordOfTargetPoint.x = (ushort)targetPoint.x;
            coordOfTargetPoint.y = (ushort)targetPoint.y;

            var continentAtTarget = GameData.Instance.mapView.GetTile((ushort)targetPoint.x, (ushort)targetPoint.y).continentIndex;

            List<Coord> validCoordsForTeleportation = CoordinatesAtTargetWithoutSettlers(settlerIndexes.Count, coordOfTargetPoint, continentAtTarget);

            int counter = 0;
            foreach (var settlerIndex in settlerIndexes)
            {
                if(counter >= validCoordsForTeleportation.Count)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, className, "ERROR cant teleport all units as there is not enough space at the target! " + coordOfTargetPoint);
                    return;
                }

                GameData.Instance.logger.Log(LogLevel.Info, className, "settler " + settlerIndex + " teleport Old:" + (ScriptService.gameDataApi)->settlers[settlerIndex].currentCoord + " new:" + validCoordsForTeleportation[counter]);
                MapTile* map = GameData.Instance.mapView.GetTilePointer((ScriptService.gameDataApi)->settlers[settlerIndex].currentCoord.x, (ScriptService.gameDataApi)->settlers[settlerIndex].currentCoord.y);
                MapTile* otherMap = GameData.Instance.mapView.GetTilePointer(validCoordsForTeleportation[counter].x, validCoordsForTeleportation[counter].y);
                (ScriptService.gameDataApi)->settlers[settlerIndex].currentCoord.x = validCoordsForTeleportation[counter].x;
                (ScriptService.gameDataApi)->settlers[settlerIndex].currentCoord.y = validCoordsForTeleportation[counter].y;
                (ScriptService.gameDataApi)->settlers[settlerIndex].targetCoord.x = validCoordsForTeleportation[counter].x;
                (ScriptService.gameDataApi)->settlers[settlerIndex].targetCoord.y = validCoordsForTeleportation[counter].y;
                map->settlerIndex = 0;
                otherMap->settlerIndex = (ushort)settlerIndex;
                counter++;
            }
            
        }

        /** 
         * ultimate hack to teleport goods by two pointer manipulation
         * */
        public static unsafe void teleportGoods(List<int> itemIndexes, Point targetPoint)
        {
            GameData.Instance.logger.Log(LogLevel.Info, className, "TeleportGoods unsafe Function");
            Coord coordOfTargetPoint;
            coordOfTargetPoint.x = (ushort)targetPoint.x;
            coordOfTargetPoint.y = (ushort)targetPoint.y;

            var continentAtTarget = GameData.Instance.mapView.GetTile((ushort)targetPoint.x, (ushort)targetPoint.y).continentIndex;

            List<Coord> validCoordsForTeleportation = CoordinatesAtTargetWithoutGoods(itemIndexes.Count, coordOfTargetPoint, continentAtTarget);

            int counter = 0;
            foreach (var itemIndex in itemIndexes)
            {
                if (counter >= validCoordsForTeleportation.Count)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, className, "ERROR cant teleport all goods as there is not enough space at the target! " + coordOfTargetPoint);
                    return;
                }
                //if it is reserved for pick up or as delivery no teleport is possible
                if(GameData.Instance.pileFunctions.GetPile(itemIndex).itemCountReservedForDelivery == 0 && GameData.Instance.pileFunctions.GetPile(itemIndex).itemCountReservedForPickup == 0)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, className, "pile " + itemIndex + " teleport Old:" + GameData.Instance.pileFunctions.GetPile(itemIndex).coord + " new:" + validCoordsForTeleportation[counter]);
                    MapTile* map = GameData.Instance.mapView.GetTilePointer(GameData.Instance.pileFunctions.GetPile(itemIndex).coord.x, GameData.Instance.pileFunctions.GetPile(itemIndex).coord.y);
                    MapTile* otherMap = GameData.Instance.mapView.GetTilePointer(validCoordsForTeleportation[counter].x, validCoordsForTeleportation[counter].y);
                    (ScriptService.gameDataApi)->piles[itemIndex].coord.x = validCoordsForTeleportation[counter].x;
                    (ScriptService.gameDataApi)->piles[itemIndex].coord.y = validCoordsForTeleportation[counter].y;
                    (ScriptService.gameDataApi)->piles[itemIndex].coord.x = validCoordsForTeleportation[counter].x;
                    (ScriptService.gameDataApi)->piles[itemIndex].coord.y = validCoordsForTeleportation[counter].y;
                    map->otherEntityIndex = 0;
                    otherMap->otherEntityIndex = (ushort)itemIndex;
                    counter++;
                } else
                {
                    GameData.Instance.logger.Log(LogLevel.Info, className, "ERROR cant teleport good since something is going to be picked up or down there! " + coordOfTargetPoint);
                }
                
            }

        }

        public static unsafe List<Coord> CoordinatesAtTargetWithoutSettlers(int wantedAmount, Coord c, int targetContinent)
        {
            List<Coord> freeCoordsAroundGivenCoord = new List<Coord>();
            int i = 0;
            for (int radius = ((int)Math.Sqrt(wantedAmount)) + 1; freeCoordsAroundGivenCoord.Count < wantedAmount && radius < (ScriptService.gameDataApi)->mapSize; radius++) {
                var list = Utilities.GetCoordinatesAround(c, radius).ToList();
                for (; i < list.Count(); i++)
                {
                    Coord intermediateCoord = list[i];
                    MapTile intermediateTile = GameData.Instance.mapView.GetTile(intermediateCoord.x, intermediateCoord.y);
                    if (!freeCoordsAroundGivenCoord.Contains(intermediateCoord) && intermediateTile.settlerIndex == 0 && intermediateTile.continentIndex == targetContinent)
                    {
                        freeCoordsAroundGivenCoord.Add(intermediateCoord);
                    }
                }
            }
            return freeCoordsAroundGivenCoord;
        }

        public static unsafe List<Coord> CoordinatesAtTargetWithoutGoods(int wantedAmount, Coord c, int targetContinent)
        {
            List<Coord> freeCoordsAroundGivenCoord = new List<Coord>();
            int i = 0;
            for (int radius = ((int)Math.Sqrt(wantedAmount)) + 1; freeCoordsAroundGivenCoord.Count < wantedAmount && radius < (ScriptService.gameDataApi)->mapSize; radius++)
            {
                var list = Utilities.GetCoordinatesAround(c, radius).ToList();
                for (; i < list.Count(); i++)
                {
                    Coord intermediateCoord = list[i];
                    MapTile intermediateTile = GameData.Instance.mapView.GetTile(intermediateCoord.x, intermediateCoord.y);
                    if (!freeCoordsAroundGivenCoord.Contains(intermediateCoord) && intermediateTile.getPileIndex() == 0 && intermediateTile.continentIndex == targetContinent)
                    {
                        freeCoordsAroundGivenCoord.Add(intermediateCoord);
                    }
                }
            }
            return freeCoordsAroundGivenCoord;
        }

        public static unsafe Coord? ClosestCoordAtWater(Coord c)
        {
            int i = 0;
            for (int radius = ((int)Math.Sqrt(1)) + 1; radius < (ScriptService.gameDataApi)->mapSize; radius++)
            {
                var list = Utilities.GetCoordinatesAround(c, radius).ToList();
                for (; i < list.Count; i++)
                {
                    Coord intermediateCoord = list[i];
                    if(GameData.Instance.mapView.GetTile(intermediateCoord.x, intermediateCoord.y).terrain <= 7)
                    {
                        return intermediateCoord;
                    }
                }
            }
            return null;
        }

        public static Coord CoordinateInLineOnSameContinentAsSourceWithoutObjectAndWalkable(byte continent, Coord currentSettlerCoord, Coord targetSettlerCoord)
        {
            
            var distance = currentSettlerCoord.DistanceTo(targetSettlerCoord);

            Coord leftCoord = targetSettlerCoord;
            Coord rightCoord = currentSettlerCoord;
            
            while(distance > 1)
            {
                int middleX = (leftCoord.x + rightCoord.x) / 2;
                int middleY = (leftCoord.y + rightCoord.y) / 2;
                leftCoord = rightCoord;
                rightCoord = new Coord((ushort)middleX, (ushort)middleY);
                MapTile middleTile  = GameData.Instance.mapView.GetTile((ushort)middleX, (ushort)middleY);
                distance = rightCoord.DistanceTo(leftCoord);
                if (middleTile.continentIndex == continent && distance == 1)
                {
                    return rightCoord;
                }
                else if(GameData.Instance.mapView.GetTile(leftCoord.x, leftCoord.y).continentIndex == continent && distance <= 1)
                {
                    return leftCoord;
                } else if (middleTile.continentIndex != continent)
                {
                    leftCoord = currentSettlerCoord;
                }
            }
            return currentSettlerCoord;
        }

        public static unsafe Coord CoordinatesAtTargetWithoutObjectAndWalkable(Coord c, int targetContinent, SettlerType type)
        {
            int i = 0;
            for (int radius = 1; radius < (ScriptService.gameDataApi)->mapSize; radius++)
            {
                var list = Utilities.GetCoordinatesAround(c, radius).ToList();
                for (; i < list.Count(); i++)
                {
                    Coord intermediateCoord = list[i];
                    MapTile intermediateTile = GameData.Instance.mapView.GetTile(intermediateCoord.x, intermediateCoord.y);
                    if (intermediateTile.objectId == 0 && intermediateTile.continentIndex == targetContinent && Utilities.settlerCanWalkOnTerrain(type, intermediateTile.terrain))
                    {
                        return intermediateCoord;
                    }
                }
            }
            return new Coord(0,0);
        }

        public static unsafe void moveUnitsInAreaOnPath(Polygon pathToMoveOn, MoveMode selecteMoveMode, PlayerNumber player, SettlerType[] settlerTypes, Point selectUnitsAroundPoint, int amount, Polygon area, SettlerState[] settlerStates, bool areaNegated, string hpOperator, int hp)
        {
            List<int> listOfRequiredSettlerStates = new List<int>();
            if (settlerStates.Contains(SettlerState.Any))
            {
                listOfRequiredSettlerStates = null;
            }
            else
            {
                var arrayOfSettlerStates = settlerStates;
                foreach (var s in arrayOfSettlerStates)
                {
                    listOfRequiredSettlerStates.Add((int)s);
                }
            }

            List<int> selectedUnits = GameData.Instance.settlerFunctions.GetUnitsInArea(player, settlerTypes, area, amount, listOfRequiredSettlerStates, areaNegated, hpOperator, hp, null);
            GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " selected unit count from Area:" + selectedUnits.Count);

            if (selectedUnits.Count == 0) return;

            //disturb position by equal random value for x and y
            int disturbValue = selectedUnits.Count;
            if (disturbValue > 20)
            {
                disturbValue = 20;
            }

            MovementJob mJob = new MovementJob(pathToMoveOn, selecteMoveMode);

            int counter = 0;
            foreach (var selectedUnitIndex in selectedUnits)
            {
                int randomMoveOffsetX = GameData.Instance.gameApi.NextRandomInt(disturbValue) - (disturbValue / 2);
                int randomMoveOffsetY = GameData.Instance.gameApi.NextRandomInt(disturbValue) - (disturbValue / 2);

                //Move Unit, beginning at offset of starting point
                GameData.Instance.gameApi.MoveSettler(selectedUnitIndex, (ushort)(pathToMoveOn.points[counter].x + randomMoveOffsetX), (ushort)(pathToMoveOn.points[counter].y + randomMoveOffsetY), selecteMoveMode, false);

                //If it is not a Path chosen (just one Point) there is no more movement update needed.
                if (pathToMoveOn.points.Length > 1)
                {
                    mJob.addOrUpdateSettler(selectedUnitIndex, (ScriptService.gameDataApi)->settlers[selectedUnitIndex].type, (ScriptService.gameDataApi)->settlers[selectedUnitIndex].owningPlayerIndex, counter, pathToMoveOn.points[counter].x + randomMoveOffsetX, pathToMoveOn.points[counter].y + randomMoveOffsetY, (ScriptService.gameDataApi)->settlers[selectedUnitIndex].race);
                }
                //At this point no update of the movement toward target is known, since it makes the decision making more complicated.
            }

            if (pathToMoveOn.points.Length > 1 && mJob.jobList.Any())
            {
                ScriptService.addMovementJob(mJob);
            }
        }

        public static string[] getParameters(string stringArray)
        {
            if (stringArray == null) { return Array.Empty<string>(); }
            var split = stringArray.Split(';');
            for (int i = 0; i < split.Length; i++)
            {
                //contains a ref to potential value from other condition 
                if (split[i].EndsWith("()"))
                {
                    int? valueNumber = EvaluationFunctions.checkConditionNumber(split[i].Replace("()", ""), stringArray);
                    if (valueNumber == null)
                    {
                        split[i] = EvaluationFunctions.checkConditionString(split[i].Replace("()", ""), stringArray);
                    } else
                    {
                        split[i] = valueNumber + "";
                    }
                }
            }
            return split;
        }

        private static bool existsInDictionary(int settlerIndex)
        {
            foreach(var list in defendingGroups)
            {
                for (int i =0; i < list.Value.Count; i++)
                {
                    if(list.Value[i].settlerIndex == settlerIndex)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static void DefendTowers(PlayerNumber defender, PlayerNumber[] defendingPlayer, int soldierAmountPercent, SoldierType soldierType, int lowThreatDistance, int mediumThreatDistance, int highThreatDistance, string group, bool attack) {
            GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "defend towers with Units from:" + defender.playerIndex);

            List<Building> towersOnAllContinents = GameData.Instance.buildingFunctions.GetBuildingsInArea(null, defender, new BuildingType[] { BuildingType.SmallTower, BuildingType.BigTower, BuildingType.Fortress }, new ConstructionState[1], false, null);
            List<int> continentsOfTowers = new List<int>();
            foreach(Building b in towersOnAllContinents)
            {
                Building o = b;
                var continent = GameData.Instance.mapView.GetTile(o.door.x, o.door.y).continentIndex;
                if (!continentsOfTowers.Contains(continent))
                {
                    continentsOfTowers.Add(continent);
                }
            }
            foreach(int continent in continentsOfTowers)
            {
                DefendTowersOnContinent(defender, defendingPlayer, soldierAmountPercent, soldierType, lowThreatDistance, mediumThreatDistance, highThreatDistance, "_" + continent + "_" + group, continent, attack);
            }
        }

        private static unsafe void DefendTowersOnContinent(PlayerNumber defender, PlayerNumber[] defendingPlayer, int soldierAmountPercent, SoldierType soldierType, int lowThreatDistance, int mediumThreatDistance, int highThreatDistance, string group, int continent, bool attack) {
            GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, " defend: " + defender.playerIndex + " defendingPlayer count:" + defendingPlayer.Length + " first defending player index:" + defendingPlayer.First().playerIndex);
            List<Building> towers = new List<Building>();
            for (int i = 0; i < defendingPlayer.Length; i++)
            {
                List<Building> intermediateTowers = GameData.Instance.buildingFunctions.GetBuildingsInArea(null, defendingPlayer[i], new BuildingType[] { BuildingType.SmallTower, BuildingType.BigTower, BuildingType.Fortress }, new ConstructionState[1], false, continent);
                GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "get Towers from PlayerIndex:" + defendingPlayer[i].playerIndex);
                towers = towers.Concat(intermediateTowers).ToList();
            }
            if (towers.Any())
            {
                Dictionary<Building, int> orderedTowers = new Dictionary<Building, int>();

                List<Settler> settlersinTowers = GameData.Instance.settlerFunctions.GetSettlersInArea(new PlayerNumber("Any"), swordsOrSpears,null, -1, towerStatesSwordOrSpear, false, ">=", 0, null);
                GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "tower Units: " + settlersinTowers.Count);

                foreach (Building tower in towers)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "calculate threat for tower:" + tower.center + " door:" + tower.door + " type:" + tower.type);
                    int towerThreatLevel = 0;
                    if (attack)
                    {
                        towerThreatLevel = GetThreatLevelForTowerForAttackers(tower, (sbyte)defender.playerIndex, lowThreatDistance, mediumThreatDistance, highThreatDistance, settlersinTowers);
                    }
                    else
                    {
                        towerThreatLevel = GetThreatLevelForTower(tower, tower.owningPlayerIndex, lowThreatDistance, mediumThreatDistance, highThreatDistance, settlersinTowers);
                    }
                    
                    GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "Tower" + tower.center + " threatLevel: " + towerThreatLevel + " for player:" + tower.owningPlayerIndex);
                    orderedTowers[tower] = towerThreatLevel;
                }

                KeyValuePair<Building, int>[] sortedTowers;
                if (attack)
                {
                    sortedTowers = orderedTowers.OrderBy(t => t.Value).ToArray();
                }
                else
                {
                    sortedTowers = orderedTowers.OrderByDescending(t => t.Value).ToArray();
                }

                List<int> soldierIndexes = GameData.Instance.settlerFunctions.GetIndexListOfSoldiersNotMoveingWithType(defender.playerIndex, soldierType, continent).ToList();

                GameData.Instance.logger.Log(LogLevel.Info, className, "Got Soldiers to use on Continent: " + continent + " count:" + soldierIndexes.Count);
                int countOfSoldiersToBeUsed = (soldierIndexes.Count() * soldierAmountPercent);
                
                List<SettlerIdentification> groupIdentifications;
                
                if (defendingGroups.ContainsKey(defender.playerIndex +"/"+ continent+"/"+group))
                {
                    groupIdentifications = defendingGroups[defender.playerIndex + "/" + continent + "/" + group];
                } else
                {
                    groupIdentifications = null;
                }
                if (groupIdentifications == null)
                {
                    groupIdentifications = new List<SettlerIdentification>();
                }


                for (int i = groupIdentifications.Count -1; i >= 0; i--)
                {
                    SettlerIdentification oldSolider = groupIdentifications.ElementAt(i);
                    Settler oldSettler = (ScriptService.gameDataApi)->settlers[oldSolider.settlerIndex];
                    //check if the player behind still the same, since play can have some access to dead or no more attacking units...
                    if (oldSettler.owningPlayerIndex != oldSolider.playerIndex
                    || oldSettler.owningPlayerIndex == -1
                    || oldSettler.type != oldSolider.type
                    || oldSettler.race != oldSolider.race
                    || (oldSettler.currentState != (int)SettlerState.SWORD_IN_TOWER_STATE
                        && oldSettler.currentState != (int)SettlerState.SPEAR_IN_TOWER_STATE
                        && oldSettler.currentState != (int)SettlerState.SOLDIER_DEFAULT_MOVING_STATE
                        && oldSettler.currentState != (int)SettlerState.SOLDIER_IDLE_STATE))
                    {
                        groupIdentifications.RemoveAt(i);
                    }
                }

                if (groupIdentifications.Count < countOfSoldiersToBeUsed)
                {
                    foreach (int soldierIndex in soldierIndexes)
                    {
                        if (!existsInDictionary(soldierIndex))
                        {
                            Settler soldier = (ScriptService.gameDataApi)->settlers[soldierIndex];
                            SettlerIdentification newSettlerId = new SettlerIdentification(soldierIndex, soldier.type, soldier.owningPlayerIndex, soldier.currentCoord, soldier.race, soldier.healthPoints);
                            groupIdentifications.Add(newSettlerId);
                        }
                        if (groupIdentifications.Count > countOfSoldiersToBeUsed)
                        {
                            break;
                        }
                    }
                }

                GameData.Instance.logger.Log(LogLevel.Info, className, defender.playerIndex + "/" + group + ": total Amount in Group:" + groupIdentifications.Count);

                if(!defendingGroups.ContainsKey(defender.playerIndex + "/" + continent + "/" + group))
                {
                    defendingGroups.Add(defender.playerIndex + "/" + continent + "/" + group, groupIdentifications);
                } else
                {
                    defendingGroups[defender.playerIndex + "/" + continent + "/" + group] = groupIdentifications;
                }
                GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "access to group was stored");

               
                int percentOfFirstTower = (int)(groupIdentifications.Count * 0.6f);
                int percentOfSecondTower = (int)(groupIdentifications.Count * 0.30f);
                int percentOfThirdTower = (int)(groupIdentifications.Count * 0.10f);

                if (sortedTowers.Length < 3)
                {
                    percentOfFirstTower = (int)(groupIdentifications.Count * 0.7f);
                    percentOfSecondTower = (int)(groupIdentifications.Count * 0.30f);
                }
                if (sortedTowers.Length < 2)
                {
                    percentOfFirstTower = groupIdentifications.Count;
                }
                if (sortedTowers.Length > 0)
                {
                    GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "access sorted tower 0: send to:" + sortedTowers[0].Key + " with threat:" + sortedTowers[0].Value);

                    var received = sortedTowers[0];
                    for (int i = 0; i < percentOfFirstTower; i++)
                    {
                        MilitaryManager.MoveSoldier(groupIdentifications[i].settlerIndex, MilitaryManager.AddDoorOffset(received.Key.door), MoveMode.DEFAULT);
                    }

                    if (sortedTowers.Length > 1)
                    {
                        GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "access sorted tower 1: send to:" + sortedTowers[1].Key + " with threat:" + sortedTowers[1].Value);
                        received = sortedTowers[1];
                        for (int i = percentOfFirstTower; i < percentOfFirstTower + percentOfSecondTower; i++)
                        {
                            MilitaryManager.MoveSoldier(groupIdentifications[i].settlerIndex, MilitaryManager.AddDoorOffset(received.Key.door), MoveMode.DEFAULT);
                        }

                        if (sortedTowers.Length > 2)
                        {
                            GameData.Instance.logger.Log(LogLevel.Info, ScriptService.className, "access sorted tower 2: send to:" + sortedTowers[2].Key + " with threat:" + sortedTowers[2].Value);
                            received = sortedTowers[2];
                            for (int i = percentOfFirstTower + percentOfSecondTower; i < percentOfFirstTower + percentOfSecondTower + percentOfThirdTower; i++)
                            {
                                MilitaryManager.MoveSoldier(groupIdentifications[i].settlerIndex, MilitaryManager.AddDoorOffset(received.Key.door), MoveMode.DEFAULT);
                            }
                        }
                    }
                }
            }
            else
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, "cannot execute defendTowers. no towers available");
            }
        }

        private static Polygon createAreaFromCoord(Coord coord, int offset)
        {
            Point topLeft = new Point();
            topLeft.name = "topLeft";
            topLeft.x = coord.x - offset / 2 - 1;
            topLeft.y = coord.y - offset / 2 - 1;
            GameData.Instance.logger.Log(LogLevel.Info, className, "TopLeft point to create: " + topLeft.x + "/"+ topLeft.y);

            Point topRight = new Point();
            topRight.name = "topRight";
            topRight.x = coord.x + offset / 2 + 1;
            topRight.y = coord.y + offset / 2 + 1;
            GameData.Instance.logger.Log(LogLevel.Info, className, "topRight point to create: " + topRight.x + "/" + topRight.y);

            Point bottomLeft = new Point();
            bottomLeft.name = "bottomLeft";
            bottomLeft.x = coord.x - offset / 2 - 1;
            bottomLeft.y = coord.y + offset / 2 - 1;
            GameData.Instance.logger.Log(LogLevel.Info, className, "bottomLeft point to create: " + bottomLeft.x + "/" + bottomLeft.y);

            Point bottomRight = new Point();
            bottomRight.name = "bottomRight";
            bottomRight.x = coord.x + offset / 2 + 1;
            bottomRight.y = coord.y + offset / 2 + 1;
            GameData.Instance.logger.Log(LogLevel.Info, className, "bottomRight point to create: " + bottomRight.x + "/" + bottomRight.y);

            Polygon newPol = new Polygon();
            newPol.name = "_area_P" + coord;
            newPol.type = Polygon.TYPE_AREA;
            newPol.points = new Point[]{ topLeft, topRight, bottomRight, bottomLeft};

            return newPol;
        }

        private static int GetThreatLevelForTower(Building tower, int defenderIndex, int threatDistanceLow, int threatDistanceMedium, int threatDistanceHigh, List<Settler> settlersInTowers)
        {
            Coord doorPos = tower.door;
            int threatLevel = 0;


            if (BuildingFunctions.GetAmountOfUnitsInTower(tower, settlersInTowers) == 0)
            {
                GameData.Instance.logger.Log(LogLevel.Info, className, "Tower" + tower.center + " assume max threat since no units is in this building");
                threatLevel = int.MaxValue;
            }
            else
            {
                var attackers = GameData.Instance.settlerFunctions.GetListOfEnemySoldiers(defenderIndex);
                foreach (Settler attacker in attackers)
                {
                    int currentDistance = doorPos.DistanceTo(attacker.currentCoord);
                    if (currentDistance <= threatDistanceHigh)
                    {
                        threatLevel += 10 * MilitaryManager.GetThreadLevelBy(attacker);
                    }
                    else if (currentDistance <= threatDistanceMedium)
                    {
                        threatLevel += 5 * MilitaryManager.GetThreadLevelBy(attacker);
                    }
                    else if (currentDistance <= threatDistanceLow)
                    {
                        threatLevel += 1 * MilitaryManager.GetThreadLevelBy(attacker);
                    }
                }
            }
            return threatLevel;
        }

        private static int GetThreatLevelForTowerForAttackers(Building tower, int attackerIndex, int threatDistanceLow, int threatDistanceMedium, int threatDistanceHigh, List<Settler> settlersInTowers)
        {
            Coord doorPos = tower.door;
            int threatLevel = 0;


            if (BuildingFunctions.GetAmountOfUnitsInTower(tower, settlersInTowers) == 0)
            {
                threatLevel = 0;
            }
            else
            {
                var attackers = GameData.Instance.settlerFunctions.GetListOfEnemySoldiers(attackerIndex);
                foreach (Settler attacker in attackers)
                {
                    int currentDistance = doorPos.DistanceTo(attacker.currentCoord);
                    if (currentDistance <= threatDistanceHigh)
                    {
                        threatLevel += 10 * MilitaryManager.GetThreadLevelBy(attacker);
                    }
                    else if (currentDistance <= threatDistanceMedium)
                    {
                        threatLevel += 5 * MilitaryManager.GetThreadLevelBy(attacker);
                    }
                    else if (currentDistance <= threatDistanceLow)
                    {
                        threatLevel += 1 * MilitaryManager.GetThreadLevelBy(attacker);
                    }
                }
            }
            return threatLevel;
        }

        static readonly List<byte> water = new List<byte>{0, 1, 2, 3, 4, 5, 6, 7};

        static List<byte> waterFix7 = new List<byte>() { 16, 81, 21, 32, 17, 33, 48, 128, 35,129, 144, 23, 145, 96, 97, 98, 99, 64, 20, 65 };
        static List<byte> waterFix7Water = new List<byte>() { 0,1,2,3,4,5 };
        static List<byte> waterFix6Water = new List<byte>() { 0, 1, 2, 3, 4 };
        static List<byte> waterFix5Water = new List<byte>() { 0, 1, 2, 3 };
        static List<byte> waterFix4Water = new List<byte>() { 0, 1, 2 };
        static List<byte> waterFix3Water = new List<byte>() { 0, 1 };
        static List<byte> waterFix2Water = new List<byte>() { 0 };

        #region AttackPlayer
        public static unsafe void Attack(PlayerNumber attacker, PlayerNumber attacking, int amountPercent, SoldierType soldiertype)
        {
            List<SettlerType> offenseSoldierTypes = new List<SettlerType>() { SettlerType.Bow, SettlerType.Sword, SettlerType.SpearLevel3,
                SettlerType.BowLevel2, SettlerType.SwordLevel2, SettlerType.SpearLevel2, SettlerType.BowLevel3, SettlerType.SwordLevel3, SettlerType.Spear, SettlerType.Thief
            };
            List<int> offensiveSoldiers = GameData.Instance.settlerFunctions.GetUnitsInArea(attacker, offenseSoldierTypes.ToArray(),null, -1, null, false, ">=", 0, null);
            List<int> continentsOfSoldiers = new List<int>();
            foreach (int settlerIndex in offensiveSoldiers)
            {
                Settler settler = (ScriptService.gameDataApi)->settlers[settlerIndex];
                var continent = GameData.Instance.mapView.GetTile(settler.currentCoord.x, settler.currentCoord.y).continentIndex;
                if (!continentsOfSoldiers.Contains(continent))
                {
                    continentsOfSoldiers.Add(continent);
                }
            }
            foreach (int continent in continentsOfSoldiers)
            {
                AttackOnContinent(attacker, attacking, amountPercent, soldiertype, continent);
            }
        }

        private static void AttackOnContinent(PlayerNumber attacker, PlayerNumber attacking, int amountPercent, SoldierType soldiertype, int continent)
        {
            GameData.Instance.logger.Log(LogLevel.Info, className, "attack from: " + attacker.playerIndex + " to " + attacking.playerIndex + " on continent:" + continent);
            int[] usableSoldiers = GameData.Instance.settlerFunctions.GetIndexListOfSoldiersNotMoveingWithType(attacker.playerIndex, soldiertype, continent).ToArray();

            GameData.Instance.logger.Log(LogLevel.Info, className, "got soldiers amount: " + usableSoldiers.Length);

            Building? tower = GetNearstEnemyTower(attacker, attacking, continent);

            if (tower.HasValue)
            {
                GameData.Instance.settlerFunctions.GetIndexListOfSoldiers(tower.Value.owningPlayerIndex);

                int percentualAmountOfSoldiers = usableSoldiers.Length * amountPercent;
                for (int i = 0; i < usableSoldiers.Length && i < percentualAmountOfSoldiers; i++)
                {
                    MilitaryManager.MoveSoldier(usableSoldiers[i], tower.Value.door, MoveMode.DEFAULT);
                }
            }
        }

        private static unsafe Building? GetNearstEnemyTower(PlayerNumber attacker, PlayerNumber attacking, int continent)
        {
            //get all towers which are completed and existing on the continent
            List<Building> towersOnCorrectContinent = GameData.Instance.buildingFunctions.GetAllCompletedTowers(continent).ToList();
            if (towersOnCorrectContinent.Any())
            {
                //players to attack are all players not in the attackers team
                List<int> playersToAttack = GameData.Instance.playerFunctions.GetListOfPlayindexNotInTeam(GameData.Instance.playerFunctions.GetTeamBy((sbyte)attacker.playerIndex)).ToList();
                //if it is not also a directed attack for one player, calculate the nearest one
                if (!attacking.anyPlayer)
                {
                    playersToAttack = playersToAttack.Where(playerindex => playerindex == attacking.playerIndex).ToList();
                }
                //then mix players to attack and towers and remember the wanted towers
                List<Building> wantedTowers = towersOnCorrectContinent.Where(t => playersToAttack.Contains(t.owningPlayerIndex)).ToList();
                if (wantedTowers.Any())
                {
                    //find nearest one by using aggregate and also get the point from the attackers base
                    var attackersBasePosition = (ScriptService.gameDataApi)->players[attacking.playerIndex];
                    var startPos = new Coord((ushort)attackersBasePosition.startX, (ushort)attackersBasePosition.startY);
                    return wantedTowers.Aggregate(wantedTowers.First(),
                                                    (a, b) => Utilities.GetDistance(a.center, startPos) < Utilities.GetDistance(b.center, startPos) ? a : b);
                }
            }
            return null;
        }
        #endregion

       public static unsafe List<int> getUnitsAroundPoint(Point actualSpawnPoint, PlayerNumber playerToSelect, SettlerType settlerType, int count)
        {
            List<int> idList = new List<int>();
            List<Coord> freeCoordsAroundGivenCoord = new List<Coord>();
            Coord startCoord = new Coord((ushort)actualSpawnPoint.x, (ushort)actualSpawnPoint.y);
            int i = 0;
            for (int radius = ((int)Math.Sqrt(count)) + 1; freeCoordsAroundGivenCoord.Count < count && radius < (ScriptService.gameDataApi)->mapSize; radius++)
            {
                var list = Utilities.GetCoordinatesAround(startCoord, radius).ToList();
                for (; i < list.Count(); i++)
                {
                    Coord intermediateCoord = list[i];
                    MapTile intermediateTile = GameData.Instance.mapView.GetTile(intermediateCoord.x, intermediateCoord.y);
                    Settler otherUnit = (ScriptService.gameDataApi)->settlers[intermediateTile.settlerIndex];
                    if (otherUnit.owningPlayerIndex == playerToSelect.playerIndex && otherUnit.type == settlerType && !freeCoordsAroundGivenCoord.Contains(intermediateCoord) && intermediateTile.settlerIndex != 0)
                    {
                        freeCoordsAroundGivenCoord.Add(intermediateCoord);
                        idList.Add(intermediateTile.settlerIndex);
                    }
                }
            }
            return idList;
        }

        public static byte getBitmaskForTerrain(TerrainType terrainType)
        {
            if ((byte)terrainType <= 7 || terrainType == TerrainType.GRASS_TO_SWAMP_2 || terrainType == TerrainType.SWAMP || terrainType == TerrainType.ROCK_TO_SNOW_2 || terrainType == TerrainType.SNOW)
            {
                return 17;
            }
            else if (terrainType == TerrainType.SAND || terrainType == TerrainType.GRASS_TO_ROCK_1 || terrainType == TerrainType.GRASS_TO_ROCK_2 || terrainType == TerrainType.ROCK || terrainType == TerrainType.GRASS_TO_SWAMP_1 || terrainType == TerrainType.ROCK_TO_SNOW_1 || terrainType == TerrainType.RIVER_1 || terrainType == TerrainType.RIVER_2 || terrainType == TerrainType.RIVER_3 || terrainType == TerrainType.RIVER_4)
            {
                return 16;
            }
            else
            {
                return 0;
            }
        }
        public static unsafe int FixMapTiles()
        {
            GameData.Instance.logger.Log(LogLevel.Info, className, "UNSAFE FUNCTION fixMapTiles");
            int sizeOfMap = (int)(ScriptService.gameDataApi)->mapSize;
            int counter = 0;
            for (ushort x = 0; x < sizeOfMap; x++)
            {
                for (ushort y = 0; y < sizeOfMap; y++)
                {
                      
                    Coord realTestCoord = new Coord(x, y);
                    MapTile* realTestTile = GameData.Instance.mapView.GetTilePointer(realTestCoord.x, realTestCoord.y);
                    counter += fixWater(realTestCoord, realTestTile);
                    counter += fixSwamp(realTestCoord, realTestTile);
                    counter += fixDesert(realTestCoord, realTestTile);
                    counter += fixSand(realTestCoord, realTestTile);
                    counter += fixMarsh(realTestCoord, realTestTile);
                    counter += fixMountain(realTestCoord, realTestTile);
                    counter += fixPlayerBorders(realTestCoord, realTestTile);
                }
            }
            //Temporary fix :-\
            for (ushort x = 0; x < sizeOfMap; x++)
            {
                for (ushort y = 0; y < sizeOfMap; y++)
                {
                    Coord realTestCoord = new Coord(x, y);
                    MapTile* realTestTile = GameData.Instance.mapView.GetTilePointer(realTestCoord.x, realTestCoord.y);

                    if (realTestTile->terrain == (byte)TerrainType.SAND)
                    {
                        realTestTile->terrain = (byte)TerrainType.SAND_Spacer;
                        counter++;
                    }
                }
            }
                
            return counter;
        }

        static unsafe int fixDesert(Coord c, MapTile* testTile)
        {
            int counter = 0;
            //DESERTS:
            if (testTile->terrain == (byte)TerrainType.DESERT
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_DESERT_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_DESERT_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_DESERT_2
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_DESERT_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_DESERT_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_DESERT_1
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.DESERT
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_DESERT_1))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_DESERT_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_DESERT_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_DESERT_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_DESERT_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_DESERT_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_DESERT_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_DESERT_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_DESERT_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_DESERT_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_DESERT_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }

            return counter;
        }

        static unsafe int fixSand(Coord c, MapTile* testTile)
        {
            int counter = 0;
            //mixed SANDS
            if (testTile->terrain == (byte)TerrainType.GRASS
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.SAND;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.SAND);
                testTile->otherEntityIndex = 0;
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.SAND_Spacer;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.SAND);
                testTile->otherEntityIndex = 0;
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.SAND_Spacer;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.SAND);
                testTile->otherEntityIndex = 0;
                counter++;
            }
            return counter;
        }
        static unsafe int fixPlayerBorders(Coord realTestCoord, MapTile* realTestTile)
        {
            if (realTestTile->terrain > (byte)TerrainType.WATER_7
                    && realTestTile->owningPlayerIndex != -1
                    && realTestTile->objectId == 0
                    && NeighbourTerrainIsOtherPlayer(realTestCoord))
            {
                realTestTile->objectId = 254; //hide it!
                return 1;
            }
            return 0;
        }

        static unsafe int fixMountain(Coord c, MapTile* testTile)
        {
            int counter = 0;
            //MOUNTAINS
            if (testTile->terrain == (byte)TerrainType.SNOW
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_1
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.ROCK;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.SNOW
                    && neighbourTerrainIs(c, (byte)TerrainType.ROCK_TO_SNOW_1))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.ROCK;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_1
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS))
            {
                testTile->terrain = (byte)TerrainType.ROCK;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_ROCK_1))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.SNOW
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_ROCK_2))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_ROCK_2))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_1
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_ROCK_1))
            {
                testTile->terrain = (byte)TerrainType.ROCK;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_1
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_ROCK_2))
            {
                testTile->terrain = (byte)TerrainType.ROCK;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK_TO_SNOW_2
                    && neighbourTerrainIs(c, (byte)TerrainType.ROCK))
            {
                testTile->terrain = (byte)TerrainType.ROCK_TO_SNOW_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.ROCK_TO_SNOW_1);
                counter++;
            }

             //GRASS TO ROCKS
            if (testTile->terrain == (byte)TerrainType.ROCK
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_ROCK_2
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_ROCK_1
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.ROCK
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_ROCK_1))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_ROCK_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_ROCK_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_ROCK_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_ROCK_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_ROCK_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_ROCK_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            return counter;
        }

        static unsafe int fixMarsh(Coord c, MapTile* testTile)
        {
            int counter = 0;
            //MARSH
            if (testTile->terrain == (byte)TerrainType.MARSH
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_MARSH_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_MARSH_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_MARSH_2
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_MARSH_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_MARSH_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_MARSH_1
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.MARSH
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_MARSH_1))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_MARSH_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_MARSH_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_MARSH_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_MARSH_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_MARSH_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_MARSH_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_MARSH_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_MARSH_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_MARSH_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_MARSH_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_MARSH_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_MARSH_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            return counter;
        }

        static unsafe int fixSwamp(Coord c, MapTile* testTile)
        {
            int counter = 0;
            //SWAMP
            if (testTile->terrain == (byte)TerrainType.SWAMP
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_SWAMP_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_SWAMP_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_2
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_SWAMP_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_SWAMP_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_1
                    && neighbourTerrainIs(c, water))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.SWAMP
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS_TO_SWAMP_1))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_SWAMP_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_SWAMP_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_2
                    && neighbourTerrainIs(c, (byte)TerrainType.GRASS))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_SWAMP_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_SWAMP_2);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_2
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_SWAMP_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_SWAMP_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND))
            {
                testTile->terrain = (byte)TerrainType.GRASS_TO_SWAMP_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS_TO_SWAMP_1);
                counter++;
            }
            else if (testTile->terrain == (byte)TerrainType.GRASS_TO_SWAMP_1
                    && neighbourTerrainIs(c, (byte)TerrainType.SAND_Spacer))
            {
                testTile->terrain = (byte)TerrainType.GRASS;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.GRASS);
                counter++;
            }

            return counter;
        }

        static unsafe int fixWater(Coord c, MapTile* testTile)
        {
            int counter = 0;
            //WATER ALL! The most important one;)
            if (1 <= testTile->terrain && testTile->terrain <= (byte)TerrainType.WATER_7
                 && neighbourTerrainIs(c, waterFix7))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_0;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_0);
            }
            else if (testTile->terrain == (byte)TerrainType.WATER_7
                     && (neighbourTerrainIs(c, waterFix7Water)))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_6;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_6);
            }
            else if (testTile->terrain == (byte)TerrainType.WATER_6
                     && (neighbourTerrainIs(c, waterFix6Water)))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_5;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_5);
            }
            else if (testTile->terrain == (byte)TerrainType.WATER_5
                     && (neighbourTerrainIs(c, waterFix5Water)))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_4;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_4);
            }
            else if (testTile->terrain == (byte)TerrainType.WATER_4
                     && (neighbourTerrainIs(c, waterFix4Water)))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_3;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_3);
            }
            else if (testTile->terrain == (byte)TerrainType.WATER_3
                     && (neighbourTerrainIs(c, waterFix3Water)))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_2;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_2);
            }
            else if (testTile->terrain == (byte)TerrainType.WATER_2
                     && (neighbourTerrainIs(c, waterFix2Water)))
            {
                counter++;
                testTile->terrain = (byte)TerrainType.WATER_1;
                testTile->bitmask = getBitmaskForTerrain(TerrainType.WATER_1);
            }
            return counter;
        }

        static unsafe bool NeighbourTerrainIsOtherPlayer(Coord c)
        {
            MapTile* testTileLeft = null;
            MapTile* testTileRight = null;
            MapTile* testTileBottom = null;
            MapTile* testTileTop = null;
            MapTile* testTile = GameData.Instance.mapView.GetTilePointer(c.x, c.y);
            if (c.x - 1 > 0)
            {
                testTileLeft = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), c.y);
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileRight = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), c.y);
            }
            if (c.y - 1 > 0)
            {
                testTileBottom = GameData.Instance.mapView.GetTilePointer(c.x, (ushort)(c.y - 1));
            }
            if (c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileTop = GameData.Instance.mapView.GetTilePointer(c.x, (ushort)(c.y + 1));
            }
            if ((testTileLeft == null || testTileLeft->owningPlayerIndex == testTile->owningPlayerIndex)
                                && (testTileRight == null || testTileRight->owningPlayerIndex == testTile->owningPlayerIndex)
                                && (testTileBottom == null || testTileBottom->owningPlayerIndex == testTile->owningPlayerIndex)
                                && (testTileTop == null || testTileTop->owningPlayerIndex == testTile->owningPlayerIndex))
            {
                return false;
            }
            return true;
        }

        static unsafe bool neighbourTerrainIs(Coord c, List<byte> terrainsToCheck)
        {
            MapTile* testTileLeft = null;
            MapTile* testTileRight = null;
            MapTile* testTileBottom = null;
            MapTile* testTileTop = null;
            MapTile* testTileLeftBottom = null;
            MapTile* testTileRightBottom = null;
            MapTile* testTileLeftTop = null;
            MapTile* testTileRightTop = null;
            if (c.x - 1 > 0)
            {
                testTileLeft = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), c.y);
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileRight = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), c.y);
            }
            if (c.y - 1 > 0)
            {
                testTileBottom = GameData.Instance.mapView.GetTilePointer(c.x, (ushort)(c.y - 1));
            }
            if (c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileTop = GameData.Instance.mapView.GetTilePointer(c.x, (ushort)(c.y + 1));
            }
            if (c.x - 1 > 0 && c.y - 1 > 0)
            {
                testTileLeftBottom = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), (ushort)(c.y - 1));
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize && c.y - 1 > 0)
            {
                testTileRightBottom = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), (ushort)(c.y - 1));
            }
            if (c.x - 1 > 0 && c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileLeftTop = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), (ushort)(c.y + 1));
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize && c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileRightTop = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), (ushort)(c.y + 1));
            }
            if ((testTileLeft == null || !terrainsToCheck.Contains(testTileLeft->terrain))
                                && (testTileRight == null || !terrainsToCheck.Contains(testTileRight->terrain))
                                && (testTileBottom == null || !terrainsToCheck.Contains(testTileBottom->terrain))
                                && (testTileTop == null || !terrainsToCheck.Contains(testTileTop->terrain))
                                && (testTileLeftBottom == null || !terrainsToCheck.Contains(testTileLeftBottom->terrain))
                                && (testTileRightBottom == null || !terrainsToCheck.Contains(testTileRightBottom->terrain))
                                && (testTileLeftTop == null || !terrainsToCheck.Contains(testTileLeftTop->terrain))
                                && (testTileRightTop == null || !terrainsToCheck.Contains(testTileRightTop->terrain)))
            {
                return false;
            }
            return true;
        }

        static unsafe bool neighbourTerrainIs(Coord c, byte terrainsToCheck)
        {
            MapTile* testTileLeft = null;
            MapTile* testTileRight = null;
            MapTile* testTileBottom = null;
            MapTile* testTileTop = null;
            MapTile* testTileLeftBottom = null;
            MapTile* testTileRightBottom = null;
            MapTile* testTileLeftTop = null;
            MapTile* testTileRightTop = null;
            if (c.x - 1 > 0)
            {
                testTileLeft = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), c.y);
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileRight = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), c.y);
            }
            if (c.y - 1 > 0)
            {
                testTileBottom = GameData.Instance.mapView.GetTilePointer(c.x, (ushort)(c.y - 1));
            }
            if (c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileTop = GameData.Instance.mapView.GetTilePointer(c.x, (ushort)(c.y + 1));
            }
            if (c.x - 1 > 0 && c.y - 1 > 0)
            {
                testTileLeftBottom = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), (ushort)(c.y - 1));
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize && c.y - 1 > 0)
            {
                testTileRightBottom = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), (ushort)(c.y - 1));
            }
            if (c.x - 1 > 0 && c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileLeftTop = GameData.Instance.mapView.GetTilePointer((ushort)(c.x - 1), (ushort)(c.y + 1));
            }
            if (c.x + 1 < (ScriptService.gameDataApi)->mapSize && c.y + 1 < (ScriptService.gameDataApi)->mapSize)
            {
                testTileRightTop = GameData.Instance.mapView.GetTilePointer((ushort)(c.x + 1), (ushort)(c.y + 1));
            }
            if ((testTileLeft == null || terrainsToCheck != testTileLeft->terrain)
                                && (testTileRight == null || terrainsToCheck != testTileRight->terrain)
                                && (testTileBottom == null || terrainsToCheck != testTileBottom->terrain)
                                && (testTileTop == null || terrainsToCheck != testTileTop->terrain)
                                && (testTileLeftBottom == null || terrainsToCheck != testTileLeftBottom->terrain)
                                && (testTileRightBottom == null || terrainsToCheck != testTileRightBottom->terrain)
                                && (testTileLeftTop == null || terrainsToCheck != testTileLeftTop->terrain)
                                && (testTileRightTop == null || terrainsToCheck != testTileRightTop->terrain))
            {
                return false;
            }
            return true;
        }
    }
}
