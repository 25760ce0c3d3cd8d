/*
 * Supplies, for each race, ordered lists of tool item types in three sets: a basic list, a
 * construction list and a repeat list. Each public getter switches on the race and calls that
 * race's private builder. The builder makes a new LinkedList on every call, so callers own what
 * they get and may consume it. An unknown race, including Random, is logged with player index -1
 * because no faction is passed, and it gets the Roman list. Most builders return empty lists; only
 * the Asia construction list and the four repeat lists carry entries.
 */
using System.Collections.Generic;
using settlers_ai.s3.api;

namespace settlers_ai.functions
{
    internal static class ToolLists
    {
        /// <summary>
        /// Tag passed as the class name in every log line this class writes.
        /// </summary>
        private static string className = "ToolLists";

        /// <summary>
        /// Every race's basic list is empty, and so is the Roman fallback, so this always returns
        /// an empty list whatever race is passed.
        /// </summary>
        public static LinkedList<ItemType> GetBasicConstructionList(Race race)
        {
            switch (race)
            {
                case Race.Asia:
                    return GetBasicConstructionAsia();
                case Race.Egypt:
                    return GetBasicConstructionEgypt();
                case Race.Amazon:
                    return GetBasicConstructionAmazon();
                case Race.Roman:
                    return GetBasicConstructionRoman();
                // Race.Random has no case of its own, so it lands here along with any other value.
                default:
                    GameData.Instance.logger.Log(
                        -1,
                        className,
                        "BuildingLists GetBasicConstructionList: race not implemented: " + race);
                    return GetBasicConstructionRoman();
            }
        }

        private static LinkedList<ItemType> GetBasicConstructionAmazon()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        private static LinkedList<ItemType> GetBasicConstructionAsia()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        private static LinkedList<ItemType> GetBasicConstructionEgypt()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        private static LinkedList<ItemType> GetBasicConstructionRoman()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        /// <summary>
        /// Only Asia gets entries here, Ax followed by Hammer. Every other race, and the Roman
        /// fallback, gives an empty list.
        /// </summary>
        public static LinkedList<ItemType> GetConstructionList(Race race)
        {
            switch (race)
            {
                case Race.Asia:
                    return GetConstructionAsia();
                case Race.Egypt:
                    return GetConstructionEgypt();
                case Race.Amazon:
                    return GetConstructionAmazon();
                case Race.Roman:
                    return GetConstructionRoman();
                // Same fallback as the other getters: log with player index -1, then return the
                // empty Roman construction list.
                default:
                    GameData.Instance.logger.Log(
                        -1,
                        className,
                        "BuildingLists GetBasicConstructionList: race not implemented: " + race);
                    return GetConstructionRoman();
            }
        }

        private static LinkedList<ItemType> GetConstructionAsia()
        {
            var queue = new LinkedList<ItemType>();
            queue.AddLast(ItemType.Ax);
            queue.AddLast(ItemType.Hammer);
            return queue;
        }

        private static LinkedList<ItemType> GetConstructionEgypt()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        private static LinkedList<ItemType> GetConstructionAmazon()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        private static LinkedList<ItemType> GetConstructionRoman()
        {
            var queue = new LinkedList<ItemType>();
            return queue;
        }

        /// <summary>
        /// Roman, Egypt and Asia return the same 13 items, and Amazon returns 22. Every call builds
        /// a fresh list, so a caller that empties one and asks again gets the full sequence back.
        /// </summary>
        public static LinkedList<ItemType> GetConstructionRepeatList(Race race)
        {
            switch (race)
            {
                case Race.Asia:
                    return GetConstructionRepeatAsia();
                case Race.Egypt:
                    return GetConstructionRepeatEgypt();
                case Race.Amazon:
                    return GetConstructionRepeatAmazon();
                case Race.Roman:
                    return GetConstructionRepeatRoman();
                default:
                    GameData.Instance.logger.Log(
                        -1,
                        className,
                        "BuildingLists GetBasicConstructionList: race not implemented: " + race);
                    return GetConstructionRepeatRoman();
            }
        }

        /// <summary>
        /// Three Scythes, then three groups of Pickaxe, Pickaxe, Hammer, then one Ax. That makes 3
        /// + 9 + 1 = 13 items: 6 Pickaxes, 3 Hammers, 3 Scythes and 1 Ax.
        /// </summary>
        private static LinkedList<ItemType> GetConstructionRepeatRoman()
        {
            var queue = new LinkedList<ItemType>();
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Ax);
            return queue;
        }

        /// <summary>
        /// Same start and end as the Roman list, but with six Pickaxe, Pickaxe, Hammer groups
        /// instead of three. That makes 3 + 18 + 1 = 22 items, 12 of them Pickaxes and 6 Hammers.
        /// </summary>
        private static LinkedList<ItemType> GetConstructionRepeatAmazon()
        {
            var queue = new LinkedList<ItemType>();
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Ax);
            return queue;
        }

        /// <summary>
        /// Matches the Roman and Asia lists item for item. The three are written out separately, so
        /// changing one race's sequence does not change the others.
        /// </summary>
        private static LinkedList<ItemType> GetConstructionRepeatEgypt()
        {
            var queue = new LinkedList<ItemType>();
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Ax);
            return queue;
        }

        /// <summary>
        /// Same 13 items as Roman and Egypt, ending in a single Ax.
        /// </summary>
        private static LinkedList<ItemType> GetConstructionRepeatAsia()
        {
            var queue = new LinkedList<ItemType>();
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Scythe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Pickaxe);
            queue.AddLast(ItemType.Hammer);
            queue.AddLast(ItemType.Ax);
            return queue;
        }
    }
}
