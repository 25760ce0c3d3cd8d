/*
 * Every 401st Run compares the buildings the faction has recorded as built with the buildings the
 * game lists for it. A recorded building whose coordinate matches no listed building's center is
 * moved out of faction.buildingsBuild. It goes back to the front of faction.buildingsToBuild, so
 * it is requeued ahead of other work.
 */
using System;
using System.Collections.Generic;
using settlers_ai.s3.api;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy
{
    internal class MissingBuildingManager : IManager
    {
        private int allreadyChecked;
        private readonly Faction faction;
        private string className = "MissingBuildingManager";

        public MissingBuildingManager(Faction faction)
        {
            this.faction = faction;
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.MISSING_BUILDING_MANAGER;
        }

        public bool Run()
        {
            allreadyChecked++;
            if (allreadyChecked > 400)
            {
                allreadyChecked = 0;
                CheckIfBuildingsStillExist();
            }

            return true;
        }

        private void CheckIfBuildingsStillExist()
        {
            // Works on a copy, so matched entries can be struck out while faction.buildingsBuild
            // stays intact until the final loop.
            var tempBuildingsBuild = new List<CustomBuilding>(faction.buildingsBuild);
            var buildings = GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex);

            foreach (var x in tempBuildingsBuild)
            {
                GameData.Instance.logger.Log(faction.playerIndex, className, "buildingsBuild Player:" +
                    faction.playerIndex +
                    " Building " + x);
            }

            foreach (var building in buildings)
            {
                // Matching is by coordinate only. Each listed building strikes out at most the
                // first recorded entry at its center, and strikes out nothing when no entry
                // matches.
                var toRemove = tempBuildingsBuild.Find(b => b.Coord.Equals(building.center));
                var removed = tempBuildingsBuild.Remove(toRemove);

                GameData.Instance.logger.Log(faction.playerIndex, className, "tempBuildings  " + building +
                    " removed: " + toRemove +
                    " " + removed);
            }

            foreach (var x in tempBuildingsBuild)
            {
                // Each leftover entry goes to the front in turn, so the last leftover ends up at
                // the very front.
                faction.buildingsToBuild.AddFirst(x);
                var remove = faction.buildingsBuild.Remove(x);

                GameData.Instance.logger.Log(faction.playerIndex, className, "CheckIfBuildingsStillExist add missing building: " +
                    x +
                    " playerIndex: " + faction.playerIndex +
                    " removed: " + remove);
            }
        }
    }
}
