/*
 * Script action that queues a building for one or more players, with the building's placement tied
 * to an expansion resource. parse reads five positional parameters: player, race, building type,
 * maximum distance and resource. execute then appends a BuildingInQueue carrying those values to
 * ScriptService.buildingQueue, the per-player queues shared by all the queue actions. execute
 * reads the fields that parse sets, so parse must run successfully first.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class AddBuildingToQueueByExpansionResourceAction : ScriptActionBase
    {
        PlayerNumber player;
        Race faction;
        BuildingType buildingType;
        Int32 maxDistance;
        ImportantResources ressource;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_EXPANSION_RESOURCE];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                // Parameters are positional. A missing one makes the index throw, and an enum name
                // or integer that fails to convert also lands in the catch, which logs and returns
                // false.
                String[] tempParameters = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(tempParameters[0]);
                faction = (Race)Enum.Parse(typeof(Race), tempParameters[1]);
                buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), tempParameters[2]);
                maxDistance = Int32.Parse(tempParameters[3]);
                ressource = (ImportantResources)Enum.Parse(typeof(ImportantResources), tempParameters[4]);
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
            // For any player the race filter decides which queues get an entry. With Race.Any,
            // every queue index from 0 to buildingQueue.Length - 1 receives its own new
            // BuildingInQueue.
            if (player.anyPlayer)
            {
                for (int i = 0; i < ScriptService.buildingQueue.Length; i++)
                {
                    if ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)i)))
                    {
                        BuildingInQueue b = new BuildingInQueue();
                        b.building = buildingType;
                        b.maxDistance = maxDistance;
                        b.ressource = ressource;
                        ScriptService.buildingQueue[i].buildings.Add(b);
                    }
                }
            }
            else
            {
                // A single player needs an index from 0 to 19 and a matching race, or Race.Any.
                // Otherwise nothing is queued and the rejection is only logged.
                if (player.playerIndex >= 0 && player.playerIndex < 20 && ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)player.playerIndex))))
                {
                    BuildingInQueue b = new BuildingInQueue();
                    b.building = buildingType;
                    b.maxDistance = maxDistance;
                    b.ressource = ressource;
                    ScriptService.buildingQueue[player.playerIndex].buildings.Add(b);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Cannot add ADDBUILDINGTOQUEUEBYEXPANSIONRESOURCE for player:" + player.playerIndex + " " + faction);
                }
            }
            // For "any player" this reads the queue at player.playerIndex, when in range.
            GameData.Instance.logger.Log(-1, ScriptService.className, "finished adding building by resource expansion. Player:" + player.playerIndex + " now has " + ((player.playerIndex >= 0 && player.playerIndex < ScriptService.buildingQueue.Length) ? ScriptService.buildingQueue[player.playerIndex].buildings.Count.ToString() : "?") + " buildings in queue");
            // Returns true even when the entry was rejected, unlike the other-building action,
            // which returns false in that case.
            return true;
        }
    }
}
