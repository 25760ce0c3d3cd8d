/*
 * Places a building of a given type for a player near a named map point. parse resolves the point
 * from ScriptService.pointMap. When the line names any player, parse takes the owner of the ground
 * at that point as the player index. execute then swaps the requested type for the player's
 * faction variant and asks buildingFunctions to place it within distance 5 of the point. An
 * invalid player index is only logged during parse, which still returns true.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class PlaceBuildingAction : ScriptActionBase
    {
      

        private Point spawnPoint;
        private BuildingType buildingType;
        private PlayerNumber player;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.PLACE_BUILDING];
        }

       public override bool parse(string parameterString)
        {
            try
            {
                // Expected parameters: 0 player, 1 building type name, 2 point name; a point name
                // missing from pointMap throws and parse returns false.
                string[] param = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(param[0]);
                buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), param[1]);

                spawnPoint = ScriptService.pointMap[param[2]].points[0];

                // Need to get playerIndex. Only pointcan be used to do this.
                if (player.anyPlayer)
                {
                    int p = GameData.Instance.playerFunctions.getPlayerIndexOnPoint((ushort) spawnPoint.x, (ushort) spawnPoint.y);
                    player.playerIndex = p;
                }
                // Both branches only write a log line, so an out-of-range index still reaches
                // execute, where it is cast to sbyte for the faction lookup and the placement
                // call.
                if (player.playerIndex >= 0 && player.playerIndex <= ScriptService.playerCountInGame)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Placing building:" + ScriptFunctions.getCoordForPoint(spawnPoint).x + "/" + ScriptFunctions.getCoordForPoint(spawnPoint).y 
                        + " playerindex:" + (sbyte)player.playerIndex + " building:" + buildingType);
                }
                else
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, " ERROR cannot place building without valid playerIndex. Is:"+player.playerIndex);
                }

            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;



        }



        public override bool execute()
        {

            Race playerFaction = GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)player.playerIndex);
            // A null result means the player's faction has no version of this building type, so
            // nothing is placed and execute returns false.
            BuildingType? replacedBuilding = BuildingFunctions.ReplaceFactionExclusiveBuildings(playerFaction, buildingType);
            if (replacedBuilding == null)
            {

                GameData.Instance.logger.Log(-1, ScriptService.className, "ERROR cannot place building. "
                    + playerFaction.ToString() + " does not have building:" + buildingType.ToString());
                return false;
            }

            // The search radius of 5 is fixed; a false result from the placement call makes the
            // action report failure.
            if (!GameData.Instance.buildingFunctions.PlaceBuildingClosestToPoint(
                ScriptFunctions.getCoordForPoint(spawnPoint), (sbyte)player.playerIndex, 
                replacedBuilding, 5))
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "ERROR cannot place building. No Space available with max Distance 5" );
                return false;
            }

            return true;
        }
    }
}
