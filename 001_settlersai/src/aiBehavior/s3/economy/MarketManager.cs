/*
 * Configures the faction's first market once it is complete, with settings chosen by race. Run
 * works only on every 401st call. It first checks for a completed market; once one is found, each
 * later check reapplies the race's trade settings. Those settings need the market stored by
 * IsMarketBuild.
 */
using System.Linq;
using settlers_ai.s3.api;


namespace settlers_ai.aiBehavior.s3.economy
{
    internal class MarketManager : IManager
    {
        private readonly ManagerTyp managerTyp = ManagerTyp.MARKET_MANAGER;
        private readonly Race race;
        private readonly sbyte playerIndex;
        private bool marketBuild;
        /// <summary>
        /// Set by IsMarketBuild to the first market the game lists; the settings methods read its
        /// center and door.
        /// </summary>
        private Building market;
        private int allreadyChecked = 0;

        public MarketManager(sbyte playerIndex, Race race)
        {
            this.playerIndex = playerIndex;
            this.race = race;
        }

        public ManagerTyp GetManagerTyp()
        {
            return managerTyp;
        }

        public bool Run()
        {
            allreadyChecked++;

            // The counter reaches 401 before the check runs and is then reset, so a check happens
            // once per 401 calls.
            if (allreadyChecked > 400)
            {
                allreadyChecked = 0;

                if (!marketBuild)
                {
                    marketBuild = IsMarketBuild();
                }
                else
                {
                    switch (race)
                    {
                        case Race.Egypt:
                            return SetMarketSettingsEgypt();
                        case Race.Asia:
                            return SetMarketSettingsAsia();
                        default:
                            return SetMarketSettings();
                    }
                }
            }

            // Returns false on every call that does no check, and also on a call that only checks
            // for the market.
            return false;
        }

        private bool IsMarketBuild()
        {
            var marketList = GameData.Instance.buildingFunctions
                .GetBuildingsBy(playerIndex, BuildingType.Market).ToList();

            // Only the first listed market is considered; if it is not yet completed, marketBuild
            // stays false and the check is repeated in the next cycle.
            if (marketList.Any())
            {
                market = marketList.First();
                return market.constructionState.Equals(ConstructionState.Completed);
            }

            return false;
        }

        private bool SetMarketSettingsAsia()
        {
            // Looks the market up by its center; -1 means it was not found, and nothing is
            // changed. The trade target is set to the market's own door. This method and the Egypt
            // one each call ChangeItemTradeCount twice, with 24 as the last argument.
            var buildingId = GameData.Instance.buildingFunctions
                .GetBuildingsIndexBy(playerIndex, BuildingType.Market,
                    new Coord(market.center.x, market.center.y));
            if (buildingId != -1)
            {
                GameData.Instance.gameApi.ChangeTradeSource(buildingId, 1);
                GameData.Instance.gameApi.ChangeTradeTarget(buildingId, market.door.x,
                    market.door.y);

                GameData.Instance.gameApi.ChangeItemTradeCount(buildingId, 2, 24);
                GameData.Instance.gameApi.ChangeItemTradeCount(buildingId, 10, 24);
                return true;
            }

            return false;
        }

        private bool SetMarketSettingsEgypt()
        {
            var buildingId = GameData.Instance.buildingFunctions
                .GetBuildingsIndexBy(playerIndex, BuildingType.Market,
                    new Coord(market.center.x, market.center.y));
            if (buildingId != -1)
            {
                GameData.Instance.gameApi.ChangeTradeSource(buildingId, 1);
                GameData.Instance.gameApi.ChangeTradeTarget(buildingId, market.door.x,
                    market.door.y);

                GameData.Instance.gameApi.ChangeItemTradeCount(buildingId, 8, 24);
                GameData.Instance.gameApi.ChangeItemTradeCount(buildingId, 28, 24);
                return true;
            }

            return false;
        }

        private bool SetMarketSettings()
        {
            var buildingId = GameData.Instance.buildingFunctions
                .GetBuildingsIndexBy(playerIndex, BuildingType.Market,
                    new Coord(market.center.x, market.center.y));
            if (buildingId != -1)
            {
                GameData.Instance.gameApi.ChangeTradeSource(buildingId, 1);
                GameData.Instance.gameApi.ChangeTradeTarget(buildingId, market.door.x,
                    market.door.y);

                // Other races make a single ChangeItemTradeCount call, with 99 as its last
                // argument.
                GameData.Instance.gameApi.ChangeItemTradeCount(buildingId, 10, 99);
                return true;
            }

            return false;
        }
    }
}
