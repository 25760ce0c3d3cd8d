/*
 * Sets up an Asia AI faction for one player slot: race Asia, its start position, its peace-time
 * setting, and an Init state over an empty building list.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using System.Collections.Generic;

namespace settlers_ai.aiBehavior.s3.factions
{
    class Asia : Faction
    {
        public Asia(sbyte playerIndex, Coord startPosition, int peaceTimeSetting) : base(playerIndex)
        {
            this.race = Race.Asia;
            this.startPosition = startPosition;
            currentState = new states.Init(new LinkedList<CustomBuilding>());
            this.peaceTimeSetting = peaceTimeSetting;
        }
    }
}
