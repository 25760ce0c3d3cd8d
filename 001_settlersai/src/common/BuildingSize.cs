/*
 * Turns a building's map position into the set of tiles it covers and its door tile, using
 * per-type, per-race offset tables from BuildingSizeCoords. GetCoords joins the digger,
 * surrounding and space offsets with the origin, and the HashSet drops tiles that appear in more
 * than one table.
 */
using System.Collections.Generic;
using settlers_ai.s3.api;

namespace settlers_ai.common
{
    static class BuildingSize
    {
        public static HashSet<Coord> GetCoords(Coord buildingCoord, BuildingType buildingType, Race race)
        {
            HashSet<Coord> resultCoords = new HashSet<Coord>();

            resultCoords.Add(buildingCoord);

            BuildingSizeData bsData = BuildingSizeCoords.bsData.Find(b => b.buildingType == buildingType && b.race == race);

            // With no table entry for this type and race, only the building's own tile is
            // returned.
            if (bsData.IsEmpty())
            {
                return resultCoords;
            }

            List<RadiusOffset> spaceCoords = bsData.spaceOffsets;
            List<RadiusOffset> surroundingCoords = bsData.surroundingOffsets;

            

            foreach (RadiusOffset offset in bsData.diggerOffsets)
            {
                int resX = buildingCoord.x + offset.x;
                int resY = buildingCoord.y + offset.y;
                // Offsets are added in int and cast to ushort, so a sum below 0 wraps to a large
                // coordinate.
                resultCoords.Add(new Coord((ushort)resX, (ushort)resY));
            }

            foreach (RadiusOffset offset in surroundingCoords)
            {
                int resX = buildingCoord.x + offset.x;
                int resY = buildingCoord.y + offset.y;

                resultCoords.Add(new Coord((ushort)resX, (ushort)resY));
            }

            foreach (RadiusOffset offset in spaceCoords)
            {
                int resX = buildingCoord.x + offset.x;
                int resY = buildingCoord.y + offset.y;

                resultCoords.Add(new Coord((ushort)resX, (ushort)resY));
            }

            return resultCoords;
        }

        /// <summary>
        /// Adds the door offset for the type and race to the given position.
        /// </summary>
        public static Coord GetDoorCoord(ushort x, ushort y, BuildingType buildingType, Race race)
        {
            BuildingSizeData bsData = BuildingSizeCoords.bsData.Find(b => b.buildingType == buildingType && b.race == race);

            RadiusOffset doorOffset = bsData.doorOffset;
            return new Coord((ushort)(x + doorOffset.x), (ushort)(y + doorOffset.y));
        }
    }
}
