/*
 * Resource kinds for the economy logic, with NOTHING as the default value 0.
 */
namespace settlers_ai.aiBehavior.s3.economy
{
    public enum ImportantResources

    {
        NOTHING,
        STONES,
        WOOD,
        RIVER,
        FISH,
        COAL,
        IRON,
        GOLD,
        GEMS,
        SULFUR,
    }
}
