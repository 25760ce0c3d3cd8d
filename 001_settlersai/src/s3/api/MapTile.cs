using System.Runtime.InteropServices;

namespace settlers_ai.s3.api
{
    /// <summary>
    /// Must match the game's 24-byte tile layout; the offsets are fixed and do not follow
    /// declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24, Pack=4)]
    public unsafe struct MapTile {
        /**
         * If this value is not 0xffff then a settler is referenced on this map
         * field. To get the actual settler data this value must be pass to
         * GameDataApi::getSettler(short).
         * 
         * The index beginns at 0 so the single character is invalid and cannot
         * be used to reference any settler.
         */
        [FieldOffset(0)]
        public ushort settlerIndex;

        /**
         * If this value is not 0xffff and bitmask has building == true, this
         * value reference a Building on this field. To get the actual Building
         * this value must be pass to getBuilding(short).
         *
         * If this value is not 0xffff and bitmask has building == false, this
         * value reference a Pile on this field. To get the actual settler data
         *  this value must be pass to GameDataApi::getPile(short).
         *
         * The index beginns at 0 so the single character is invalid and cannot
         * be used to reference any pile / building.
         */
        [FieldOffset(2)]
        public ushort otherEntityIndex;

        /**
         * This field shows the height of this field.
         * The range of heights you can place buildings in is like this:
         * 16 = 1 second stone floor
         * 17 = 2 second stone floor
         * 18 = 3 second stone floor
         * 4  = high snow
         * 8  = normal snow
         * 20 = low meadow
         * 25 = medium desert
         *
         */
        [FieldOffset(4)]
        public byte height;

        [FieldOffset(6)]
        public byte terrain;

        /**
         * This field represents the object, that is maybe placed on top of this
         * field. Examples for an object are: trees, stone, fatTree, dryTree, gate, ...
         * Some objects can be harvested and this field shows the state of an
         * such object. The entries are implemented as follows for each:
         * - stone     : 127 - (stoneValue). stoneValue ranges from 1..7 so 
         *                   the range of objectId is 120 ... 126. stoneValue
         *                   determines the amount you can harvest from this
         *                   stone and decreases after every harvest until it
         *                   reaches 1. After this you have uninterpretable
         *                   stone values ranging from 120 to 114.
         * - tree      : 67 + (treeValue + 1) / 2. treeValue ranges from 15..1
         *                   so the range of the objectId is 82 down to 75.
         *                   After this the tree object gets replaced by two
         *                   new tree saplings with objectId 67.
         */
        [FieldOffset(7)]
        public byte objectId;

        /** beginns at 0. value 0 refers to no owner.
         * if this value is greater or equal to 20 an invalid site is referenced.
         * You can compare active players with active player functions of
         * GameApi.
         */
        [FieldOffset(8)]
        public sbyte owningPlayerIndex;

        /**
         * Bitmask values
         */
        [FieldOffset(10)]
        public byte bitmask;

        /**
         * As long as there are resources, this int represents the amount of and the type of resources that are left for thees field.
         * The highest 4 bits depends on itemType and the lowest 4 bit represents the amount
         */
        [FieldOffset(17)]
        public byte resources;

        /*
         * If this field has a value different than 0 the value references the eco sector. this is just for information purpose. You can just call static methods of GameDataApi and pass this vlue to
         * this method to get an EcoSector instance populated with the data. note that you can only read data. If you want to change data use GameApi (getGameApi())
         */
        [FieldOffset(20)]
        public ushort ecoSectorIndex;

        /// <summary>
        /// Declared out of order: offset 16 comes just before resources at 17.
        /// </summary>
        [FieldOffset(16)]
        public byte continentIndex;

        /**
         * Returns the Building Index if the field is occupied by a bulidng, otherwise 0 is returned. 
         * Mask with 0x8000 to get the real value
         */

        public ushort getBuildingIndex() {
            // Bit 32 of bitmask tells a building from a pile; an index of 0 is returned as "none".
            if (otherEntityIndex != 0 && ((bitmask & 32) != 0)) //is occopied is 1 - 00100000
            {
                return otherEntityIndex;
            }

            return 0;
        }

        /**
         * Returns the Pile index if the field is occupied by a pile, otherwise 0 is returned. Mask with 0x8000 to get the real value
         */
        public ushort getPileIndex()
        {
            if (otherEntityIndex != 0 && ((bitmask & 32) == 0)) //is occopied is 0 - 11011111
            {
                return otherEntityIndex;
            }
            return 0;
        }

        /**
         *  Returns the type of resource at the given instance as a value from the ResourceType enum.
         */
        public ResourceType getResourceType()
        {
            // The high nibble keeps its shifted position, so ResourceType values are multiples of
            // 16.
            return (ResourceType)(resources & 0xF0);
        }

        /**
        * Returns the amount of resources at the given instance
        */
        public byte getResourceCount()
        {
            return (byte)(resources & 0x0F);
        }

        public bool hasStones()
        {
            // The range is 115..126, wider than the comment's 120..126; getNumStones therefore
            // returns 1..12.
            return objectId >= (int)ObjectIds.StonesStart && objectId <= (int)ObjectIds.StonesEnd;
        }
        public bool hasTree()
        {
            return objectId >= (int)ObjectIds.TreesStart && objectId <= (int)ObjectIds.TreesEnd;
        }
        public ushort getNumStones()
        {
            if (hasStones())
            {
                return (ushort)(127 - objectId);
            }
            return 0;
        }

        /// <summary>
        /// Every terrain byte in 0x60..0x6F counts as river.
        /// </summary>
        public bool IsRiver() { return (terrain & 0xF0) == 0x60; }
    }
}
