/*
 * Rewrites tile attributes for every tile inside a named area, for every tile outside it when the
 * name starts with "!", or for the whole map when the area is not found. parse fills nine fields
 * from a semicolon-separated string. execute first resolves the area, then in one full-map scan
 * both collects the tiles to change and optionally merges two continents, then applies the changes
 * to the collected tiles. When requested and the terrain changed, it finally repeats
 * ScriptFunctions.FixMapTiles until a pass reports no changes.
 */
using System;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTerrainInArea : ScriptActionBase
	{
		private string areaName;
		private TerrainType terrain;
		private MapObject mapObject;
		private string newContinent;
		private MapResource mapRes;
		private string mapHeight;
		private string point1;
		private string point2;
		private bool fixTerrain;

		public override string isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TERRAIN_IN_AREA];
		}


		public override Boolean parse(string parameterString)
		{
			try
			{
				// Order: area name, terrain, object, continent, resource, height, point1, point2,
				// fix flag; only the exact string "True" enables the fix pass.
				string[] param = parameterString.Split(';');
				GameData.Instance.logger.Log(-1, ScriptService.className, $" parse Action: change terrain in Area:{parameterString}");
				areaName = param[0];
				terrain = (TerrainType)Enum.Parse(typeof(TerrainType), param[1]);
				mapObject = (MapObject)Enum.Parse(typeof(MapObject), param[2]);
				newContinent = param[3];
				mapRes = (MapResource)Enum.Parse(typeof(MapResource), param[4]);
				mapHeight = param[5];
				point1 = param[6];
				point2 = param[7];
				fixTerrain = (param[8] == "True");
			}
			catch (Exception e)
			{
				GameData.Instance.logger.Log(-1, ScriptService.className, $" parsing failed in: {isAction()} with: {parameterString} error: {e.StackTrace}");
				return false;
			}

			return true;
		}

		public override unsafe bool execute()
		{
			var terrainChangePositions = new System.Collections.Generic.List<Coord>();

			bool negate = false;
			Polygon polygon = null;
			try
			{
				// The leading "!" is stripped before lookup; an unknown name throws, the catch
				// logs it and polygon stays null, which later selects every tile.
				negate = areaName.StartsWith("!");
				if (negate)
				{
					polygon = ScriptService.areaMap[areaName.Substring(1)];
				}
				else
				{
					polygon = ScriptService.areaMap[areaName];
				}
			}
			catch (Exception)
			{
				GameData.Instance.logger.Log(-1, ScriptService.className, $"{areaName} area does not exist. asume whole map");
			}

			// -1 means no continent merge; both indexes are set only when the continent field is
			// "Use".
			int continentIndex1 = -1;
			int continentIndex2 = -1;
			if (newContinent == "Use")
			{
				Polygon position1 = ScriptService.pointMap[point1];
				Polygon position2 = ScriptService.pointMap[point2];
				MapTile* mapTile1 = GameData.Instance.mapView.GetTilePointer((ushort)position1.points[0].x, (ushort)position1.points[0].y);
				MapTile* mapTile2 = GameData.Instance.mapView.GetTilePointer((ushort)position2.points[0].x, (ushort)position2.points[0].y);
				continentIndex1 = (*mapTile1).continentIndex;
				continentIndex2 = (*mapTile2).continentIndex;
				GameData.Instance.logger.Log(-1, ScriptService.className,
					$"continent for point 1: {continentIndex1} continent for point 2: {continentIndex2}");
			}

			// adapt continent index if needed
			// for firstone take the continentindex of the second and set all others in map with that continentindex to the same index 
			for (uint iP = 0; iP < ScriptService.gameDataApi->mapSize; iP++)
			{
				for (uint jP = 0; jP < ScriptService.gameDataApi->mapSize; jP++)
				{
					Coord candidateToChange = new Coord((ushort)iP, (ushort)jP);
					// change all actions needed inside polygon(negate) or outside
					var activeAction = polygon == null || Utilities.IsPointInPolygon(candidateToChange, polygon.points);
					// With no polygon every tile is taken; otherwise a tile is taken when its
					// inside test differs from negate, e.g. negate true and tile inside gives true
					// != true, so it is skipped.
					if (polygon == null || negate != activeAction)
					{
						terrainChangePositions.Add(candidateToChange);
					}

					var pointer = GameData.Instance.mapView.GetTilePointer(candidateToChange.x, candidateToChange.y);
					// This runs for every map tile regardless of the area: if point1's continent
					// is 3 and point2's is 5, every tile with continent 5 becomes 3.
					if (continentIndex2 != -1 &&
					    (byte)continentIndex2 == (*pointer).continentIndex)
					{
						(*pointer).continentIndex = (byte)continentIndex1;
					}
				}
			}


			foreach (var mapPosition in terrainChangePositions)
			{
				var mapTile = GameData.Instance.mapView.GetTilePointer(mapPosition.x, mapPosition.y);

				if (terrain != TerrainType.Keep)
				{
					(*mapTile).terrain = (byte)terrain;
					(*mapTile).bitmask = ScriptFunctions.getBitmaskForTerrain(terrain);
					if (terrain == TerrainType.SNOW || terrain == TerrainType.SWAMP)
					{
						(*mapTile).continentIndex = 0;
					}
				}

				if (mapObject != MapObject.Keep)
				{
					(*mapTile).objectId = (byte)mapObject;
				}

				if (newContinent != "Keep")
				{
					// "Use" gives each collected tile point1's continent, matching the merge done
					// in the scan above.
					if (newContinent == "Use" && continentIndex1 != -1)
					{
						(*mapTile).continentIndex = (byte)continentIndex1;
					}
					else if (newContinent != "Use")
					{
						var newContinentIndex = Int32.Parse(newContinent);
						(*mapTile).continentIndex = (byte)newContinentIndex;
					}
				}

				if (mapRes != MapResource.Keep)
				{
					(*mapTile).resources = (byte)mapRes;
				}

				if (mapHeight != "Keep")
				{
					var newHeight = Int32.Parse(mapHeight);
					(*mapTile).height = (byte)newHeight;
				}
			}


			// FixMapTiles returns how many tiles one pass changed; passes repeat until one returns
			// zero or less, and run only when terrain was actually changed.
			if (fixTerrain && terrain != TerrainType.Keep)
			{
				int numberOfChanges = ScriptFunctions.FixMapTiles();
				GameData.Instance.logger.Log(-1, ScriptService.className, $"performed changes to fix map:{numberOfChanges}");
				while (numberOfChanges > 0)
				{
					numberOfChanges = ScriptFunctions.FixMapTiles();
					GameData.Instance.logger.Log(-1,ScriptService.className, $"performed changes to fix map:{numberOfChanges}");
				}
			}

			return true;
		}
	}
}
