/*
 * Parses a semicolon-separated script line into a player, a set of settler types, a named point,
 * an amount, a move mode, settler states and an optional hit-point filter. On execute it hands
 * them to ScriptFunctions.moveUnitsInAreaOnPath, with the first coordinate of that point as the
 * target. parse must run before execute, because execute reads only the fields that parse fills.
 * The named point is looked up in ScriptService.pointMap only at execute time, not during parse.
 */
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;
using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
    public class MoveUnitsToPointAction : ScriptActionBase
    {


        private MoveMode moveMode;
        private String pointName;
        private PlayerNumber player;
        private SettlerType[] settlerTypes;
        private Polygon area;
        private int amount;
        private SettlerState[] settlerStates;
        private int hp;
        /// <summary>
        /// Comparison used together with hp when units are selected; when the line has only six
        /// fields it stays "&gt;=" and hp stays 0.
        /// </summary>
        private String hpOperator = ">=";
        public override string isAction()
        {
            return ScriptAction.listOfActions[ScriptAction.MOVE_UNITS_TO_POINT];
        }

     

        public override bool parse(string parameterString)
        {
            try 
            {
                
               
                // Field order: 0 player, 1 '|'-joined settler types, 2 point name, 3 amount, 4
                // move mode, 5 '|'-joined states, then optionally 6 operator and 7 hit points. A
                // missing required field or an unknown enum name throws, and the catch below turns
                // that into a false return.
                String[] ps = parameterString.Split(';');
                GameData.Instance.logger.Log(-1, ScriptService.className, " parse Action: ACTION_MOVEUNITSToPoint:" + ps[2]);
                
                pointName = ps[2];

                moveMode = (MoveMode)Enum.Parse(typeof(MoveMode), ps[4]);
                player = new PlayerNumber(ps[0]);
                
                String[] settlerstrs = ps[1].Split('|');
                settlerTypes = new SettlerType[settlerstrs.Length];
                for (int i = 0; i < settlerstrs.Length; i++)
                {
                    settlerTypes[i] = (SettlerType)Enum.Parse(typeof(SettlerType), settlerstrs[i]);
                }
                amount = int.Parse(ps[3]);
                // No area is read from the line, so the area passed to the move call is null and
                // the log below prints an empty area name.
                area = null;
            
                String[] states = ps[5].Split('|');
                settlerStates = new SettlerState[states.Length];
                for (int i = 0; i < states.Length; i++)
                {
                    settlerStates[i] = (SettlerState)Enum.Parse(typeof(SettlerState), states[i]);
                }

                // The optional pair is read only when a seventh field exists; a line with exactly
                // seven fields throws on the hit-point read and parse fails.
                if (ps.Length > 6)
                {
                    hpOperator = ps[6];
                    hp = int.Parse(ps[7]);
                }


            }
            catch (Exception e) {
                GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: "+isAction()+" with: " + parameterString + " error: " + e.StackTrace);
                return false; 
            }
            return true;
        }

        public override bool execute() {

            Polygon point = ScriptService.pointMap[pointName];
            GameData.Instance.logger.Log(-1, ScriptService.className, " moveUnit in Area: " + area?.name + " for player: " + player.playerIndex + " settlertypes: " + settlerTypes.Length
                + " amount:" + amount + " states: " + settlerStates.Length);

            ScriptFunctions.moveUnitsInAreaOnPath(point, moveMode, player, settlerTypes, point.points[0], amount, area, settlerStates,false, hpOperator, hp);
            return true;


        }
        

    }



}
