/*
 * Script action that queues a building whose placement is described relative to another building
 * type. It also carries a digging-effort limit and a minimum spacing from buildings of the same
 * type. parse reads seven positional parameters into fields. execute copies them into a new
 * BuildingInQueue and adds it to the shared per-player queues in ScriptService.buildingQueue.
 * Either one player's queue receives an entry, or, for any player, every queue whose race matches.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class AddBuildingToQueueByOtherBuildingAction : ScriptActionBase
    {
        PlayerNumber player;
        Race faction;
        BuildingType buildingType, otherBuilding;
        /// <summary>
        /// The three limits are stored exactly as parsed. No range check is applied here, so
        /// negative values pass through to the queue entry.
        /// </summary>
        Int32 maxDistance, maxDiggingEffort, minDistanceToSameBuilding;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_OTHER_BUILDING];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                // Order is player, race, building, other building, max distance, max digging
                // effort, min distance to same building. A short list or a value that fails to
                // convert ends in the catch with a false result.
                String[] tempParameters = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(tempParameters[0]);
                faction = (Race)Enum.Parse(typeof(Race), tempParameters[1]);
                buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), tempParameters[2]);
                otherBuilding = (BuildingType)Enum.Parse(typeof(BuildingType), tempParameters[3]);
                maxDistance = Int32.Parse(tempParameters[4]);
                maxDiggingEffort = Int32.Parse(tempParameters[5]);
                minDistanceToSameBuilding = Int32.Parse(tempParameters[6]);
                GameData.Instance.logger.Log(-1, ScriptService.className, "finished adding building by OtherBuilding. Player:" + player.playerIndex + " now has " + ScriptService.buildingQueue[player.playerIndex].buildings.Count + " buildings in queue");
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override Boolean execute()
        {
            // Each matching player gets a separate BuildingInQueue object, so a later change to
            // one queue's entry does not touch another's.
            if (player.anyPlayer)
            {
                for (int i = 0; i < ScriptService.buildingQueue.Length; i++)
                {
                    if ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)i)))
                    {
                        BuildingInQueue b = new BuildingInQueue();
                        b.building = buildingType;
                        b.otherBuilding = otherBuilding;
                        b.maxDistance = maxDistance;
                        b.maxDiggingEffort = maxDiggingEffort;
                        b.minDistanceToSameBuilding = minDistanceToSameBuilding;
                        ScriptService.buildingQueue[i].buildings.Add(b);
                    }
                }
            }
            else
            {
                // Indices 0 to 19 pass the range test. The race is checked with the same Race.Any
                // shortcut as the loop above.
                if (player.playerIndex >= 0 && player.playerIndex < 20 && ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)player.playerIndex))))
                {
                    BuildingInQueue b = new BuildingInQueue();
                    b.building = buildingType;
                    b.otherBuilding = otherBuilding;
                    b.maxDistance = maxDistance;
                    b.maxDiggingEffort = maxDiggingEffort;
                    b.minDistanceToSameBuilding = minDistanceToSameBuilding;
                    ScriptService.buildingQueue[player.playerIndex].buildings.Add(b);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Cannot add ADDBUILDINGTOQUEUEBYOTHERBUILDING for player:" + player.playerIndex + " " + faction);
                    // Unlike the resource, point and preference actions, a rejected single-player
                    // entry returns false here.
                    return false;
                }
            }
            return true;
        }
    }
}
