/*
 * Removes a player's units that match settler types, states and a hit-point comparison, inside or
 * outside a named area. parse reads seven semicolon-separated fields, including a required
 * operator and hit-point value. execute resolves the amount from a literal or a stored variable.
 * It then asks settlerFunctions.GetUnitsInArea for matching unit indexes, with that amount as an
 * argument, and passes the list to ScriptFunctions.removeUnits.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class RemoveUnitsAction : ScriptActionBase
    {
      
        private PlayerNumber player;
        private SettlerType[] settlerTypes;
        private Polygon area;
        private string amountOrVariable;
        private SettlerState[] settlerStates;
        private Boolean areaNegated;
        private String hpOperator = ">=";
        private int hp;


        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.REMOVE_UNIT];
        }



        public override bool parse(string parameterString)
        {
            try
            {
                // Field order: 0 player, 1 '|'-joined settler types, 2 amount or variable name, 3
                // area name with an optional '!', 4 '|'-joined states, 5 operator, 6 hit points.
                // Unlike the move action, fields 5 and 6 are required here, and a shorter line
                // makes parse return false.
                String[] ps = parameterString.Split(';');
                GameData.Instance.logger.Log(-1, ScriptService.className, " parse Action: RemoveUnit:" + parameterString);

                player = new PlayerNumber(ps[0]);
                GameData.Instance.logger.Log(-1, ScriptService.className, " Test 1");
                String[] settlerstrs = ps[1].Split('|');
                settlerTypes = new SettlerType[settlerstrs.Length];
                for (int i = 0; i < settlerstrs.Length; i++)
                {
                    settlerTypes[i] = (SettlerType)Enum.Parse(typeof(SettlerType), settlerstrs[i]);
                }
                GameData.Instance.logger.Log(-1, ScriptService.className, " Test 2");
                amountOrVariable = ps[2];

                try
                {
                        // Negation is decided before the lookup, so a missing area written with
                        // '!' still sets the flag while the area stays null.
                        areaNegated = ps[3].StartsWith("!");
                        if (areaNegated)
                        {
                    area = ScriptService.areaMap[ps[3].Substring(1)];
                        } else {
                            area = ScriptService.areaMap[ps[3]];
                        }
                } catch (Exception e)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, ps[3] + " area does not exist. asume whole map");
                }
                GameData.Instance.logger.Log(-1, ScriptService.className, " Test 3");
                String[] states = ps[4].Split('|');
                settlerStates = new SettlerState[states.Length];
                for (int i = 0; i < states.Length; i++)
                {
                    settlerStates[i] = (SettlerState)Enum.Parse(typeof(SettlerState), states[i]);
                }
                GameData.Instance.logger.Log(-1, ScriptService.className, " Test 4");
                hpOperator = ps[5];
                hp = int.Parse(ps[6]);

            }
            catch (Exception e)
            {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.Message + " :" + e.StackTrace);
                return false;
            }
            return true;



        }



        public override bool execute()
        {

            int amount = 0;
            try
            {
                amount = Int32.Parse(amountOrVariable);
            }
            catch (Exception e)
            {
                try
                {
                    // Variable fallback; when it also fails, amount stays 0 and is still passed on
                    // to the unit query.
                    amount = ScriptService.variableMapFromGameNumber[amountOrVariable];
                }
                catch (Exception ee)
                {
                    GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
                }
            }
            
            List<int> states = new List<int>();


          
            // SettlerState.Any anywhere in the list makes the state filter null, which overrides
            // all other listed states; otherwise each state is passed as its integer value.
            if (settlerStates.Contains(SettlerState.Any))
            {
                states = null;
            } else
            {
                    foreach (SettlerState s in settlerStates)
            {
                states.Add((int)s);
            }

        }

            // The amount goes to the query itself, and the removal below takes the returned list
            // without trimming it further.
            List<int> indexes = GameData.Instance.settlerFunctions.GetUnitsInArea(player, settlerTypes, area, amount, states,areaNegated,
                hpOperator, hp);
            GameData.Instance.logger.Log(-1, ScriptService.className, "selectedUnits: " + indexes.Count+" remove in Area: " + area?.name + " for player: "
                + player.playerIndex + " settler: " + settlerTypes.Length
            + " amount:" + amount + " state: " + settlerStates.Length);

            ScriptFunctions.removeUnits(indexes);

            return true;
        }
    }
}
