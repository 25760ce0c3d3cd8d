/*
 * Eight Asian spells with explicit values 0 to 7, declared from 7 down to 0.
 */
namespace settlers_ai.s3.api
{
    public enum AsiaSpells
    {
        RUSHED_REINFORCEMENTS = 7,
        THE_SAMURAI_SWORD = 6,
        CHIH_YUS_SHIELD = 5,
        STONE_TO_IRON = 4,
        HEAVENLY_GIFTS = 3,
        FLOOD_OF_FISH = 2,
        STONE_CURSE = 1,
        MELTING_SNOW = 0,
    }
}
