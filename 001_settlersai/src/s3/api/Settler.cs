using System.Runtime.InteropServices;

namespace settlers_ai.s3.api
{
    /**
     * Note: the size of this struct has to be 64 bytes! Else we get a memory exception...
     * Also the padding has to be 4.
     */
    [StructLayout(LayoutKind.Explicit, Pack = 4, Size = 64)]
    public struct Settler
    {
        /// <summary>
        /// -1 marks an unused slot, see IsDefined.
        /// </summary>
        [FieldOffset(0)]
        public sbyte owningPlayerIndex;

        [FieldOffset(1)]
        [MarshalAs(UnmanagedType.U1)]
        public SettlerType type;

        [FieldOffset(2)]
        [MarshalAs(UnmanagedType.U1)]
        public Race race;

        /**
         * current health
         */
        [FieldOffset(3)]
        public byte healthPoints;

        [FieldOffset(4)]
        public Coord currentCoord;

        [FieldOffset(36)]
        public Coord targetCoord;

        /// <summary>
        /// current animation
        /// </summary>
        [FieldOffset(14)]
        public ushort currentState;

        /// <summary>
        /// Used via scripts for sheep/cow: (move Sheep 1, 5, 5, 80) the 80 is the workRadiusIndex
        /// </summary>
        [FieldOffset(16)]
        public ushort workRadiusIndex;

        public bool IsDefined()
        {
            return owningPlayerIndex != -1;
        }
    }
}
