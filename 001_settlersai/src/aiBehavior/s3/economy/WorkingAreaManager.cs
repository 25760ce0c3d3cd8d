/*
 * Sets the work centers of the faction's buildings: each Run handles the head of
 * faction.setWorkingArea, and every 201st Run reapplies all centers set so far. A queued entry is
 * applied once the game knows its building. It is then kept in faction.workingAreaToRepeat, and
 * the coordinates around its new center are marked as blocked.
 */
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.economy
{
    internal class WorkingAreaManager : IManager
    {
        private readonly Faction faction;
        private readonly string className = "WorkingAreaManager";
        private int allreadyChecked;
        
        public WorkingAreaManager(Faction faction)
        {
            this.faction = faction;
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.WORKING_AREA_MANAGER;
        }

        public bool Run()
        {
            SetWorkingArea();

            allreadyChecked++;

            if (allreadyChecked > 200)
            {
                allreadyChecked = 0;
                SetWorkingAreaNew();
            }

            return true;
        }

        private void SetWorkingArea()
        {
            if (faction.setWorkingArea.Any())
            {
                // Peek is used, not Dequeue: if the building is not found yet, the entry stays at
                // the head and is tried again on the next call, holding back the entries behind
                // it.
                var workingArea = faction.setWorkingArea.Peek();
                // The id looked up here is stored on the entry and reused later by
                // SetWorkingAreaNew.
                workingArea.buildingId =
                    GameData.Instance.buildingFunctions.GetBuildingsIndexBy(faction.playerIndex, workingArea.buildingType,
                        workingArea.coordBuilding);

                // Only ids above 0 count as found.
                if (workingArea.buildingId > 0)
                {
                    workingArea.coordWorkingArea = BestWorkingArea.GetWorkingAreaCenterBy(workingArea.coordBuilding,
                        workingArea.buildingType, faction.race);
                    GameData.Instance.gameApi.ChangeWorkCenter(workingArea.buildingId,
                        workingArea.coordWorkingArea.x,
                        workingArea.coordWorkingArea.y);
                    // The entry is dequeued only after its center has been sent, so an entry whose
                    // building is not yet found is never lost.
                    faction.workingAreaToRepeat.Add(workingArea);
                    faction.setWorkingArea.Dequeue();
                    
                    GameData.Instance.logger.Log(faction.playerIndex, className, "SetWorkingArea: Block coords for Building:" +
                        workingArea.buildingType +
                        " Blockedcoords: " +
                        faction.blockedCoords.Count());
                    
                    // Blocke den neuen workingAreaCenter
                    foreach (var value in GameData.Instance.gameApi.GetCoordinatesAround(workingArea.coordWorkingArea.x,
                                 workingArea.coordWorkingArea.y, 10))
                    {
                        // Each tuple gives a position within 10 of the center and its distance;
                        // the distance is not used.
                        var (x, y, distance) = value;
                        faction.blockedCoords.Add(new Coord(x, y));
                    }
                }
            }
        }

        private void SetWorkingAreaNew()
        {
            // Resends the stored ids and centers without looking the buildings up again.
            foreach (var workingArea in faction.workingAreaToRepeat)
                GameData.Instance.gameApi.ChangeWorkCenter(workingArea.buildingId, workingArea.coordWorkingArea.x,
                    workingArea.coordWorkingArea.y);
        }
    }
}
