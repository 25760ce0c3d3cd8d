/*
 * Sets a fixed recruiting count for one soldier type in each defined eco sector of a player, or of
 * every player when the anyPlayer flag is set. parse stores the player, the soldier type and the
 * amount text. execute resolves the amount on each run and calls the game API once for each
 * matching sector.
 */
using settlers_ai.s3.api;
using settlers_ai.functions;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class UpdateFixedRecruitingAction : ScriptActionBase
  {
    private PlayerNumber player;
    private SoldierType soldierType;
    private string amountOrVariable;

    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.UPDATE_FIXED_RECRUITING];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        string[] parameters = ScriptFunctions.getParameters(parameterString);

        this.player = new PlayerNumber(parameters[0]);

        this.soldierType = (SoldierType)Enum.Parse(typeof(SoldierType), parameters[1]);
        this.amountOrVariable = parameters[2];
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
      int amount = 0;

      // The literal integer is tried first, then the variable map; if neither works, the amount is
      // 0 and every matching sector gets 0.
      try
      {
        amount = int.Parse(this.amountOrVariable);
      }
      catch (Exception)
      {
        try
        {
          amount = ScriptService.variableMapFromGameNumber[this.amountOrVariable];
        }
        catch (Exception)
        {
          GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + this.amountOrVariable + " no integer and nothing stored in variables");
        }
      }

      // The bound is inclusive over the game's eco sector array, and sectors that are not defined
      // are skipped.
      for (int i = 0; i <= ScriptService.gameDataApi->maxEcoSectorIndex; i++)
      {
        EcoSector* ecoSector = &ScriptService.gameDataApi->ecoSectors[i];
        if (ecoSector->IsDefined())
        {
          if (ecoSector->owningPlayer == this.player.playerIndex || this.player.anyPlayer)
          {
            GameData.Instance.logger.Log(-1, ScriptService.className, "update good Distribution setting in ecoSector:" + i + " soldier:" + this.soldierType + " count:" + (sbyte)amount + " playerindex:" + this.player.playerIndex);

            // The cast keeps only the low 8 bits as a signed byte, so 5 stays 5 while 200 becomes
            // -56.
            GameData.Instance.gameApi.UpdateFixedRecruitingCount(i, this.soldierType, (sbyte)amount);
          }
        }
      }
      return true;
    }
  }
}
