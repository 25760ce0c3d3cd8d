/*
 * Runs one faction's army in periodic passes. Every 51st enabled call to Run sends idle soldiers
 * after spies on its land and may launch a full attack on the nearest enemy tower. It then spreads
 * the free soldiers over its own towers by threat, sets tower staffing and buys at most one
 * soldier upgrade. A successful attack sets a flag that, for the next 300 ticks, changes which
 * soldiers DefendTowers takes and how it moves them. All reads and orders go through
 * GameData.Instance, and the static enabledStatus array, indexed by player, is shared by every
 * instance.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.functions;
using settlers_ai.s3.api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.aiBehavior.s3.military
{
    class MilitaryManager : IManager
    {
        readonly ManagerTyp managerTyp = ManagerTyp.MILITARY_MANAGER;

        readonly string className = nameof(MilitaryManager);

        /// <summary>
        /// Counts enabled Run calls since the last pass and is reset to 0 when the pass runs.
        /// </summary>
        int allreadyChecked = 0;

        readonly Faction faction;
        /// <summary>
        /// Shared by all instances and indexed by faction.playerIndex; each constructor call
        /// replaces it with 21 true entries, so creating any manager re-enables every player.
        /// </summary>
        public static bool[] enabledStatus;

        /// <summary>
        /// Set when Attack issues an order and cleared once 300 ticks pass without a new one;
        /// DefendTowers uses it to choose its soldier pool and move mode.
        /// </summary>
        private bool attackOrderIssued = false;
        private int attackOrderIssuedAtTick = 0;
        /// <summary>
        /// Incremented on every Run call, enabled or not, so the 300-tick window is measured in
        /// calls.
        /// </summary>
        private int tickCounter = 0;

        public MilitaryManager(Faction faction)
        {
            this.faction = faction;
            MilitaryManager.enabledStatus = new bool[]{
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true,
                    true
            };
        }

        /// <summary>
        /// Always returns true; the order inside a pass matters because DefendTowers reads the
        /// attack flag that Attack may have just set.
        /// </summary>
        public bool Run()
        {
            tickCounter++;
            if (enabledStatus != null && faction != null && enabledStatus[faction.playerIndex])
            {
                // The pass runs when this reaches 51, so it happens on every 51st enabled call
                // before the counter restarts at 0.
                allreadyChecked++;

                // Run Managers every 50 tick
                if (allreadyChecked > 50)
                {
                    allreadyChecked = 0;
                    DetectSpies();
                    if (Attack())
                    {
                        attackOrderIssued = true;
                        attackOrderIssuedAtTick = tickCounter;
                        GameData.Instance.logger.Log(faction.playerIndex, className, "Attack Order Issued at tick: " +tickCounter);
                    }
                    else if (tickCounter > attackOrderIssuedAtTick + 300)
                    {
                        // Reached only when Attack returns false: an attack at tick 1000 keeps the
                        // flag set through tick 1300, and the first pass after that clears it.
                        attackOrderIssued = false;
                        GameData.Instance.logger.Log(faction.playerIndex, className, "Attack Order removed at tick: " + tickCounter + " since: tickCOunter > " + (attackOrderIssuedAtTick + 250));
                    }
                    DefendTowers(attackOrderIssued);
                    UpgradeSoldiers();
                }
            }

            return true;

        }

        /// <summary>
        /// Buys at most one upgrade per pass, only when available points strictly exceed the
        /// requirement and fewer than six upgrades have been bought; the level is counted in
        /// faction.soldiersLevel, not read back from the game.
        /// </summary>
        private void UpgradeSoldiers()
        {
            int requierdSoldierUpgradePoints = GameData.Instance.playerFunctions.GetRequiredSoldierUpgradePointsForNextLevel(faction.playerIndex);
            int availableSoldierUpgradePoints = GameData.Instance.playerFunctions.GetAvailableSoldierUpgradePoints(faction.playerIndex);

            GameData.Instance.logger.Log(faction.playerIndex, className, "GetAvailableSoldierUpgradePoints: " + availableSoldierUpgradePoints + "GetRequierdPoints: " + requierdSoldierUpgradePoints + " soldiersLevel: " + faction.soldiersLevel);

            if (availableSoldierUpgradePoints > requierdSoldierUpgradePoints && faction.soldiersLevel < 6)
            {                
                GameData.Instance.gameApi.MakeSoldierUpgrade(faction.playerIndex, GetSoldierTypeForNextUpgrade(faction.soldiersLevel));

                faction.soldiersLevel++;
            }
        }

        /// <summary>
        /// Levels 0 to 5 cycle Bows, Spears, Swords twice, and any other level falls back to
        /// Swords.
        /// </summary>
        private SoldierType GetSoldierTypeForNextUpgrade(int level)
        {
            switch(level)
            {
                case 0:
                    return SoldierType.Bows;
                case 1:
                    return SoldierType.Spears;
                case 2:
                    return SoldierType.Swords;
                case 3:
                    return SoldierType.Bows;
                case 4:
                    return SoldierType.Spears;
                case 5:
                    return SoldierType.Swords;
            }
            return SoldierType.Swords;


        }

        /// <summary>
        /// Each soldier gets its own random offset on both axes, which spreads a group around the
        /// target; the offset is the random value minus 5, and the sum is cast to ushort, so a
        /// result below 0 wraps to a large coordinate.
        /// </summary>
        public static void MoveSoldier(int settlerIndex, Coord coord, MoveMode mode)
        {
            int vareance = 10;
            short randomOffsetX = (short)(GameData.Instance.gameApi.NextRandomInt(vareance) - vareance/2);
            short randomOffsetY = (short)(GameData.Instance.gameApi.NextRandomInt(vareance) - vareance/2);
            GameData.Instance.gameApi.MoveSettler(settlerIndex, (ushort)(coord.x + randomOffsetX), (ushort)(coord.y + randomOffsetY), mode, true);
        }

        /// <summary>
        /// Takes a snapshot of spies on this player's land and sends one nearby idle soldier toward
        /// each spy's current position; a -1 index means none was found and that spy is skipped.
        /// </summary>
        private void DetectSpies()
        {
            GameData.Instance.logger.Log(faction.playerIndex, className, "DetectSpies Start");
            foreach (var spyIndex in GameData.Instance.settlerFunctions.GetListOfSpiesOnPlayerLand(faction.playerIndex).ToList())
            {
                var spyCoord = GameData.Instance.settlerFunctions.GetSettler(spyIndex).currentCoord;
                var soldierIndex = GameData.Instance.settlerFunctions.GetSoldierCloseByIdlying(spyCoord, faction.playerIndex);
                if (soldierIndex != -1)
                {
                    MoveSoldier(soldierIndex, spyCoord, MoveMode.DEFAULT);
                }
            }
        }

        /// <summary>
        /// Gives each of this player's towers a consecutive slice of the free-soldier list, sized
        /// by threat and starting with the most threatened tower, then runs TowerStaffing; a player
        /// with no towers gets no moves.
        /// </summary>
        private void DefendTowers(bool attackOrderWasIssued)
        {
            var allTowers = GameData.Instance.buildingFunctions.GetAllTowers().Where(b => b.owningPlayerIndex == faction.playerIndex).ToList();
            if (allTowers.Any())
            {
                //Idlying or attacking
                List<int> allFreeSoldiers;
                // During an attack only soldiers standing still are taken; otherwise runaway
                // soldiers join the pool and are sent to towers as well.
                if(attackOrderWasIssued)
                {
                    allFreeSoldiers = GameData.Instance.settlerFunctions.GetIndexListOfSoldiersNotMoving(faction.playerIndex).ToList();
                } 
                else
                {
                    allFreeSoldiers = GameData.Instance.settlerFunctions.GetListOfSoldiersNotMovingButWithRunawaySoldiers(faction.playerIndex).ToList();
                }
                
                Dictionary<Building, int> towerWithThreadLevel = new Dictionary<Building, int>();

                foreach(var tower in allTowers)
                {
                    int level = GetThreatLevelForTower(tower);

                    // Adding 1 gives every tower a weight of at least 1, so a tower with no
                    // enemies nearby still gets a share.
                    towerWithThreadLevel[tower] = level + 1;
                }

                //orderd by high of treath level
                var towersWithOrderdThreat = towerWithThreadLevel.OrderByDescending(t => t.Value);

                //max value
                int levelCount = towerWithThreadLevel.Values.Sum() + 1;

                // Marks where the next tower's slice starts, so the slices never overlap and a
                // soldier goes to at most one tower.
                int offset = 0;
                foreach (var tower in towersWithOrderdThreat)
                {
                    // Each share is weight / (sum + 1) times the pool size, rounded. With weights
                    // 9 and 1 and 20 soldiers, levelCount is 11, and 16.36 rounds to 16 while 1.82
                    // rounds to 2, so 18 soldiers move and 2 stay. Math.Round sends halves to the
                    // even number.
                    int soldersCountNeeded = (int)Math.Round((double)tower.Value/levelCount * allFreeSoldiers.Count());

                    for (int i =  offset; i < offset + soldersCountNeeded ; i++)
                    {
                        if (i >= allFreeSoldiers.Count())
                        {
                            break;
                        }

                        int soldierIndex = allFreeSoldiers[i];
                        Settler soldier = GameData.Instance.settlerFunctions.GetSettler(soldierIndex);

                        if(!attackOrderWasIssued)
                        {
                            // In peace, idle, hold-position and state-142 soldiers move in
                            // NO_ATTACKING mode; all others, and every soldier during an attack,
                            // use DEFAULT.
                            if (soldier.currentState == (byte)SettlerState.SOLDIER_IDLE_STATE || soldier.currentState == (byte)SettlerState.SOLDIER_HOLD_POSITION || soldier.currentState == 142)
                            {
                                MoveSoldier(soldierIndex, AddDoorOffset(tower.Key.door), MoveMode.NO_ATTACKING);
                                continue;
                            }
                        }
                        MoveSoldier(soldierIndex, AddDoorOffset(tower.Key.door), MoveMode.DEFAULT);

                    }
                    offset = offset + soldersCountNeeded;
                }

                TowerStaffing(allTowers);
            }
        }

        /// <summary>
        /// Sums the strength of enemies near the tower door by distance band: up to 50 counts ten
        /// times, up to 120 five times, up to 200 once, and farther not at all. A level-2 enemy at
        /// 40 plus a level-1 enemy at 150 gives 20 + 1 = 21.
        /// </summary>
        private int GetThreatLevelForTower(Building tower)
        {
            Coord center = tower.door;

            var enemySoldier = GameData.Instance.settlerFunctions.GetListOfEnemySoldiers(faction.playerIndex);

            int threatLevel = 0;
            foreach (var enenmy in enemySoldier)
            {
                int dist = center.DistanceTo(enenmy.currentCoord);
                if(dist <= 50)
                {
                    threatLevel = threatLevel + 10 * GetThreadLevelBy(enenmy);
                }
                else if (dist <= 120)
                {
                    threatLevel = threatLevel + 5 * GetThreadLevelBy(enenmy);
                }
                else if (dist <= 200)
                {
                    threatLevel = threatLevel + 1 * GetThreadLevelBy(enenmy);
                }
            }
            return threatLevel;
        }

        /// <summary>
        /// Returns 1, 2 or 3 for the basic, level-2 and level-3 soldier types; any other settler
        /// type returns 0 and adds no threat.
        /// </summary>
        public static int GetThreadLevelBy(Settler enemySoldier)
        {
            if (enemySoldier.type == SettlerType.Sword || enemySoldier.type == SettlerType.Spear || enemySoldier.type == SettlerType.Bow)
            {
                return 1;
            }
            else if (enemySoldier.type == SettlerType.SwordLevel2 || enemySoldier.type == SettlerType.SpearLevel2 || enemySoldier.type == SettlerType.BowLevel2)
            {
                return 2;
            }
            else if (enemySoldier.type == SettlerType.SwordLevel3 || enemySoldier.type == SettlerType.SpearLevel3 || enemySoldier.type == SettlerType.BowLevel3)
            {
                return 3;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Finds each tower's index by owner, type and center and, where the construction state
        /// byte is 0, requests two Bows; this repeats on every pass.
        /// </summary>
        private void TowerStaffing(IEnumerable<Building> towers)
        {
            foreach (var tower in towers)
            {
                int index = GameData.Instance.buildingFunctions.GetBuildingsIndexBy(faction.playerIndex, tower.type, tower.center);
                if ((byte)tower.constructionState == 0)
                {
                    GameData.Instance.gameApi.ChangeTowerStaffing(index, SoldierType.Bows, 2);
                }
            }
        }

        /// <summary>
        /// Returns false before peace time ends or when 50 or fewer soldiers stand still. Otherwise
        /// it attacks only if the target tower's owner has fewer soldiers in total than this player
        /// has free: 60 free against 55 attacks, against 60 it does not.
        /// </summary>
        private bool Attack()
        {
            if(!faction.IsPeacTimeOver())
            {
                return false;
            }

            var freeSoldiers = GameData.Instance.settlerFunctions.GetIndexListOfSoldiersNotMoving(faction.playerIndex).ToList();

            if (freeSoldiers.Count() > 50)
            {
                var nextEnemyTowerNullable = GetNearstEnemyTower();

                if (nextEnemyTowerNullable.HasValue && GameData.Instance.settlerFunctions.GetIndexListOfSoldiers(nextEnemyTowerNullable.Value.owningPlayerIndex).Count() < freeSoldiers.Count())
                {
                    var nextEnemyTower = nextEnemyTowerNullable.Value;

                    foreach (var soldierIndex in freeSoldiers)
                    {
                        MoveSoldier(soldierIndex, nextEnemyTower.door, MoveMode.DEFAULT);
                    }
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Among completed towers owned by players outside this faction's team, picks the one whose
        /// center is closest to the faction's start position, or null if there is none; on equal
        /// distance the later tower wins because the comparison is strict.
        /// </summary>
        private Building? GetNearstEnemyTower()
        {
            var allTowersList = GameData.Instance.buildingFunctions.GetAllCompletedTowers().ToList();

            if (allTowersList.Any())
            {
                var playersToAttack = GameData.Instance.playerFunctions.GetListOfPlayindexNotInTeam(GameData.Instance.playerFunctions.GetTeamBy(faction.playerIndex));

                var nearstTower = allTowersList.Where(t => playersToAttack.Contains(t.owningPlayerIndex)).ToList();

                if (nearstTower.Any())
                {                    
                    return nearstTower.Aggregate(nearstTower.First(), (a, b) => Utilities.GetDistance(a.center, faction.startPosition) < Utilities.GetDistance(b.center, faction.startPosition) ? a : b);
                }
            }

            return null;
        }

        public ManagerTyp GetManagerTyp()
        {
            return managerTyp;
        }

        /// <summary>
        /// Shifts a door by 3 on x and 5 on y to give the defenders' target point; values near
        /// 65535 wrap on the ushort cast.
        /// </summary>
        public static Coord AddDoorOffset(Coord door)
        {
            return new Coord((ushort)(door.x + 3), (ushort)(door.y + 5));
        }
    }
}
