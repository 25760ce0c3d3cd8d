/*
 * Sets a production count for one item type in every defined eco sector owned by a player, or in
 * every defined sector when the player number stands for any player. parse reads the player, the
 * item type name and a number. execute walks the sector array and calls
 * gameApi.ChangeItemProductionCount with the sector index, the item's integer value and the count.
 */
using settlers_ai.common;
using System;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public unsafe class ChangeItemProductionCountAction : ScriptActionBase
    {
        PlayerNumber player;
        ItemType itemType;
        int result;
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CHANGE_ITEM_PRODUCTION_COUNT];
        }

        public override bool parse(string parameterString)
        {
            try
            {
                var sParts = parameterString.Split(';');
                this.player = new PlayerNumber(sParts[0]);
                this.itemType = (ItemType)Enum.Parse(typeof(ItemType), sParts[1]);
                // The number is parsed as a float and then cast, which truncates toward zero:
                // "3.7" becomes 3 and "-1.5" becomes -1.
                this.result = (int)float.Parse(sParts[2]);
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
            // The bound is inclusive, so maxEcoSectorIndex itself is visited. Sectors whose
            // IsDefined returns false are skipped.
            for (int i = 0; i <= ScriptService.gameDataApi->maxEcoSectorIndex; i++)
            {
                EcoSector* ecoSector = &(ScriptService.gameDataApi->ecoSectors[i]);
                if (ecoSector->IsDefined())
                {
                    // With anyPlayer set, the owner test is bypassed and every defined sector gets
                    // the call.
                    if (ecoSector->owningPlayer == this.player.playerIndex || player.anyPlayer)
                    {

                        GameData.Instance.logger.Log(-1, ScriptService.className, "change item production Count: ecoSector:" + i + "item:" + this.itemType + " amount:" + result + " playerindex:" + this.player.playerIndex); 
                        GameData.Instance.gameApi.ChangeItemProductionCount(i, (int)this.itemType, this.result);
                    }
                }
            }
            return true;
        }

    }
}
