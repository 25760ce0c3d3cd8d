/*
 * Writes attributes of one map tile directly through a pointer, at the first coordinate of a named
 * point. parse splits a semicolon-separated string into seven fields, and execute depends on those
 * fields and on the named points existing in ScriptService.pointMap. A field given as "Keep", or
 * as the Keep enum member, leaves that attribute of the tile unchanged.
 */
using System;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTerrainAtPoint : ScriptActionBase
	{
		private string pointName;
		private TerrainType terrain;
		private MapObject mapObject;
		private string newContinent;
		private MapResource mapRes;
		private string mapHeight;
		private string point1;

		public override string isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TERRAIN_AT_POINT];
		}


		public override Boolean parse(string parameterString)
		{
			try
			{
				// Expected order: point name, terrain, object, continent ("Keep", "Use" or a
				// number), resource, height ("Keep" or a number), second point name; fewer than
				// seven parts throws, which the catch turns into false.
				string[] param = parameterString.Split(';');
				GameData.Instance.logger.Log(-1, ScriptService.className, $" parse Action: change terrain in Area:{parameterString}");
				pointName = param[0];
				terrain = (TerrainType)Enum.Parse(typeof(TerrainType), param[1]);
				mapObject = (MapObject)Enum.Parse(typeof(MapObject), param[2]);
				newContinent = param[3];
				mapRes = (MapResource)Enum.Parse(typeof(MapResource), param[4]);
				mapHeight = param[5];
				point1 = param[6];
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
			var point = ScriptService.pointMap[pointName];
			// Only points[0] of the stored polygon is used, with both coordinates cast to ushort.
			MapTile* mapTile = GameData.Instance.mapView.GetTilePointer((ushort)point.points[0].x, (ushort)point.points[0].y);
			if (terrain != TerrainType.Keep)
			{
				(*mapTile).terrain = (byte)terrain;
			}

			if (mapObject != MapObject.Keep)
			{
				(*mapTile).objectId = (byte)mapObject;
			}

			// "Use" copies continent index, bitmask and other entity index from the tile at
			// point1, which GetTile returns by value, so the target tile takes on that tile's
			// continent data.
			if (newContinent != "Keep")
			{
				if (newContinent == "Use")
				{
					Polygon position1 = ScriptService.pointMap[point1];
					MapTile mapTile1 = GameData.Instance.mapView.GetTile((ushort)position1.points[0].x, (ushort)position1.points[0].y);
					(*mapTile).continentIndex = mapTile1.continentIndex;
					(*mapTile).bitmask = mapTile1.bitmask;
					(*mapTile).otherEntityIndex = (byte)mapTile1.otherEntityIndex;
				}
				else if (newContinent != "Use")
				{
					// Any other value must parse as an integer; the byte cast keeps the low 8
					// bits, so 300 becomes 44, and a non-number throws out of execute because
					// nothing here catches it.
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
				// Same parsing and byte truncation as the continent number.
				var newHeight = Int32.Parse(mapHeight);
				(*mapTile).height = (byte)newHeight;
			}

			return true;
		}
	}
}
