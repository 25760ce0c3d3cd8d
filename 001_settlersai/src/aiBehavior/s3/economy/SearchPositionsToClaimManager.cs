/*
 * Runs a one-time initialization for a faction on its first Run call and reports success on every
 * call.
 */
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;

namespace settlers_ai.aiBehavior.s3.economy
{
    public class SearchPositionsToClaimManager : IManager
    {
        /// <summary>
        /// Set after the first Run so Initialize executes only once per instance.
        /// </summary>
        private bool isInitialized;
        private readonly Faction faction;

        public SearchPositionsToClaimManager(Faction faction)
        {
            this.faction = faction;
        }

        public bool Run()
        {
            if (isInitialized)
            {
                return true;
            }

            Initialize();
            isInitialized = true;
            return true;
        }

        private void Initialize()
        {
        }

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.SEARCH_POSITIONS_TO_CLAIM_MANAGER;
        }
    }
}
