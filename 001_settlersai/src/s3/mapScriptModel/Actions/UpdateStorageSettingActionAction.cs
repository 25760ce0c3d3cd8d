/*
 * Switches the storage setting of one item type on or off in each defined eco sector owned by a
 * player, or in every defined sector when the anyPlayer flag is set. parse reads the player, the
 * item and the flag. execute loops over the game's eco sectors through unsafe pointers and calls
 * the game API for each match.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class UpdateStorageSettingActionAction : ScriptActionBase
  {
    private PlayerNumber player;
    private ItemType item;
    private bool enabled;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.UPDATE_STORAGE_SETTING];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);

        this.item = (ItemType)Enum.Parse(typeof(ItemType), parameters[1]);
        // The text is compared after lowercasing, so "Enabled" and "ENABLED" both give true, and
        // any other text gives false.
        this.enabled = parameters[2].ToLower().Equals("enabled");
      }
      catch (Exception exc)
      {
        GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + exc.StackTrace);
        return false;
      }

      return true;
    }

    public override unsafe bool execute()
    {
      // maxEcoSectorIndex is included in the range, and the owner check is passed by every sector
      // when the player means any player.
      for (int i = 0; i <= ScriptService.gameDataApi->maxEcoSectorIndex; i++)
      {
        EcoSector* ecoSector = &ScriptService.gameDataApi->ecoSectors[i];
        if (ecoSector->IsDefined())
        {
          if (ecoSector->owningPlayer == this.player.playerIndex || this.player.anyPlayer)
          {
            GameData.Instance.logger.Log(-1, ScriptService.className, "update storage setting in ecoSector:" + i + "item:" + this.item + " enabled:" + this.enabled + " playerindex:" + this.player.playerIndex);

            GameData.Instance.gameApi.UpdateStorageSettings(i, this.item, this.enabled);
          }
        }
      }
      return true;
    }
  }
}
