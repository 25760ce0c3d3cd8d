/*
 * A state-machine step: Do takes a faction and returns the IState to use next, and GetState
 * returns this state's State tag.
 */
using settlers_ai.aiBehavior.s3;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public enum State
    {
        BASIC_CONSTRUCTION,
        CONSTRUCTION,
        CONSTRUCTION_REPEAT,
        DEAD,
        ERROR,
        INIT,
    }

    public interface IState
    {
        IState Do(Faction faction);
        State GetState();
    }
}
