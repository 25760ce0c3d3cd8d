/*
 * Script action that queues a building to be placed near a named point, for one player or for all
 * players of a race. parse resolves the point name through ScriptService.pointMap at parse time,
 * so the point must already be registered when this action is parsed. execute then appends a
 * BuildingInQueue holding building type, point and maximum distance to
 * ScriptService.buildingQueue.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class AddBuildingToQueueByPointAction : ScriptActionBase
    {
        PlayerNumber player;
        Race faction;
        BuildingType buildingType;
        /// <summary>
        /// Holds the Polygon looked up by name, not the name itself. The same reference is given to
        /// every queue entry this action creates.
        /// </summary>
        Polygon point;
        Int32 maxDistance;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_POINT];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                String[] tempParameters = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(tempParameters[0]);
                faction = (Race)Enum.Parse(typeof(Race), tempParameters[1]);
                buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), tempParameters[2]);
                // An unknown point name makes the dictionary lookup throw, which the catch turns
                // into a logged false result.
                point = ScriptService.pointMap[tempParameters[3]];
                maxDistance = Int32.Parse(tempParameters[4]);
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
            // Only building, point and maxDistance are assigned on each entry. The other
            // BuildingInQueue fields are left as that type initializes them.
            if (player.anyPlayer)
            {
                for (int i = 0; i < ScriptService.buildingQueue.Length; i++)
                {
                    if ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)i)))
                    {
                        BuildingInQueue b = new BuildingInQueue();
                        b.building = buildingType;
                        b.point = point;
                        b.maxDistance = maxDistance;
                        ScriptService.buildingQueue[i].buildings.Add(b);
                    }
                }
            }
            else
            {
                // A player index outside 0 to 19, or a race mismatch, skips the queue and is only
                // logged.
                if (player.playerIndex >= 0 && player.playerIndex < 20 && ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)player.playerIndex))))
                {
                    BuildingInQueue b = new BuildingInQueue();
                    b.building = buildingType;
                    b.point = point;
                    b.maxDistance = maxDistance;
                    ScriptService.buildingQueue[player.playerIndex].buildings.Add(b);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Cannot add ADDBUILDINGTOQUEUEBYPOINT for player:" + player.playerIndex + " " + faction);
                }
            }
            // For "any player" this logs the queue at player.playerIndex, when in range, not every
            // queue that was changed.
            GameData.Instance.logger.Log(-1, ScriptService.className, "finished adding building by Point. Player:" + player.playerIndex + " now has " + ((player.playerIndex >= 0 && player.playerIndex < ScriptService.buildingQueue.Length) ? ScriptService.buildingQueue[player.playerIndex].buildings.Count.ToString() : "?") + " buildings in queue");
            // Always reports success, so the caller cannot tell a rejected entry from an added
            // one.
            return true;
        }
    }
}
