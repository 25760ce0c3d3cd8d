/*
 * Drives a faction's construction queue: there is one builder object per building type and
 * variant, and each tick all builders search in parallel before they place buildings on the
 * calling thread. Buildings enter through AddBuilding (queued in faction.buildingsToBuild),
 * AddReserveBuilding (builder only, flagged as reserve) or AddBuildingAndIgnoreBuildingList
 * (builder enabled at once). Run hands the front of the queue to its matching builder at most once
 * per five ticks. It does so only while both the enabled builders and the buildings being dug or
 * placed stay under their limits. Every building type must map to a builder class in
 * AddBuilderFor, or adding it throws.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using settlers_ai.s3.api;
using settlers_ai.aiBehavior.s3.economy.builders;
using settlers_ai.aiBehavior.s3.economy.buildings;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;


namespace settlers_ai.aiBehavior.s3.economy
{
    internal class EconomyManager : IManager
    {
        /// <summary>
        /// Holds at most one builder per type and variant pair, because AddBuilderFor returns early
        /// on a match; BuildNextBuilding and the Add methods look builders up by that pair.
        /// </summary>
        private readonly List<Builder> builderList = new List<Builder>();
        public readonly Faction faction;

        /// <summary>
        /// Cap on buildings the game reports as digging or placed; at or above it BuildNextBuilding
        /// starts nothing new. Changed only through SetMaxBuildingsAtTheSameTime.
        /// </summary>
        private int maxBuildingsAtTheSameTime = 3;
        private readonly int maxDistanceBuilding = 15;

        private Stopwatch stopWatch = new Stopwatch();
        private int builderCount;

        public const string CLASS_NAME = "EconomyManager";

        private const ManagerTyp MANAGER_TYP = ManagerTyp.ECONOMY_MANAGER;
        private int ownedFields = 0;
        /// <summary>
        /// Counts Run calls that had a non-empty queue; see Run for the spacing this gives.
        /// </summary>
        private int waitTicks = 0;

        /// <summary>
        /// Cap on builders with PlaceBuildingAllowed set; starts at 1 and is raised to 2 in
        /// BuildNextBuilding when the enabled builder cannot find a spot.
        /// </summary>
        private int maxBuilders = 1;


        public EconomyManager(Faction faction)
        {
            this.faction = faction;
        }

        public bool Run()
        {
            // Builders run even when the queue is empty, so builders enabled earlier or through
            // AddBuildingAndIgnoreBuildingList keep working.
            RunBuilder();

            if (!faction.buildingsToBuild.Any()) return true;

            // waitTicks is reset to 0 and then incremented to 1 in the same call. So after the
            // first release (on the sixth call, when the counter has reached 5), a release happens
            // on every fifth call with a non-empty queue.
            if (waitTicks >= 5)
            {
                BuildNextBuilding();
                waitTicks = 0;
            }

            waitTicks++;


            return true;
        }

        private void RunBuilder()
        {
            // Each builder's search runs on the thread pool; WaitAll blocks the tick until every
            // search has finished and rethrows any failure as an AggregateException.
            List<Task> tasks = new List<Task>();

            foreach (Builder builder in builderList)
            {
                Task task = Task.Run(() => builder.Run(400));

                tasks.Add(task);
            }

            Task.WaitAll(tasks.ToArray());

            // Placement happens only after all searches, one builder at a time on this thread, so
            // placing is never issued from the parallel tasks.
            foreach (Builder b in builderList)
            {
                b.PlaceBuildingIfAllowed();
            }
        }

        public bool BuildingsInQueue()
        {
            // True once three or more buildings are waiting, or once any building is recorded as
            // not buildable.
            return faction.buildingsToBuild.Count >= 3 || faction.buildingsCanNotBuild.Any();
        }

        private void BuildNextBuilding()
        {
            int buildingsInProgress =
                GameData.Instance.buildingFunctions.GetNumberOfBuildingsInDiggingInProgressAndPlaced(faction.playerIndex);

            // Builders that are already enabled count as busy; together with the game's count they
            // decide whether the next queued building may start.
            var buildingsInProgressList = builderList.FindAll(b => b.PlaceBuildingAllowed);

            // Example with the defaults: maxBuilders 1, no enabled builder and 2 buildings in
            // progress give 0 < 1 and 2 < 3, so the front item is released; a third building in
            // progress would block it.
            bool canBuild = buildingsInProgressList.Count < maxBuilders && buildingsInProgress < maxBuildingsAtTheSameTime;

            if (canBuild)
            {
                CustomBuilding nextBuilding = faction.buildingsToBuild.First();

                GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME,
                    "nextBuilding: " + nextBuilding.Type.ToString() +
                    " builderInProgress:" + buildingsInProgressList.Count.ToString() +
                    " buildingsInProgress: " + buildingsInProgress.ToString());

                // The matching builder is expected to exist, as AddBuilding creates it when
                // queuing. Enabling it and raising its target count by one hands the building
                // over, and the queue entry is then dropped.
                Builder builderNext = builderList.Find(b => b.Building.Type == nextBuilding.Type && b.Building.Variant == nextBuilding.Variant);
                builderNext.PlaceBuildingAllowed = true;
                builderNext.TargetBuildCount = builderNext.TargetBuildCount + 1;
                faction.buildingsToBuild.RemoveFirst();
            }

            // When little is under construction and the first enabled builder reports no spot, a
            // second builder is allowed, so another queued type can start instead of waiting;
            // maxBuilders is not lowered again here.
            if (buildingsInProgress < 2 && buildingsInProgressList.Count > 0 && buildingsInProgressList.First().cantFindBuildingSpot)
            {
                foreach (var builder in buildingsInProgressList)
                {
                    GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "Cant Find BuildingSpot Builder: " + builder.Building.Type.ToString());

                }

                maxBuilders = 2;
            }
        }


        /// <summary>
        /// Queues the building at the back and makes sure a builder for its type and variant
        /// exists.
        /// </summary>
        public void AddBuilding(CustomBuilding buildingType)
        {
            faction.buildingsToBuild.AddLast(buildingType);

            AddBuilderFor(buildingType);
        }

        /// <summary>
        /// Creates the builder and marks it as reserve without queuing anything, so this call
        /// requests no build.
        /// </summary>
        public void AddReserveBuilding(CustomBuilding building)
        {
            AddBuilderFor(building);
            Builder builderReserveBuilding =
                builderList.Find(b => b.Building.Type == building.Type && b.Building.Variant == building.Variant);

            builderReserveBuilding.reserveBuilding = true;
        }

        /// <summary>
        /// Bypasses the queue and both limits in BuildNextBuilding: the builder is enabled at once
        /// and asked for one more building.
        /// </summary>
        public void AddBuildingAndIgnoreBuildingList(CustomBuilding building)
        {
            AddBuilderFor(building);

            Builder builder =
                builderList.Find(b => b.Building.Type == building.Type && b.Building.Variant == building.Variant);
            builder.TargetBuildCount = builder.TargetBuildCount + 1;
            builder.PlaceBuildingAllowed = true;
        }

        /// <summary>
        /// The builder class is chosen by type: mines, less important buildings, wood cutters
        /// (created with 0.5 where the others get 1) and the default group. A type listed in no
        /// case throws ArgumentOutOfRangeException before builderCount is raised.
        /// </summary>
        private void AddBuilderFor(CustomBuilding building)
        {
            if (builderList.Find(b => b.Building.Type == building.Type && b.Building.Variant == building.Variant) !=
                null) return;

            switch (building.Type)
            {
                case BuildingType.CoalMine:
                case BuildingType.GoldMine:
                case BuildingType.IronMine:
                case BuildingType.SulfurMineAsia:
                case BuildingType.GemMine:
                case BuildingType.SulfurMineAmazon:
                    builderList.Add(new MineBuilder(faction, 1, building));
                    break;
                case BuildingType.WatchTower:
                case BuildingType.GoldSmelter:
                case BuildingType.Fishery:
                case BuildingType.CatapultFactory:
                case BuildingType.Shipyard:
                case BuildingType.LandingPlace:
                case BuildingType.Market:
                case BuildingType.RiceFarm:
                case BuildingType.Pyramid:
                case BuildingType.Sphinx:
                case BuildingType.BigTemple2:
                case BuildingType.SmallTempleRomans:
                case BuildingType.BigTemple3:
                case BuildingType.SmallTempleAsia:
                case BuildingType.BallistFactory:
                case BuildingType.CannonFactory:
                case BuildingType.DonkeyFarm:
                case BuildingType.GongFactory:
                case BuildingType.SmallTempleAmazon:
                case BuildingType.BigTempleAmazon:

                    builderList.Add(new NotImportantBuildingBuilder(faction, 1, building));
                    break;

                case BuildingType.WoodCutter:
                    builderList.Add(new WoodCutterBuilder(faction, 0.5, building));
                    break;
                case BuildingType.Storage:
                case BuildingType.StoneCutter:
                case BuildingType.SawMill:
                case BuildingType.Forester:
                case BuildingType.IronSmelter:
                case BuildingType.ToolSmith:
                case BuildingType.WeaponSmith:
                case BuildingType.Winery:
                case BuildingType.SmallTower:
                case BuildingType.BigTower:
                case BuildingType.WindMill:
                case BuildingType.Fortress:
                case BuildingType.Barracks:
                case BuildingType.Bakery:
                case BuildingType.Butcher:
                case BuildingType.Distillery:
                case BuildingType.PigFarm:
                case BuildingType.Farm:
                case BuildingType.SmallHouse:
                case BuildingType.MiddleHouse:
                case BuildingType.LargeHouse:
                case BuildingType.Waterwork:
                case BuildingType.MilitaryHospital:
                case BuildingType.Brewery:
                case BuildingType.Charburner:
                case BuildingType.GunPowderMaker:
                case BuildingType.Apiary:
                case BuildingType.MeadMaker:
                case BuildingType.Lab:
                case BuildingType.Any:

                    builderList.Add(new DefaultBuilder(faction, 1, building));
                    break;
                default:

                    throw new System.ArgumentOutOfRangeException();
            }

            builderCount++;
        }

        /// <summary>
        /// No range check is made; a value of 0 stops BuildNextBuilding from releasing anything,
        /// since no count is below 0.
        /// </summary>
        public void SetMaxBuildingsAtTheSameTime(int mB)
        {
            maxBuildingsAtTheSameTime = mB;
        }

        public ManagerTyp GetManagerTyp()
        {
            return MANAGER_TYP;
        }
    }
}
