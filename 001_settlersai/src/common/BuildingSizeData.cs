using System.Collections.Generic;
using settlers_ai.s3.api;

namespace settlers_ai.common
{
    /// <summary>
    /// One row of BuildingSizeCoords: the tiles a building of a type and race takes, as offsets from
    /// its anchor tile. A struct, so that a failed List.Find returns an empty default.
    /// </summary>
    internal struct BuildingSizeData
    {
        public string building_code;
        public char size;
        public int dy, dx;
        public BuildingType buildingType;
        public Race race;
        public List<RadiusOffset> spaceOffsets;
        public List<RadiusOffset> surroundingOffsets;
        public List<RadiusOffset> diggerOffsets;
        public RadiusOffset doorOffset;

        /// <summary>
        /// True when the row lists no offsets at all.
        /// </summary>
        public bool IsEmpty()
        {
            return (spaceOffsets == null || spaceOffsets.Count == 0)
                && (surroundingOffsets == null || surroundingOffsets.Count == 0)
                && (diggerOffsets == null || diggerOffsets.Count == 0);
        }
    }
}
