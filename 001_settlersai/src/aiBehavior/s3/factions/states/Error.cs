/*
 * State that does nothing: Do always returns the same instance, so the faction stays in ERROR.
 */
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public class Error : IState
    {
        public IState Do(Faction faction)
        {
            return this;
        }

        public State GetState()
        {
            return State.ERROR;
        }
    }
}
