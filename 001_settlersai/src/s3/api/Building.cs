using System.Runtime.InteropServices;

namespace settlers_ai.s3.api
{
    /// <summary>
    /// Represents a building constructed by a player in the game.
    /// Buildings can be in various construction states and may employ settlers
    /// or military personnel depending on their type.
    /// </summary>
    // Explicit layout with the structure size of 58 bytes
    [StructLayout(LayoutKind.Explicit, Pack = 4, Size = 58)]
    public struct Building
    {
        /// <summary>Owning player index (0-7), -1 if not owned by any player</summary>
        [FieldOffset(0)] public sbyte owningPlayerIndex;

        // Location fields
        /// <summary>Main center coordinate of the building (X,Y position)</summary>
        [FieldOffset(2)] public Coord center;

        // General building properties
        /// <summary>Building type - determines base functionality</summary>
        [FieldOffset(6), MarshalAs(UnmanagedType.U1)]
        public BuildingType type;
        /// <summary>
        /// Bytes 6 and 7 are each read as a single byte, so the enum values must fit in one byte.
        /// </summary>
        [FieldOffset(7), MarshalAs(UnmanagedType.U1)]
        public Race race;

        // Construction information fields
        [FieldOffset(8)] public ushort workerSettlerIndex; // Index of the settler who is working on the building
        /// <summary>
        /// 65535,65535 is the marker for having no usable door, so compare against it before
        /// pathing to the entrance.
        /// </summary>
        [FieldOffset(10)] public Coord door; // Door/entrance coordinate (may be 65535,65535 if not accessible)
        /// <summary>
        /// The X value is at offset 14 and the Y value at offset 20. They are not adjacent, so they
        /// cannot be read as one Coord.
        /// </summary>
        [FieldOffset(14)] private ushort workCenterXUnderConstruction; // makes only sense if building is under construction
        [FieldOffset(20)] private ushort workCenterYUnderConstruction; // makes only sense if building is under construction
        /// <summary>
        /// This field and numAssignedSwords share byte 25, so writing either one changes the other.
        /// The type decides which reading applies.
        /// </summary>
        [FieldOffset(25)] public byte remainingSettlers; // Remaining settlers (for houses) or assigned sword men (for towers/fortress)
        [FieldOffset(25)] public byte numAssignedSwords;
        [FieldOffset(26)] public byte numRequestedSwords;
        [FieldOffset(27)] public byte numAssignedBows;

        [FieldOffset(28)] public byte numRequestedBows;
        // [FieldOffset(29)] UNKNOWN
        // [FieldOffset(30)] UNKNOWN
        [FieldOffset(31)] public byte numAssignedSpears;
        [FieldOffset(32)] public byte numRequestedSpears;
        /// <summary>
        /// Both the resource and garrison getters switch on this state byte.
        /// </summary>
        [FieldOffset(33), MarshalAs(UnmanagedType.U1)] public ConstructionState constructionState;

        // [FieldOffset(34)] UNKNOWN
        // [FieldOffset(38)] UNKNOWN
        // [FieldOffset(42)] UNKNOWN
        // [FieldOffset(46)] UNKNOWN

        [FieldOffset(48)] private Coord workCenter; // The center of the building's safe working radius (may be 65535,65535 if not applicable)
        // [FieldOffset(52)] UNKNOWN
        [FieldOffset(50)] private ushort constructionPriority;
        
        /// <summary>
        /// Determines if this building structure contains valid data
        /// </summary>
        /// <returns>True if the building data is defined and valid, false if empty/uninitialized</returns>
        public bool IsDefined()
        {
            // An owner value of -1 marks an empty slot. Every other value, including any outside
            // 0-7, counts as defined.
            return owningPlayerIndex != -1;
        }

        /// <summary>
        /// Gets the number of assigned sword men in a military building (tower or fortress)
        /// </summary>
        /// <returns>Number of assigned swords (0-3) or -1 if not applicable for this building type</returns>
        public int getNumAssignedSwords()
        {
            // A -1 result separates "not a military building" from a real count of 0. Callers must
            // check for it before doing arithmetic.
            if (BuildingType.SmallTower == type || BuildingType.BigTower == type || BuildingType.Fortress == type)
            {
                return numAssignedSwords;
            }
            return -1;
        }

        /// <summary>
        /// Gets the number of assigned bow men in a military building
        /// </summary>
        /// <returns>Number of assigned bows (0-3) or -1 if not applicable for this building type</returns>
        public int getNumAssignedBows()
        {
            if (BuildingType.SmallTower == type || BuildingType.BigTower == type || BuildingType.Fortress == type)
            {
                return numAssignedBows;
            }
            return -1;
        }

        /// <summary>
        /// Gets the number of assigned spear men in a military building
        /// </summary>
        /// <returns>Number of assigned spears (0-3) or -1 if not applicable for this building type</returns>
        public int getNumAssignedSpears()
        {
            if (BuildingType.SmallTower == type || BuildingType.BigTower == type || BuildingType.Fortress == type)
            {
                return numAssignedSpears;
            }
            return -1;
        }

        /// <summary>
        /// Gets the number of requested sword men in a military building
        /// </summary>
        /// <returns>Number of requested swords (0-3) or -1 if not applicable for this building type</returns>
        public int getNumRequestedSwords()
        {
            if (BuildingType.SmallTower == type || BuildingType.BigTower == type || BuildingType.Fortress == type)
            {
                return numRequestedSwords;
            }

            return -1;
        }

        /// <summary>
        /// Gets the number of requested bow men in a military building
        /// </summary>
        /// <returns>Number of requested bows (0-3) or -1 if not applicable for this building type</returns>
        public int getNumRequestedBows()
        {
            if (BuildingType.SmallTower == type || BuildingType.BigTower == type || BuildingType.Fortress == type)
            {
                return numRequestedBows;
            }

            return -1;
        }

        /// <summary>
        /// Gets the number of requested spear men in a military building
        /// </summary>
        /// <returns>Number of requested spears (0-3) or -1 if not applicable for this building type</returns>
        public int getNumRequestedSpears()
        {
            if (BuildingType.SmallTower == type || BuildingType.BigTower == type || BuildingType.Fortress == type)
            {
                return numRequestedSpears;
            }

            return -1;
        }

        public int getNumRequestedStones()
        {
            if (constructionState == ConstructionState.Completed)
            {
                return -1;
            }

            // Before the building is Built, byte 26 holds the stone count that is still needed.
            // Once it is Built, the same byte holds requested sword men.
            return numRequestedSwords;
        }

        public int getNumRequestedWood()
        {
            if (constructionState == ConstructionState.Completed)
            {
                return -1;
            }

            // Before the building is Built, byte 28 holds the wood count that is still needed.
            // Once it is Built, the same byte holds requested bow men.
            return numRequestedBows;
        }

        public bool HasWorkArea()
        {
            // Only these types report a work area. GetWorkCenter still returns a coordinate for
            // every other type too.
            return type == BuildingType.WoodCutter || type == BuildingType.Waterwork || type == BuildingType.Winery ||
                type == BuildingType.Fishery || type == BuildingType.RiceFarm || type == BuildingType.Farm ||
                type == BuildingType.Forester || type == BuildingType.StoneCutter || type == BuildingType.Apiary;
        }

        /// <summary>
        /// Gets the number of remaining settlers in the house
        /// </summary>
        /// <returns>Number of remaining settlers or 0 if not applicable for this building type</returns>
        public byte GetRemainingSettlers()
        {
            // Only houses read byte 25 as settlers. For every other type it is reported as 0, not
            // -1.
            if (BuildingType.LargeHouse == type || BuildingType.MiddleHouse == type || BuildingType.SmallHouse == type)
            {
                return remainingSettlers;
            }
            return 0;
        }

        /// <summary>
        /// Gets the work center coordinate for this building
        /// </summary>
        /// <returns>Work center coordinate (65535,65535 if invalid or not applicable)</returns>
        public Coord GetWorkCenter()
        {
            // The work center is read from different bytes depending on the state. Offset 48
            // applies only once the building is Built. Any other state uses the split fields at
            // offsets 14 and 20.
            if (constructionState == ConstructionState.Completed)
            {
                return workCenter;
            }
            return new Coord(workCenterXUnderConstruction, workCenterYUnderConstruction);
        }

        /// <summary>
        /// Provides a string representation of the building data
        /// </summary>
        /// <returns>String representation including key display information</returns>
        public override string ToString()
        {
            return $"Building - Type: {type}, Owning Player Index: {owningPlayerIndex}, Center: {center}";
        }
    }
}
