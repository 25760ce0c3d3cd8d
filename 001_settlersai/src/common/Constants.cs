/*
 * Fixed integer limits for the AI, grouped as ranges for casting, woodcutter and stonecutter work
 * areas, digging effort, and bow shots by shooter position.
 */
using settlers_ai.s3;
using settlers_ai.s3.api;

namespace settlers_ai.common
{
    static class Constants
    {
        public const int MAX_CAST_RANGE = 24;
        public const int STONECUTTER_WORKINGAREA_RADIUS = 29;
        public const int WOODCUTTER_WORKINGAREA_RADIUS = 29;
        public const int MAX_DIGGING_EFFORT = 10;

        /// <summary>
        /// These are const values, so callers compile the numbers in directly. Changing one takes
        /// effect only in assemblies rebuilt against it.
        /// </summary>
        public const int MAX_BOW_SHOOTING_RANGE_MIN_GROUND = 6;
        public const int MAX_BOW_SHOOTING_RANGE_MAX_GROUND = 13;

        public const int MAX_BOW_SHOOTING_RANGE_MIN_TOWER = 10;
        public const int MAX_BOW_SHOOTING_RANGE_SMALL_OR_BIG_TOWER = 20;
        public const int MAX_BOW_SHOOTING_RANGE_FORTRESS = 23;
    }
}
