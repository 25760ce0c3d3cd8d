/*
 * Eight Amazon spells with explicit values 0 to 7, declared from highest to lowest.
 */
namespace settlers_ai.s3.api
{
    public enum AmazonSpells
    {
        CURSED_ARROWS = 7,
        FREEZE_ENEMY = 6,
        GOLD_TO_STONE = 5,
        HEAVENLY_GIFTS = 4,
        SEND_GOODS = 3,
        CALL_GOODS = 2,
        FOREST_FAVOR = 1,
        REVEAL_MAP = 0,
    }
}
