using System.Collections.Generic;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai
{
    /// <summary>
    /// Singleton that holds what the AI works on: the bridge to the game, the map view, the access
    /// functions over the game's memory, the factions, the services and the saved AI state. S3Ai.init
    /// hands these over through Update.
    /// </summary>
    public class GameData
    {
        public static readonly GameData Instance = new GameData();

        public Logger logger;
        public List<IService> services;
        public GameApi gameApi;
        public MapView mapView;
        public BuildingFunctions buildingFunctions;
        public SettlerFunctions settlerFunctions;
        public PlayerFunctions playerFunctions;
        public PileFunctions pileFunctions;
        public AiState state;
        public Faction[] factions;
        public uint mapSize;
        public bool factionsInitialize;
        public ExpansionCalculator expansionCalculator;

        private GameData()
        {
            logger = new Logger();
            services = new List<IService>();
        }

        public void Update(GameApi gameApi, MapView mapView, BuildingFunctions buildingFunctions, SettlerFunctions settlerFunctions,
            PlayerFunctions playerFunctions, PileFunctions pileFunctions, AiState state)
        {
            this.gameApi = gameApi;
            this.mapView = mapView;
            this.buildingFunctions = buildingFunctions;
            this.settlerFunctions = settlerFunctions;
            this.playerFunctions = playerFunctions;
            this.pileFunctions = pileFunctions;
            this.state = state;
        }
    }
}
