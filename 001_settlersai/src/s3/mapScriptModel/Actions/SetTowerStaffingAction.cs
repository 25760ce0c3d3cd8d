/*
 * Sets the staffing for one soldier type to a fixed amount in each completed building of a given
 * type owned by a player. execute lists the completed buildings and maps each one back to its
 * index by type and centre coordinate. It then calls gameApi.ChangeTowerStaffing for that index.
 */
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class SetTowerStaffingAction : ScriptActionBase
    {
        
        IEnumerable<Building> buildingslist;
        private PlayerNumber player;
        private BuildingType buildingType;
        private SoldierType soldierType;
        private int amount;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.SET_TOWER_STAFFING];
        }



        public override bool parse(string parameterString)
        {
            try
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "set towerStaffing: " + parameterString);
                // Fields: 0 player, 1 building type, 2 soldier type, 3 amount; all four are
                // required.
                String[] ps = parameterString.Split(';');

                player = new PlayerNumber(ps[0]);

                buildingType = (BuildingType)Enum.Parse(typeof(BuildingType), ps[1]);
                soldierType = (SoldierType)Enum.Parse(typeof(SoldierType), ps[2]);
                amount = Int32.Parse(ps[3]);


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
            // Only buildings in ConstructionState.Completed are included; the list is kept in a
            // field and replaced on every run.
            buildingslist = GameData.Instance.buildingFunctions.GetBuildingsBy((sbyte)player.playerIndex, buildingType, new[] { ConstructionState.Completed });
            foreach (Building b in buildingslist)
            {
               // The index is looked up again from the centre, because the list holds Building
               // values rather than indexes.
               int index = GameData.Instance.buildingFunctions.GetBuildingsIndexBy((sbyte)player.playerIndex, buildingType, b.center);
                GameData.Instance.gameApi.ChangeTowerStaffing(index, soldierType, amount);
            }
            
            return true;
        }
    }
}
