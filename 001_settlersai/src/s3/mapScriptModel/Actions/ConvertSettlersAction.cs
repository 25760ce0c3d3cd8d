/*
 * Converts some of a player's settlers of one type into another type. parse reads the area (an
 * optional "!" prefix negates it), the player, the source and target settler types, and an amount
 * or variable name. execute resolves the amount, asks for matching settlers, then converts each
 * one whose type is not TowerDoor through the game API.
 */
using System;
using System.Collections.Generic;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class ConvertSettlersAction     : ScriptActionBase
    {
        private Polygon areaToSelect;
        private PlayerNumber player;
        private SettlerType settlerToSelect;
        private SettlerType settlerToConvertTo;
        private string amountOrVariable;
        /// <summary>
        /// parse adds only state 1, and the list is passed on to limit which settlers the search
        /// may return.
        /// </summary>
        List<int> allowedStates = new List<int>();
        private bool areaNegated;

        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.CONVERT_SETTLERS];
        }

        /// <summary>
        /// The area comes first here, before the player, which is the reverse of the order used by
        /// the work center action.
        /// </summary>
        public override bool parse(string parameterString)
        {
            try
            {
                var par = ScriptFunctions.getParameters(parameterString);

                try
                {
                    areaNegated = par[0].StartsWith("!");
                    if (areaNegated)
                    {
                        areaToSelect = ScriptService.areaMap[par[0].Substring(1)];
                    }
                    else
                    {
                        areaToSelect = ScriptService.areaMap[par[0]];
                    }
                }
                catch (System.Exception e)
                {
                    // A missing area is logged and parsing goes on, leaving areaToSelect
                    // unchanged.
                    GameData.Instance.logger.Log(-1, ScriptService.className, par[0] + " area does not exist. asume whole map");
                }

                player = new PlayerNumber(par[1]);
                // The source and target types must be names of the SettlerType enum. Any other
                // name throws and fails the parse.
                settlerToSelect = (SettlerType)Enum.Parse(typeof(SettlerType), par[2]);
                settlerToConvertTo = (SettlerType)Enum.Parse(typeof(SettlerType), par[3]);
                amountOrVariable = par[4];
                allowedStates.Add(1);
            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marked unsafe because settler data is read through the game data pointer.
        /// </summary>
        public override unsafe bool execute()
        {
            // get amount
            int amount=0;
            try
            {
                // A number is used as given. Other text is looked up in the numeric variable map,
                // and if that also fails the amount stays 0.
                amount = int.Parse(amountOrVariable);
            }
            catch (Exception e)
            {
                try
                {
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }catch (Exception ee)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }

            // An amount of 0 ends the action at once with success, including the case where the
            // amount could not be resolved.
            if (amount == 0)
                return true;

            // get indexes
            var indexes = GameData.Instance.settlerFunctions.GetUnitsInArea(player, new SettlerType[] { settlerToSelect }, areaToSelect, amount, allowedStates,areaNegated);
            GameData.Instance.logger.Log(-1,ScriptService.className, "found "+indexes.Count+" Settlers to Convert");

            foreach (var i in indexes)
            {
                var settler = ScriptService.gameDataApi->settlers[i];
                // Settlers of type TowerDoor are left out even when the search returns them.
                if (settler.type != SettlerType.TowerDoor)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "Convert Settler:" + i + "x:" + settler.currentCoord.x + " y:" + settler.currentCoord.y + " type:" + settler.type + " playerIndex:" + settler.owningPlayerIndex + " state:" + settler.currentState);
                    // The target type is passed to the game as its byte value.
                    GameData.Instance.gameApi.ConvertSettlerAnyType(i, (byte)settlerToConvertTo);
                }
            }
            return true;
        }
    }
}
