/*
 * Gives settlers a pool of extra health that is fed into their real health points over successive
 * Run calls. AddVirtualHealthForSettler stores a snapshot of the settler and its pool in the
 * shared static currentVirtualHealths dictionary. Each Run then tops healthPoints up toward 255
 * from that pool, writing through ScriptService.gameDataApi. Run drops an entry once its pool is
 * used up or hasChanged reports the settler as changed. getRemainingExtraHealth reads the
 * remaining pool.
 */
using System;
using System.Collections.Generic;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;

namespace settlers_ai.services
{
    unsafe public class VirtualHealthService : IService
    {
        public static readonly String className = nameof(VirtualHealthService);
        /// <summary>
        /// Used only to read gameTick for logging; settler reads and writes go through
        /// ScriptService.gameDataApi.
        /// </summary>
        private GameDataApi* gameDataApi;

        public static Dictionary<int, SettlerIdentification> currentVirtualHealths = new Dictionary<int, SettlerIdentification>();

        public VirtualHealthService(GameDataApi* gameDataApi)
        {
            this.gameDataApi = gameDataApi;
        }

        public bool Run()
        {
            int performedOps = 0;
            int removedOps = 0;
            GameData.Instance.logger.Log(-1, className, "==========================TICK==" + (*gameDataApi).gameTick + "==============================================");


            GameData.Instance.logger.Log(-1, className, "==========================Enter VHS============================================");
            // Keys are collected here and removed after the loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<int> toRemove = new List<int>();
            foreach (var settlerEntry in currentVirtualHealths)
            {
                int settlerIndex = settlerEntry.Key;
                Settler settler = (*ScriptService.gameDataApi).settlers[settlerIndex];
                if (settlerEntry.Value.hasChanged(settler))
                {
                    toRemove.Add(settlerIndex);
                    removedOps++;
                }
                else
                {
                    // Health tops out at 255, so the request is the room that is left. For
                    // example, health 200 with a pool of 100 requests 55, which raises health to
                    // 255 and leaves 45 in the pool.
                    int requestedExtraHealth = 255 - settler.healthPoints;
                    // When the pool cannot fill the room, all of it is spent. For example, health
                    // 100 with a pool of 30 requests 155, which is cut to 30 and raises health to
                    // 130. The pool then ends at or below zero, so the entry is removed.
                    if (requestedExtraHealth > settlerEntry.Value.virtualHP)
                    {
                        requestedExtraHealth = settlerEntry.Value.virtualHP;
                        settlerEntry.Value.virtualHP = 0;
                    }
                    if(requestedExtraHealth <= 0)
                    {
                        requestedExtraHealth = 0;
                    }
                    if (requestedExtraHealth > 0)
                    {
                        (*ScriptService.gameDataApi).settlers[settlerIndex].healthPoints += (byte)requestedExtraHealth; //new life
                        settlerEntry.Value.virtualHP -= requestedExtraHealth;
                        GameData.Instance.logger.Log(-1, className, "Remaining Health for Settler:" + (settler.healthPoints + " (+" + settlerEntry.Value.virtualHP + ")"));
                        
                        if (settlerEntry.Value.virtualHP <= 0)
                        {
                            removedOps++;
                            toRemove.Add(settlerIndex);
                        }
                        performedOps++;
                    }
                }
            }

            foreach(int key in toRemove)
            {
                currentVirtualHealths.Remove(key);
            }
            GameData.Instance.logger.Log(-1, className, "==========================Exit VHS Operations: " + performedOps + " of possible: " + currentVirtualHealths.Count + " removed:"+removedOps+"============================================");
            return true;
        }

        public ServiceTyp GetServiceTyp()
        {
            return ServiceTyp.VIRTUAL_HEALTH_SERVICE;
        }
        public static void AddVirtualHealthForSettler(int settlerIndex, int remainingExtraVirtualHealth)
        {
            // maxSettlerIndex is itself a valid index; anything outside that range is ignored.
            if (settlerIndex < 0 || settlerIndex > (*ScriptService.gameDataApi).maxSettlerIndex)
                return;
            Settler settler = (*ScriptService.gameDataApi).settlers[settlerIndex];
            if(settler.owningPlayerIndex == -1) 
                return;
            // This snapshot is what Run later checks with hasChanged.
            SettlerIdentification settlerIdentification = new SettlerIdentification(settlerIndex, settler.type, settler.owningPlayerIndex, settler.currentCoord, settler.race, settler.healthPoints);
            settlerIdentification.virtualHP = remainingExtraVirtualHealth;
            // Replaces any existing pool for this settler instead of adding to it.
            currentVirtualHealths[settlerIndex] = settlerIdentification;
        }

        public static int getRemainingExtraHealth(int settlerIndex)
        {
            if(currentVirtualHealths.ContainsKey(settlerIndex)) {
                return currentVirtualHealths[settlerIndex].virtualHP;
            }
            // A settler without an entry reports zero extra health.
            return 0;
        }
    }
}
