/*
 * Sets up an AI faction for one player slot, with the race taken from the caller rather than
 * fixed, plus the start position, peace-time setting and an Init state over an empty list.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using System.Collections.Generic;

namespace settlers_ai.aiBehavior.s3.factions
{
    class Roman : Faction
    {
        public Roman(sbyte playerIndex, Race race, Coord startPosition, int peaceTimeSetting) : base(playerIndex)
        {
            this.peaceTimeSetting = peaceTimeSetting;
            this.race = race;
            this.startPosition = startPosition;
            currentState = new states.Init(new LinkedList<CustomBuilding>());
        }
    }
}
