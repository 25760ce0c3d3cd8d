/*
 * Mirrors one 0x2E0-byte economy sector record byte for byte, so game memory can be read through
 * it directly. Each field sits at a fixed offset, and each of the three per-item arrays is 0x24
 * bytes indexed by ItemType.
 */
using System.Runtime.InteropServices;

namespace settlers_ai.s3.api
{
    [StructLayout(LayoutKind.Explicit, Pack = 4, Size = 0x2E0)]
    public struct EcoSector
    {
        [FieldOffset(0x000)]
        public sbyte owningPlayer;

        [FieldOffset(0x21A)]
        private unsafe fixed byte isStorageEnabledByItemType[0x24];
        /// <summary>
        /// 0x18A + 0x24 = 0x1AE, so this array ends exactly where the percentage array begins.
        /// </summary>
        [FieldOffset(0x18A)]
        private unsafe fixed byte fixedAmountProductionByItemType[0x24];
        [FieldOffset(0x1AE)]
        private unsafe fixed byte percentageProductionByItemType[0x24];
        [FieldOffset(0x23E)]
        public byte numCarrierPercentage;
        [FieldOffset(0x23F)]
        public byte numDiggerPercentage;
        [FieldOffset(0x240)]
        public byte numBuilderPercentage;
        [FieldOffset(0x241)]
        public byte isAutomaticRecruitingEnabled;
        [FieldOffset(0x242)]
        public byte numSwordsToRecruit;
        [FieldOffset(0x243)]
        public byte numBowsToRecruit;
        [FieldOffset(0x244)]
        public byte numSpearsToRecruit;

        /// <summary>
        /// The fixed number of items of this type still ordered for production in this sector.
        /// </summary>
        public unsafe int GetOutstandingProductionCount(ItemType itemType)
        {
            // Fixed buffers are not bounds-checked, so the item type's value must be below 0x24.
            // The stored byte limits the count to 0 to 255.
            return fixedAmountProductionByItemType[(int)itemType];
        }

        public bool IsDefined()
        {
            return !(owningPlayer == -1);
        }
    }
}
