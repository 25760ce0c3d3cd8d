using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.services;
using settlers_ai.s3;
using settlers_ai.s3.api;

namespace settlers_ai
{
    /**
     * This class holds the entry points of the mapscript. init(..) is called when the map is started and run(..) is called
     * every minute until a player surrenders
     */
    public class S3Ai
    {
        private static readonly string className = "S3Ai";
        public static unsafe GameDataApi* gameDataApi;

        /// <summary>
        /// Entry point when a map starts. A save is applied only if its size matches AiState
        /// exactly; otherwise the defaults are kept.
        /// </summary>
        public static unsafe void init(IntPtr gameApiPtr, GameDataApi* gameData, IntPtr saveState, uint saveStateSize)
        {
            // initialize game state
            gameDataApi = gameData;
            //Ai state needs to be allocated. If a state is loaded this is configured with it. Otherwise it is
            //configured and returned to the game. This state will then be passed back into the run function.
            AiState state = new AiState();
            GameApi gameApi = new GameApi(gameApiPtr, gameData->mapSize);
            MapView mapView = new MapView(gameData->mapSize, gameData->mapTiles);
            //Consider: Currently there is an interlinking of the underlying API objects. For example: SettlerFunctions needs the buildingFunctions. This
            //have to be initialized before. The interlinking of functionalities is heavy and it is hard to have this in mind at every modification.
            //Better: Refactor the interlinking to make interfaces more clear. 
            BuildingFunctions buildingFunctions = new BuildingFunctions(gameApi, gameData);
            SettlerFunctions settlerFunctions = new SettlerFunctions(gameData);
            PlayerFunctions playerFunctions = new PlayerFunctions(gameData);
            PileFunctions pileFunctions = new PileFunctions(gameData);
            // Reset here so that run() treats the next tick as the first and LoadAIBuildings runs
            // once.
            GameData.Instance.factionsInitialize = false;
            GameData.Instance.mapSize = gameData->mapSize;

            //clear services 
            GameData.Instance.services.Clear();

            //if a state is not provided do not try to unmarshal.  
            if (saveState != IntPtr.Zero && saveStateSize == Marshal.SizeOf(typeof(AiState)))
            {
                Marshal.PtrToStructure(saveState, state);
            }

            // Must come before ExpansionCalculator and the factions, which read mapView, gameApi
            // and buildingFunctions from GameData.
            GameData.Instance.Update(gameApi, mapView, buildingFunctions, settlerFunctions, playerFunctions, pileFunctions, state);

            // Storage defaults are written only for a new game, so a loaded game keeps its own
            // settings.
            if (saveState == IntPtr.Zero)
            {
                UpdateBasicSettings();
            }

            GameData.Instance.expansionCalculator = new ExpansionCalculator();
            // Ownership is computed before factions are created; BuildingSpotAnalyzer and
            // BuildingPlanner rely on it afterwards.
            GameData.Instance.expansionCalculator.CalculateExpansionWithSpeed();
            GameData.Instance.factions = new Faction[20];

            //add services that are utilized
            GameData.Instance.services.Add(new SettlerService());
            GameData.Instance.services.Add(new ToolService());
            GameData.Instance.services.Add(new AntiStuckService());
            GameData.Instance.services.Add(new VirtualHealthService(gameData));
            GameData.Instance.services.Add(new ScriptService(gameData));
            GameData.Instance.services.Add(new FixBrokenTowerDoorsService());

            // There are 20 player slots. Factions stay null for non-CPU slots, so callers must
            // check the player type or test for null.
            for (int i = 0; i < 20; i++)
            {
                var player = GameData.Instance.playerFunctions.GetPlayer(i);
                if (player.type == PlayerType.CPU_PLAYER)
                {
                    countStartingSettlers(i);
                    switch (player.race)
                    {
                        case Race.Asia:
                            GameData.Instance.factions[i] = new Asia((sbyte)i, new Coord((ushort)player.startX, (ushort)player.startY), gameData->peaceTimeSetting);
                            break;            
                        case Race.Egypt:        
                            GameData.Instance.factions[i] = new Egypt((sbyte)i, new Coord((ushort)player.startX, (ushort)player.startY), gameData->peaceTimeSetting);
                            break;            
                        case Race.Amazon:       
                            GameData.Instance.factions[i] = new Amazon((sbyte)i, new Coord((ushort)player.startX, (ushort)player.startY), gameData->peaceTimeSetting);
                            break;  
                        // Every race other than Asia, Egypt and Amazon uses the Roman behaviour
                        // with its race passed in.
                        default:
                            GameData.Instance.factions[i] = new Roman((sbyte)i, player.race, new Coord((ushort)player.startX, (ushort)player.startY), gameData->peaceTimeSetting);
                            break;
                    }
                    LoadAI.LoadAIState(GameData.Instance.factions[i]);
                }
            }

            // Spots are scored after all factions exist, because planning takes spots from each
            // CPU faction.
            BuildingSpotAnalyzer spotAnalyzer = new BuildingSpotAnalyzer();
            spotAnalyzer.ScoreAndSortBuildingSpots();
            BuildingPlanner planner = new BuildingPlanner();
            for (int i = 0; i < 20; i++)
            {
                if (GameData.Instance.playerFunctions.GetPlayer(i).type == PlayerType.CPU_PLAYER) 
                { 
                    planner.PlanBuildings(GameData.Instance.factions[i]);
                }
            }
        }

        static void UpdateBasicSettings()
        {
            // Eco sector indices start at 1, so 0 is not a valid sector.
            for (int i = 1; i <= GameData.Instance.playerFunctions.GetMaxEcoSectorIndex(); i++)
            {
                var ecoSector = GameData.Instance.playerFunctions.GetEcoSector(i);
                if (ecoSector.IsDefined() && GameData.Instance.playerFunctions.GetPlayer(ecoSector.owningPlayer).type == PlayerType.CPU_PLAYER)
                {

                    // Tools, gold bars and gems are excluded from storage for CPU sectors.
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Ax, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Hammer, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Pickaxe, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Saw, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.FishingRod, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Scythe, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Shovel, false);

                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.GoldBars, false);
                    GameData.Instance.gameApi.UpdateStorageSettings(i, ItemType.Gems, false);

                }
            }
        }

        /**
         * This is called when the state of the Ai should be saved to a file
         */
        public static unsafe void getState(IntPtr dataBuf, UIntPtr pStateSize)
        {
            //state can be larger than 1024. For this case we have to modify game source
            uint size = (uint)Marshal.SizeOf(typeof(AiState));
            // Size probe: if there is no buffer or its size is wrong, only the required size is
            // written back, and the caller retries with a matching buffer.
            if (dataBuf == IntPtr.Zero || pStateSize.ToUInt32() != size )
            {
                *(int*)pStateSize.ToPointer() = (int)size;
                return;
            }

            Marshal.StructureToPtr(GameData.Instance.state, dataBuf, false);
        }

        /// <summary>
        /// Called each tick. Exceptions are caught and logged so that a failure does not reach the
        /// game.
        /// </summary>
        public static unsafe void run(IntPtr gameApiPtr, GameDataApi* gameData)
        {
            try
            {
                GameData.Instance.logger.Log(-1, className, "S3Ai Enter");
                Stopwatch updatewatch = new Stopwatch();
                updatewatch.Restart();
                
                // Refreshes one of 30 slices of the map view per call, so the full map is
                // refreshed over 30 calls; the index is saved in the state.
                GameData.Instance.mapView.UpdateFields(GameData.Instance.state.mapFieldUpdateIndex, 30);

                GameData.Instance.state.mapFieldUpdateIndex = (byte)((GameData.Instance.state.mapFieldUpdateIndex + 1) % 30);
                updatewatch.Stop();
                GameData.Instance.logger.Log(-1, className, "Time for updating map view (start-index: " + GameData.Instance.state.mapFieldUpdateIndex + "): " + updatewatch.ElapsedMilliseconds + "ms");

                for (int i = 0; i < 20; i++)
                {
                    if (GameData.Instance.playerFunctions.GetPlayer(i).type == PlayerType.CPU_PLAYER) {
                        GameData.Instance.factions[i].Run();
                    }
                }

                foreach (var service in GameData.Instance.services)
                {
                    service.Run();
                }

                if (!GameData.Instance.factionsInitialize)
                {
                    //this should be only called once per game and not when loading a saved game
                    LoadAI.LoadAIBuildings();
                }

                GameData.Instance.factionsInitialize = true;



                GameData.Instance.logger.Log(-1, className, "S3Ai EXIT");

            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, className, "failed to run AI (" + e.Source + "): " + e.ToString());
                Console.WriteLine("failed to run AI (" + e.Source + "): " + e.ToString());
            }
        }

        //Defensive programming: Ensures that not all the settlers are Crushers at the beginning of the game. In this case we might not have any scouts and builders..
        //This is done after factionsInitialize because we need to check the playertype first
        private static void countStartingSettlers(int i)
        {
            // Records the settler count at the start for CrushManager.
            aiBehavior.s3.economy.CrushManager.startingSettlerCount[i] = GameData.Instance.settlerFunctions.GetNumberOfSettlers(i);
        }
    }
}
