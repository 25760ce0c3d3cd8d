using System;
using System.Collections.Generic;

namespace settlers_ai.s3
{
    /// <summary>
    /// Describes one field of the 12x12 grid overlayer the map. This can be used to quickly estimate the characteristics
    /// of an area
    /// </summary>
    public class MapField
    {
        /// <summary>
        /// Coordinates are in detailed map tile units, so several fine tiles fall into one field of
        /// the coarse grid.
        /// </summary>
        public UInt16 startX;
        public UInt16 startY;
        /// <summary>
        /// The center is stored next to the start so distance checks can use it without recomputing
        /// it from the field size.
        /// </summary>
        public UInt16 centerX;
        public UInt16 centerY;

        /// <summary>Counts the number of stones on this map tile. Maximal 30 stones are supported per tile (detailed
        /// data does not differentiate beyond 30)</summary>
        public UInt16 numStones;

        /// <summary>Counts the number of trees on this map tile. Maximal 30 trees are supported per tile (detailed data
        /// does not differentiate beyond 30)</summary>
        public UInt16 numTrees;

        /// <summary>Summarizes the resources available on this tile. Maximal 30 resources are supported per tile (detailed
        /// data does not differentiate beyond 30)</summary>
        public Dictionary<api.ResourceType, UInt32> numResources;

        /// <summary>
        /// Tracks which players own settler and building entities on this map tile. This information can be used to
        /// identify critical and conquered fields. Note that resources are not tracked.
        /// </summary>
        public HashSet<sbyte> owners;

        /// <summary>The list of building indices on this map tile</summary>
        public List<UInt16> buildingIndices;

        /// <summary>The list of settler indices on this map tile</summary>
        public List<UInt16> settlerIndices;

        /// <summary>The list of resource pile indices on this map tile</summary>
        public List<UInt16> pileIndices;

        /// <summary>set to false initially, then true onces we detected water on this field</summary>
        public bool hasWater;

        /// <summary>Initialize a new map field. It has no owners and no resources</summary>
        /// <param name="startX">the left boundary, in detailed map tile coordinates</param>
        /// <param name="startY">the upper boundary, in detailed map tile coordinates</param>
        /// <param name="centerX">the center on max x-axis, in detailed map tile coordinates</param>
        /// <param name="centerY">the center on max y-axis, in detailed map tile coordinates</param>
        public MapField(UInt16 startX, UInt16 startY, UInt16 centerX, UInt16 centerY)
        {
            this.startX = startX;
            this.startY = startY;
            this.centerX = centerX;
            this.centerY = centerY;

            // Stone and tree counts start at zero and are only meaningful up to 30, because the
            // detailed data does not distinguish higher counts.
            this.numStones = 0;
            this.numTrees = 0;
            // All collections are created empty here so callers can add entries without null
            // checks.
            this.owners = new HashSet<sbyte>();
            this.buildingIndices = new List<UInt16>();
            this.settlerIndices = new List<UInt16>();
            this.pileIndices = new List<UInt16>();
            // A resource type missing from this dictionary means none of it was counted on this
            // field.
            this.numResources = new Dictionary<api.ResourceType, UInt32>();
            // Water is only ever set once detected, so a false value can also mean the field was
            // not scanned yet.
            this.hasWater = false;
        }
    }
}
