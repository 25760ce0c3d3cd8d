/*
 * Finds soldier settlers that have not moved between periodic checks and reissues a move order for
 * them. Run is called repeatedly, and only every checkInterval-th call scans all settler indices.
 * For each qualifying soldier, the scan compares the current coordinate with the one stored in
 * previousPositions at the last scan, then stores the new one. A soldier that moved by less than
 * one is passed to MoveSoldier, which orders CPU-owned soldiers in certain states to the target
 * from FindNewTargetPosition. The static status array turns the check on or off by owning player
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using static settlers_ai.services.VirtualHealthService;
using Coord = settlers_ai.s3.api.Coord;

namespace settlers_ai.services
{

    internal class AntiStuckService : IService
    {
        /// <summary>
        /// Counts Run calls. With checkInterval at 100, calls 100, 200, 300 and so on trigger a
        /// scan.
        /// </summary>
        private int tickCounter = 0;
        private readonly string className = nameof(AntiStuckService);
        /// <summary>
        /// Holds the position recorded at the previous scan for each settler index. An entry is
        /// dropped only once the settler is unowned or has zero health.
        /// </summary>
        private Dictionary<long, SettlerIdentification> previousPositions = new Dictionary<long, SettlerIdentification>();
        private int checkInterval = 100; // Check every 100 ticks
        /// <summary>
        /// Indexed directly by owningPlayerIndex, and a false entry skips that player's soldiers.
        /// It is static and shared by all instances, and the constructor sets all 21 flags back to
        /// true.
        /// </summary>
        public static bool[] status = new bool[] { true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };

        public AntiStuckService()
        {
            status = new bool[] { true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true, true };
        }

        public bool Run()
        {




            GameData.Instance.logger.Log(-1, className, className);
            tickCounter++;
            if (tickCounter % checkInterval == 0)
            {

                // The upper bound is inclusive, so GetMaxSettlerIndex itself is scanned.
                for (int settlerIndex = 0; settlerIndex <= GameData.Instance.settlerFunctions.GetMaxSettlerIndex(); settlerIndex++)
                {
                    Settler settler = GameData.Instance.settlerFunctions.GetSettler(settlerIndex);

                    GameData.Instance.logger.Log(-1, className, "AntiStuckService check faction:" + settler.owningPlayerIndex + " have:" + GameData.Instance.factions.Length) ;
                    
                    // The conditions short-circuit in order, so owningPlayerIndex is checked
                    // against -1 before it indexes factions and status.
                    if (settler.owningPlayerIndex != -1 && settler.healthPoints != 0
                        && GameData.Instance.factions[settler.owningPlayerIndex] != null &&
                        status[settler.owningPlayerIndex] &&
                        SettlerService.settlerSoldierTypeList.Contains(settler.type)
                        && SettlerService.settlerSoldierStateTypeList.Contains(settler.currentState))
                    {
                        Coord currentPosition = new Coord(settler.currentCoord.x, settler.currentCoord.y);
                        // A soldier seen for the first time has nothing to compare with, so it is
                        // only recorded and can be flagged at the next scan at the earliest.
                        if (previousPositions.ContainsKey(settlerIndex))
                        {
                            Coord previousPosition = previousPositions[settlerIndex].position;
                            if (currentPosition.DistanceTo(previousPosition) < 1)
                            {
                                // Settler is stuck, take action (e.g., send to a new target position)
                                MoveSoldier(settler, settlerIndex);
                            }
                        }
                        // Recorded whether or not a move was ordered, so the next comparison uses
                        // this scan's position.
                        previousPositions[settlerIndex] = new SettlerIdentification(settlerIndex, settler.type, settler.owningPlayerIndex, currentPosition, settler.race, settler.healthPoints);
                    }
                    else
                    {
                        // An owned, living settler that stops qualifying keeps its old entry and
                        // is later compared against that older position.
                        if (settler.owningPlayerIndex == -1 || settler.healthPoints == 0)
                        {
                            //settler is dead
                            if (previousPositions.ContainsKey(settlerIndex))
                            {
                                previousPositions.Remove(settlerIndex);
                            }
                        }
                    }
                }

            }
            GameData.Instance.logger.Log(-1, className, className + " EXIT");
            return true;
        }

        public ServiceTyp GetServiceTyp()
        {
            return ServiceTyp.ANTI_STUCK_SERVICE;
        }

        private void MoveSoldier(Settler settler, int settlerIndex)
        {

            Coord newTargetPosition = FindNewTargetPosition(settler);

            // Only these three states get a new order, although the caller accepts every state in
            // settlerSoldierStateTypeList.
            if (settler.currentState == (int)SettlerState.SOLDIER_DEFAULT_MOVING_STATE ||
                settler.currentState == (int)SettlerState.SOLDIER_IDLE_STATE ||
                settler.currentState == (int)SettlerState.SOLDIER_ATTACKING_UNIT_IN_TOWER)
            {
                if (GameData.Instance.playerFunctions.IsCpuPlayer(settler.owningPlayerIndex))
                {
                    GameData.Instance.gameApi.MoveSettler(settlerIndex, newTargetPosition.x, newTargetPosition.y, MoveMode.DEFAULT, true);
                }
            }
        }

        private Coord FindNewTargetPosition(Settler settler)
        {
            // Builds a new Coord from the settler's current coordinates, so the move order targets
            // the spot the soldier already occupies.
            return new Coord(settler.currentCoord.x, settler.currentCoord.y);
        }
    }
}
