/*
 * Spends soldier upgrade points for one player or for every player in the game. parse reads the
 * player and a SoldierType name through ScriptFunctions.getParameters. execute calls TryUpgrade
 * for each chosen player index. TryUpgrade splits Any into separate sword, bow and spear attempts.
 * It upgrades a type only when the player has enough points and that type is not ahead of the
 * other two.
 */
using System;
using settlers_ai.aiBehavior;
using settlers_ai.functions;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MakeSoldierUpgradeAction : ScriptActionBase
    {
        private PlayerNumber player;
        private s3.api.SoldierType soldierType;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MAKE_SOLDIER_UPGRADE];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                string[] parameters = ScriptFunctions.getParameters(parameterString);
                player = new PlayerNumber(parameters[0]);
                // Enum.Parse is case-sensitive and also accepts numeric strings. An unknown name
                // throws, and parse returns false.
                soldierType = (s3.api.SoldierType) Enum.Parse(typeof(s3.api.SoldierType), parameters[1]);
            }
            catch (Exception ex)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " +
                                                                          parameterString + " error: " +
                                                                          ex.StackTrace);
                return false;
            }

            return true;
        }

        public override bool execute()
        {
            if (player.anyPlayer)
            {
                // The any-player form covers indexes 0 up to ScriptService.playerCountInGame minus
                // one.
                for (int playerIndex = 0; playerIndex < ScriptService.playerCountInGame; playerIndex++)
                {
                    TryUpgrade(soldierType, playerIndex);
                }
            }
            else
            {
                TryUpgrade(soldierType, player.playerIndex);
            }

            return true;
        }

        private void TryUpgrade(s3.api.SoldierType type, int playerIndex)
        {
            // Any is expanded in the fixed order Swords, Bows, Spears. Each recursive call reads
            // the player's points and upgrade counts afresh before deciding.
            if (type == s3.api.SoldierType.Any)
            {
                TryUpgrade(s3.api.SoldierType.Swords, playerIndex);
                TryUpgrade(s3.api.SoldierType.Bows, playerIndex);
                TryUpgrade(s3.api.SoldierType.Spears, playerIndex);
                return;
            }
            // The player needs availableSoldierUpgradePoints at least equal to
            // requiredSoldierUpgradePointsForNextLevel. With fewer points, nothing is attempted
            // for this type.
            if (GameData.Instance.playerFunctions.GetPlayer(playerIndex).availableSoldierUpgradePoints <
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).requiredSoldierUpgradePointsForNextLevel)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "cant upgrade. not enough points");
                return;
            }


            // A type is upgraded only while its own count is at most 2 and no greater than either
            // of the other counts, which keeps the three lines level. Example: with bows 1, swords
            // 1 and spears 2, a bow upgrade is allowed. A spear upgrade is blocked because 2 is
            // greater than the sword count of 1.
            if (type == s3.api.SoldierType.Bows &&
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeBowUpgrades <= 2
                && GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeBowUpgrades <=
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSwordUpgrades
                && GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeBowUpgrades <=
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSpearUpgrades)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "upgrade bow");
                GameData.Instance.gameApi.MakeSoldierUpgrade(playerIndex, type);
            }

            if (type == s3.api.SoldierType.Spears &&
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSpearUpgrades <= 2
                && GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSpearUpgrades <=
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSwordUpgrades
                && GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSpearUpgrades <=
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeBowUpgrades)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "upgrade spear");
                GameData.Instance.gameApi.MakeSoldierUpgrade(playerIndex, type);
            }

            // type holds a single value, so at most one of these three blocks runs per call.
            if (type == s3.api.SoldierType.Swords &&
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSwordUpgrades <= 2
                && GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSwordUpgrades <=
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeBowUpgrades
                && GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSwordUpgrades <=
                GameData.Instance.playerFunctions.GetPlayer(playerIndex).madeSpearUpgrades)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, "upgrade sword");
                GameData.Instance.gameApi.MakeSoldierUpgrade(playerIndex, type);
            }
        }
    }
}
