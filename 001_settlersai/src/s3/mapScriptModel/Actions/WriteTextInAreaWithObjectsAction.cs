/*
 * Draws a text onto the map by placing a chosen map object on the tiles that form its letters. The
 * area's tiles are collected during parse, or at each execute when loadAtRuntime is set. execute
 * then puts up to three variables into the text and clears objects on the collected tiles. Finally
 * it stamps the rendered text starting at the area's first point.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;
using settlers_ai.functions;
using System.Collections.Generic;

namespace settlers_ai.s3.mapScriptModel.Actions {
    public class WriteTextInAreaWithObjectsAction : ScriptActionBase {

		PlayerNumber player;
		string areaName;
		Language textLanguage;
		string textParsed;
		string var1;
		string var2;
		string var3;
		MapObject mapObject;
		int textSize;

		bool loadAtRuntime;
		Polygon area = null;
		/// <summary>
		/// Tiles cleared before drawing; filled by parse or execute depending on loadAtRuntime, and
		/// empty when the area lookup failed.
		/// </summary>
		List<Coord> tempCoords = new List<Coord>();

		public override string isAction(){
			return ScriptAction.listOfActions[ScriptAction.WRITE_TEXT_IN_AREA_WITH_OBJECTS];
		}
		/// <summary>
		/// Expects ten semicolon-separated pieces: player, area, language, text, three variable
		/// names, map object, text size, and a flag that is true only for the exact string "True".
		/// Any error outside the inner area block returns false.
		/// </summary>
		public override  bool parse(string parameterString){
			try{
				string[] pieces = parameterString.Split(';');
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parse Action: write text in area with objects:"+parameterString);
				player = new PlayerNumber(pieces[0]);
				areaName = pieces[1];
				textLanguage = (Language) Enum.Parse(typeof(Language), pieces[2]);
				textParsed = pieces[3];
				var1 = pieces[4];
				var2 = pieces[5];
				var3 = pieces[6];
				mapObject = (MapObject) Enum.Parse(typeof(MapObject), pieces[7]);
				textSize = int.Parse(pieces[8]);

				loadAtRuntime = pieces[9] == "True";

				if(!loadAtRuntime){
					try{
						bool areaNegated = areaName.StartsWith ("!");
						if (areaNegated) {
							area = ScriptService.areaMap [areaName.Substring (1)];
						} else {
							area = ScriptService.areaMap [areaName];
						}
						tempCoords = loadAllCoordinatesIntoList (area, areaNegated);
					} catch (Exception){
						GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, areaName+" area does not exist. asume whole map");
					}
				}

			}catch(Exception e){
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, " parsing failed in: "+isAction()+" with: "+parameterString +" error: "+e.StackTrace);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Scans every tile of the square map, mapSize by mapSize. Without negation only tiles
		/// inside the polygon are kept; with negation every tile is kept. Example: a map size of
		/// 256 means 65536 checks.
		/// </summary>
		unsafe List<Coord> loadAllCoordinatesIntoList(Polygon area, bool areaNegated){
			List<Coord> coords = new List<Coord> ();
			for (ushort y = 0; y < ScriptService.gameDataApi->mapSize; y++) {
				for (ushort x = 0; x < ScriptService.gameDataApi->mapSize; x++) {
					Coord coordToCheck = new Coord (x, y);
					if (!areaNegated && Utilities.IsPointInPolygon (coordToCheck, area.points)) {
						coords.Add (coordToCheck);
					} else if (areaNegated) {
						coords.Add (coordToCheck);
					}
				}
			}
			return coords;
		}

		public override  unsafe bool execute(){
			string parsedText = textParsed;
			if (loadAtRuntime) {
				bool areaNegated = false;
				try {
					areaNegated = areaName.StartsWith("!");
					if (areaNegated) {
						area = ScriptService.areaMap [areaName.Substring(1)];
					} else {
						area = ScriptService.areaMap [areaName];
					}
				} catch (Exception) {
					GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className, areaName+" area does not exist. asume whole map");
					area = null;
				}
				GameData.Instance.logger.Log(LogLevel.CONSOLE,ScriptService.className,"parsed area");
				// A failed lookup gives an empty tile list and a null area, so nothing is cleared
				// or drawn.
				tempCoords = area != null ? loadAllCoordinatesIntoList (area, areaNegated) : new List<Coord>();
			}

			// Each %VARn% placeholder takes the string variable first, then the numeric one; a
			// name found in neither leaves the placeholder in the text.
			if (var1 != null && parsedText.Contains ("%VAR1%")) {
				string replaceStr = null;
				if (ScriptService.variableMapFromGameString.ContainsKey (var1)) {
					replaceStr = ScriptService.variableMapFromGameString [var1];
				} else if (ScriptService.variableMapFromGameNumber.ContainsKey (var1)) {
					replaceStr = "" + ScriptService.variableMapFromGameNumber [var1];
				}
				if (replaceStr != null) {
					parsedText = parsedText.Replace ("%VAR1%", replaceStr);
				}
			}
			if (var2 != null && parsedText.Contains ("%VAR2%")) {
				string replaceStr = null;
				if (ScriptService.variableMapFromGameString.ContainsKey (var2)) {
					replaceStr = ScriptService.variableMapFromGameString [var2];
				} else if (ScriptService.variableMapFromGameNumber.ContainsKey (var2)) {
					replaceStr = "" + ScriptService.variableMapFromGameNumber [var2];
				}
				if (replaceStr != null) {
					parsedText = parsedText.Replace ("%VAR2%", replaceStr);
				}
			}
			if (var3 != null && parsedText.Contains ("%VAR3%")) {
				string replaceStr = null;
				if (ScriptService.variableMapFromGameString.ContainsKey (var3)) {
					replaceStr = ScriptService.variableMapFromGameString [var3];
				} else if (ScriptService.variableMapFromGameNumber.ContainsKey (var3)) {
					replaceStr = "" + ScriptService.variableMapFromGameNumber [var3];
				}
				if (replaceStr != null) {
					parsedText = parsedText.Replace ("%VAR3%", replaceStr);
				}
			}

			// All collected tiles lose their object before drawing, so only the new text remains
			// marked in the area.
			foreach (Coord coord in tempCoords) {
				GameData.Instance.mapView.GetTilePointer (coord.x, coord.y)->objectId = 0;
			}
			if(area != null)createAreaFromTextOfPreSelectedArea (new Coord((ushort)area.points[0].x,(ushort)area.points[0].y), parsedText);
			return true;
		}

		unsafe void createAreaFromTextOfPreSelectedArea(Coord startingPoint, string text){
			if (text == null) {
				GameData.Instance.logger.Log(LogLevel.CONSOLE, ScriptService.className, "no text to display.");
				return;
			}
			// The grid is indexed [x, y] from the starting point. Example: start 10/20 and cell
			// [3, 1] map to tile 13/21. Cells beyond the map edge are skipped, and false cells
			// clear the tile.
			bool[,] textMap = PolyUtilities.getScaled2DArray (text, textSize);
			for (int y = 0; y < textMap.GetLength (1); y++) {
				for (int x = 0; x < textMap.GetLength (0); x++) {
					ushort newX = (ushort)(x + startingPoint.x);
					ushort newY = (ushort)(y + startingPoint.y);
					if (newX < ScriptService.gameDataApi->mapSize && newY < ScriptService.gameDataApi->mapSize) {
						MapTile* mapTile = GameData.Instance.mapView.GetTilePointer (newX, newY);
						if (textMap [x, y]) {
							mapTile->objectId = (byte)mapObject;
							// The tile's owner is set only for a specific player; for Any the
							// owner is left unchanged.
							if (!player.anyPlayer)
								mapTile->owningPlayerIndex = (sbyte)player.playerIndex;
						} else {
							mapTile->objectId = 0; //delete old objects for letterspacing
						}
					}
				}
			}
		}
		

	}
}
