/*
 * Top-level container for a map's script extension: version, credits, polygons, conditions,
 * triggers and a game template.
 */
using System;

namespace settlers_ai.s3.mapScriptModel
{
    public class MapExtension
    {
        public int version;
        public String credits;
        public Polygon[] polygons;
        public Condition[] conditions;
        public Trigger[] triggers;
        public GameTemplate template;
    }
}
