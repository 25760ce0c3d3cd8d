/*
 * Makes one priest of a player cast a named spell on a script point. parse resolves the player,
 * the optional search area, the target point and the spell number once; execute picks a priest
 * inside the area and hands the spell to the game API.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;
using settlers_ai.functions;
using System.Collections.Generic;
using System.Linq;
namespace settlers_ai.s3.mapScriptModel.Actions {
    public class CastSpellAction : ScriptActionBase {

		PlayerNumber player;
		Polygon areaToSearchIn;
		Polygon pointToCastOn;
		int spellNumber = -1;
		string parameterString;
		bool areaNegated;

		public override string isAction(){
			return ScriptAction.listOfActions[ScriptAction.CAST_SPELL];
		}
		/// <summary>
		/// Pieces are player, area (with an optional leading "!"), point name and spell name. A
		/// missing point or piece throws and returns false; a missing area only logs and leaves the
		/// area field unassigned.
		/// </summary>
		public override  bool parse(string parameterString){
			this.parameterString = parameterString;
			try{
				string[] pieces = ScriptFunctions.getParameters(parameterString);
				player = new PlayerNumber(pieces[0]);
				try {
					areaNegated = pieces [1].StartsWith ("!");
					if (areaNegated) {
						areaToSearchIn = ScriptService.areaMap [pieces [1].Substring (1)];
					} else {
						areaToSearchIn = ScriptService.areaMap [pieces [1]];
					}
				} catch (Exception){
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, pieces[1]+" area does not exist. asume whole map");
				}
				pointToCastOn = ScriptService.pointMap[pieces[2]];
				// The spell name is tried against the four race enums in this order and the first
				// that parses wins, so a name shared by two enums takes the earlier enum's value.
				// Enum.Parse also accepts a plain number, which the Amazon enum then takes.
				try {
					AmazonSpells spells = (AmazonSpells) Enum.Parse (typeof(AmazonSpells), pieces [3]);
					spellNumber = (int) spells;
					return true;
				} catch(Exception){}
				try {
					RomanSpells spells = (RomanSpells) Enum.Parse (typeof(RomanSpells), pieces [3]);
					spellNumber = (int) spells;
					return true;
				} catch(Exception){}
				try {
					AsiaSpells spells = (AsiaSpells) Enum.Parse (typeof(AsiaSpells), pieces [3]);
					spellNumber = (int) spells;
					return true;
				} catch(Exception){}
				try {
					EgyptSpells spells = (EgyptSpells) Enum.Parse (typeof(EgyptSpells), pieces [3]);
					spellNumber = (int) spells;
					return true;
				} catch(Exception){}

			}catch(Exception e){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parsing failed in: "+isAction()+" with: "+parameterString +" error: "+e.StackTrace);
				return false;
			}
			// If no enum matches, the parse fails.
			return false;
		}

		public override  bool execute(){
			List<int> list = GameData.Instance.settlerFunctions.GetUnitsInArea(player,new SettlerType[]{SettlerType.Priest},areaToSearchIn,1,null,areaNegated);


			// Returns true whether or not a priest was found; the spell targets the first
			// coordinate of the point polygon.
			if (list.Any()) {
				GameData.Instance.gameApi.CastSpell (list.First (), spellNumber, (ushort)pointToCastOn.points [0].x, (ushort)pointToCastOn.points [0].y);
			} else {
				GameData.Instance.logger.Log (LogLevel.CONSOLE, ScriptService.className, "Cannot cast spell:" + parameterString + " at: " + pointToCastOn.name + " for playerindex:" + player.playerIndex + " reason: no priest in area:" + areaToSearchIn?.name);
			}
			return true;
		}

	}
}
