/*
 * Two building variants, numbered 0 and 1 by declaration order.
 */
namespace settlers_ai.functions
{
    public enum BuildingVariant
    {
        Variant1,
        Variant2,
    }
}
