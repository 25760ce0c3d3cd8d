/*
 * Plain data holder for one scripted teleport: the player to select, the spawn point actually used
 * and the one intended, the settler type, a count and a game tick. The constructor stores each
 * argument as given, with player stored in playerToSelect.
 */
using settlers_ai.s3.api;

namespace settlers_ai.s3.mapScriptModel
{
    public class ScriptedTeleportJob
    {
        public PlayerNumber playerToSelect;

        public Point actualSpawnPoint;
        public Point intendedSpawnPoint;

        public SettlerType settlerType;

        public int count;

        public uint gameTick;

        public ScriptedTeleportJob(Point actualSpawnPoint, Point intendedSpawnPoint, SettlerType settlerType, PlayerNumber player, int count, uint gameTick)
        {
            playerToSelect = player;
            this.actualSpawnPoint = actualSpawnPoint;
            this.intendedSpawnPoint = intendedSpawnPoint;
            this.settlerType = settlerType;
            this.count = count;
            this.gameTick = gameTick;
        }
    }
}
