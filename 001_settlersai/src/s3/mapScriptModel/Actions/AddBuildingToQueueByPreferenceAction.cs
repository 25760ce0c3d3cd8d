/*
 * Script action that queues a building whose site is chosen by a named point preference, with
 * limits on distance, digging effort and spacing from the same building type. Unlike the point
 * action, parse stores the preference as a raw string and does not look it up. execute adds a
 * BuildingInQueue to ScriptService.buildingQueue for the one player given. When any player is
 * given, it adds one to every queue index whose race matches.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class AddBuildingToQueueByPreferenceAction : ScriptActionBase
    {
        PlayerNumber player;
        Race faction;
        BuildingType building;
        /// <summary>
        /// Kept verbatim from the fourth parameter. An unknown preference name is not detected at
        /// parse time.
        /// </summary>
        String pointPreference;
        Int32 maxDistance, maxDiggingEffort, minDistanceToSameBuilding;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.ADD_BUILDING_TO_QUEUE_BY_PREFERENCE];
        }

        public override Boolean parse(String parameterString)
        {
            try
            {
                // Seven positional parameters. Only the race, the building and the three integers
                // can fail to convert; the preference string always succeeds when present.
                String[] tempParameters = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(tempParameters[0]);
                faction = (Race)Enum.Parse(typeof(Race), tempParameters[1]);
                building = (BuildingType)Enum.Parse(typeof(BuildingType), tempParameters[2]);
                pointPreference = tempParameters[3];
                maxDistance = Int32.Parse(tempParameters[4]);
                maxDiggingEffort = Int32.Parse(tempParameters[5]);
                minDistanceToSameBuilding = Int32.Parse(tempParameters[6]);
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
            //build by preference   
            if (player.anyPlayer)
            {
                for (int i = 0; i < ScriptService.buildingQueue.Length; i++)
                {
                    // The faction is fetched by casting the queue index to sbyte, so the queue
                    // position doubles as the player index for the race check.
                    if ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)i)))
                    {
                        BuildingInQueue b = new BuildingInQueue();
                        b.building = building;
                        b.pointPreference = pointPreference;
                        b.maxDistance = maxDistance;
                        b.maxDiggingEffort = maxDiggingEffort;
                        b.minDistanceToSameBuilding = minDistanceToSameBuilding;
                        ScriptService.buildingQueue[i].buildings.Add(b);
                        
                    }
                }
            }
            else
            {
                // Uses the same 0 to 19 bound and race filter as the other queue actions.
                if (player.playerIndex >= 0 && player.playerIndex < 20 && ((faction == Race.Any) || (faction == GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)player.playerIndex))))
                {
                    BuildingInQueue b = new BuildingInQueue();
                    b.building = building;
                    b.pointPreference = pointPreference;
                    b.maxDistance = maxDistance;
                    b.maxDiggingEffort = maxDiggingEffort;
                    b.minDistanceToSameBuilding = minDistanceToSameBuilding;
                    ScriptService.buildingQueue[player.playerIndex].buildings.Add(b);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Cannot add ADDBUILDINGTOQUEUEBYPREFERENCE for player(unparsed):" + player.playerIndex + " " + faction);
                }
            }
            // Reads the queue at player.playerIndex, when in range, even on the "any player" branch.
            GameData.Instance.logger.Log(-1, ScriptService.className, "finished adding building by Preference. Player:" + player.playerIndex + " now has " + ((player.playerIndex >= 0 && player.playerIndex < ScriptService.buildingQueue.Length) ? ScriptService.buildingQueue[player.playerIndex].buildings.Count.ToString() : "?") + " buildings in queue");
            // Returns true whether or not an entry was added.
            return true;
        }
    }
}
