/*
 * Data holders for a per-player building queue: a BuildingQueue owns a list of BuildingInQueue
 * entries, each describing one building request and its placement limits.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.s3.api;

namespace settlers_ai.s3.mapScriptModel
{
    public class BuildingQueue
    {
        public PlayerNumber player;
        /// <summary>
        /// Defaults to one building in progress at a time.
        /// </summary>
        public int maxConcurrentBuildings = 1;

        public System.Collections.Generic.List<BuildingInQueue> buildings=new System.Collections.Generic.List<BuildingInQueue>();

        public BuildingQueue(PlayerNumber player)
        {
            this.player = player;
        }

    }
    public class BuildingInQueue{
        public BuildingType? building;
        public int maxDistance = 1;
        public int maxDiggingEffort = 100;
        public string pointPreference;
        public Polygon point;
        public int minDistanceToSameBuilding;
        public ImportantResources? ressource;
        public BuildingType? blocker;
        public BuildingType? otherBuilding;

    }
}
