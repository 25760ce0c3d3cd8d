/*
 * An empty class whose only member is a parameterless constructor.
 */
using settlers_ai.aiBehavior.s3.economy;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.factions
{
    public class RomanRusher
    {

        public RomanRusher()
        {
        }
    }
}
