/*
 * Turns automatic recruiting on or off in every defined eco sector owned by a player, or in every
 * defined sector when the player's anyPlayer flag is set. parse maps the second parameter to a
 * byte flag. execute walks the game's eco sector array through unsafe pointers and calls the game
 * API for each matching sector.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class UpdateAutomaticRecruitingAction : ScriptActionBase
  {
    private PlayerNumber player;
    private byte enabled;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.UPDATE_AUTOMATIC_RECRUITING];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = functions.ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);
        // Only the exact, case-sensitive text "Enabled" yields 1; any other text yields 0.
        this.enabled = parameters[1] == "Enabled" ? (byte)1 : (byte)0;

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
      // The bound is inclusive, so maxEcoSectorIndex is the last index visited; undefined sectors
      // are skipped.
      for (int i = 0; i <= ScriptService.gameDataApi->maxEcoSectorIndex; i++)
      {
        EcoSector* ecoSector = &ScriptService.gameDataApi->ecoSectors[i];
        if (ecoSector->IsDefined())
        {
          if (ecoSector->owningPlayer == this.player.playerIndex || this.player.anyPlayer)
          {
            GameData.Instance.logger.Log(-1, ScriptService.className, "UpdateAutomaticRecruiting setting in ecoSector:" + i + " enabled:" + this.enabled + " playerindex:" + this.player.playerIndex);

            GameData.Instance.gameApi.UpdateAutomaticRecruiting(i, this.enabled);
          }
        }
      }
      return true;
    }
  }
}
