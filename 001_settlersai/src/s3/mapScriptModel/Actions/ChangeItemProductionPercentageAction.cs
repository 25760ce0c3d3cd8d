/*
 * Sets a production share for one item type in every defined eco sector owned by a player, or in
 * all defined sectors when the player number stands for any player. parse converts a percentage
 * into a value on a scale of 16. execute walks the sector array and calls
 * gameApi.ChangeItemProductionPercentage with the sector index, the item's integer value and that
 * scaled value.
 */
using settlers_ai.common;
using System;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeItemProductionPercentageAction : ScriptActionBase
    {
        PlayerNumber player;
        ItemType itemType;
        int result;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_PRODUCTION_PERCENTAGE];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = parameterString.Split(';');
                this.player = new PlayerNumber(sParts[0]);
                this.itemType = (ItemType)Enum.Parse(typeof(ItemType), sParts[1]);
                // The percent sign is optional. The value is mapped onto a 0 to 16 scale and
                // truncated: "50%" gives 8, "100" gives 16, and "33%" gives 5.28, so 5.
                this.result = (int)((float.Parse(sParts[2].Replace("%", "")) / 100f) * 16);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + this.isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        public override bool execute()
        {
            // Visits indexes 0 through maxEcoSectorIndex inclusive and acts only on sectors that
            // report IsDefined.
            for (int i = 0; i <= ScriptService.gameDataApi->maxEcoSectorIndex; i++)
            {
                EcoSector* ecoSector = &(ScriptService.gameDataApi->ecoSectors[i]);
                if (ecoSector->IsDefined())
                {
                    // anyPlayer bypasses the owner check, so every defined sector is changed.
                    if (ecoSector->owningPlayer == this.player.playerIndex || player.anyPlayer)
                    {

                        GameData.Instance.logger.Log(-1, ScriptService.className, "change item production percentage: ecoSector:" + i + "item:" + this.itemType + " amount:" + result + " playerindex:" + this.player.playerIndex);
                        GameData.Instance.gameApi.ChangeItemProductionPercentage(i, (int)this.itemType, this.result);
                    }
                }
            }
            return true;
        }

    }
}
