/*
 * Applies one good distribution setting, given as a percentage, to each defined eco sector owned
 * by a player, or to every defined sector when the anyPlayer flag is set. parse converts the
 * percentage once. execute writes that same value into every matching sector through the game API.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class UpdateGoodDistributionAction : ScriptActionBase
  {
    private PlayerNumber player;
    private SettingId setting;
    private int result;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.UPDATE_GOOD_DISTRIBUTION_SETTING];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);

        this.setting = (SettingId)Enum.Parse(typeof(SettingId), parameters[1]);
        // The percentage is scaled to sixteenths and truncated: 100 gives 16, 50 gives 8, and 33
        // gives 5 (from 5.28).
        this.result = (int)(float.Parse(parameters[2]) / 100 * 16);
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
      // The loop includes maxEcoSectorIndex itself and skips sectors that are not defined.
      for (int i = 0; i <= ScriptService.gameDataApi->maxEcoSectorIndex; i++)
      {
        EcoSector* ecoSector = &ScriptService.gameDataApi->ecoSectors[i];
        if (ecoSector->IsDefined())
        {
          if (ecoSector->owningPlayer == this.player.playerIndex || this.player.anyPlayer)
          {
            GameData.Instance.logger.Log(-1, ScriptService.className, "update good Distribution setting in ecoSector:" + i + " setting:" + this.setting + " value:" + this.result + " playerindex:" + this.player.playerIndex);

            // The setting id is passed as its byte value, together with the scaled result.
            GameData.Instance.gameApi.UpdateGoodDistributionSettings(i, (byte)this.setting, this.result);
          }
        }
      }
      return true;
    }
  }
}
