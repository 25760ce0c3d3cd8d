/*
 * Holds a fixed, shared table that pairs each building code and size letter with a row and column
 * offset, dy and dx, and contains no lookup logic of its own.
 */
using System.Collections.Generic;

namespace settlers_ai.common
{
    internal static partial class BuildingSizeCoords
    {


        /// <summary>
        /// Most codes have one row for each size letter L, M and S; for example, code "ca" with 'M'
        /// gives dy -1 and dx -1. Code "13" has only L and M. Code "0" appears twice, and its last
        /// row leaves size at the char default '\0'. Readonly fixes only the reference, so adding
        /// or removing rows changes the table for every reader.
        /// </summary>
        public static readonly List<BuildingSizeData> bsData = new List<BuildingSizeData>()
        {
            new BuildingSizeData { building_code = "0", size = '0', dy = 0,  dx = 0},
            new BuildingSizeData { building_code = "1", size = 'L', dy = -2, dx = 0},
            new BuildingSizeData { building_code = "1", size = 'M', dy = -1, dx = 0},
            new BuildingSizeData { building_code = "1", size = 'S', dy = 0, dx = 1},
            new BuildingSizeData { building_code = "fr", size = 'L', dy = -2, dx = 0},
            new BuildingSizeData { building_code = "fr", size = 'M', dy = -1, dx = 0},
            new BuildingSizeData { building_code = "fr", size = 'S', dy = 0, dx = 1},
            new BuildingSizeData { building_code = "fr1", size = 'L', dy = -2, dx = 0},
            new BuildingSizeData { building_code = "fr1", size = 'M', dy = -1, dx = 0},
            new BuildingSizeData { building_code = "fr1", size = 'S', dy = 0, dx = 1},
            new BuildingSizeData { building_code = "ca", size = 'L', dy = -1, dx = 0},
            new BuildingSizeData { building_code = "ca", size = 'M', dy = -1, dx = -1},
            new BuildingSizeData { building_code = "ca", size = 'S', dy = 0, dx = 2},
            new BuildingSizeData { building_code = "ca1", size = 'L', dy = -1, dx = 0},
            new BuildingSizeData { building_code = "ca1", size = 'M', dy = -1, dx = -1},
            new BuildingSizeData { building_code = "ca1", size = 'S', dy = 0, dx = 2},
            new BuildingSizeData { building_code = "13", size = 'L', dy = -1, dx = 0},
            new BuildingSizeData { building_code = "13", size = 'M', dy = 0, dx = 1},
            new BuildingSizeData { building_code = "0", dy = 0, dx = 0},
        };
    }
}
