/*
 * Final state for a defeated faction: on the first Do call it logs the defeat and posts a random
 * defeat chat message in the game's active language, and every call returns the same instance.
 */
using settlers_ai.functions;

namespace settlers_ai.aiBehavior.s3.factions.states
{
    public class Dead : IState
    {
        private const string CLASS_NAME = "Dead";
        private bool entry = true;

        private bool Entry(Faction faction)
        {
            GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "Player " + faction.playerIndex + " is dead");
            GameData.Instance.gameApi.AddChatMessage(faction.playerIndex, MessageProvider.GetRandomDefeatMessage(GameData.Instance.gameApi.GetActiveLanguage()));
            entry = false;
            return true;
        }

        public IState Do(Faction faction)
        {
            if (entry && !Entry(faction))
            {
                return new Error();
            }
            // Entry always reports success, so later calls only return this state.
            return this;
        }

        public State GetState()
        {
            return State.DEAD;
        }
    }
}
