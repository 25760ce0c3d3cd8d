/*
 * Works out where a building's working area is centred, given the building's coordinate.
 * GetWorkingAreaCenterBy picks a helper by building type. Farms, woodcutters and foresters add a
 * fixed offset chosen by race, and apiaries and wineries add one fixed offset. Rice farms,
 * waterworks and fisheries search the map near the building and take the nearest hit. Unknown
 * types or races, and empty waterwork or fishery searches, return the building's own coordinate.
 */
using settlers_ai.s3.api;
using System.Linq;

namespace settlers_ai.functions {
	static class BestWorkingArea {
		/// <summary>
		/// Tag passed to the logger so the debug messages below name this class.
		/// </summary>
		private static string className = "BestWorkingArea";

		public static Coord GetWorkingAreaCenterApiary(Coord coord) {
			return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 2));
		}

		/// <summary>
		/// The offset depends on race, so a Roman farm at (50, 40) gives (48, 45). Amazon and Roman
		/// share an offset, while Egypt's points east (+7) instead of west.
		/// </summary>
		public static Coord GetWorkingAreaCenterFarmBy(Coord coord, Race race) {
			switch (race) {
				case Race.Amazon:
					return new Coord((ushort) (coord.x - 2), (ushort) (coord.y + 5));
				case Race.Asia:
					return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 5));
				case Race.Egypt:
					return new Coord((ushort) (coord.x + 7), (ushort) (coord.y + 5));
				case Race.Roman:
					return new Coord((ushort) (coord.x - 2), (ushort) (coord.y + 5));
				// A race outside the four handled ones is logged at Debug level, and the building
				// coordinate comes back unchanged.
				default:
					GameData.Instance.logger.Log(LogLevel.Debug, className, $"GetWorkingAreaFarmBy: race not exists{race.ToString()}");
					return coord;
			}
		}

		/// <summary>
		/// Amazon and Asia share (-1, +3), and the Roman case keeps x and moves 4 along y.
		/// </summary>
		public static Coord GetWorkingAreaCenterWoodcutterBy(Coord coord, Race race) {
			switch (race) {
				case Race.Amazon:
					return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 3));
				case Race.Asia:
					return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 3));
				case Race.Egypt:
					return new Coord((ushort) (coord.x - 2), (ushort) (coord.y + 2));
				case Race.Roman:
					return new Coord(coord.x, (ushort) (coord.y + 4));
				default:
					GameData.Instance.logger.Log(LogLevel.Debug, className, $"GetWorkingAreaWoodcutterBy: race not exists{race.ToString()}");
					return coord;
			}
		}

		/// <summary>
		/// Amazon and Roman foresters centre east of the building (+5 and +4 on x), and the other
		/// two centre one step west.
		/// </summary>
		public static Coord GetWorkingAreaCenterForesterBy(Coord coord, Race race) {
			switch (race) {
				case Race.Amazon:
					return new Coord((ushort) (coord.x + 5), (ushort) (coord.y + 4));
				case Race.Asia:
					return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 2));
				case Race.Egypt:
					return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 5));
				case Race.Roman:
					return new Coord((ushort) (coord.x + 4), (ushort) (coord.y + 3));
				default:
					GameData.Instance.logger.Log(LogLevel.Debug, className, $"GetWorkingAreaForesterBy: race not exists{race.ToString()}");
					return coord;
			}
		}

		public static Coord GetWorkingAreaCenterRiceFarmBy(Coord coord) {
			var rice = MapFunctions.GetRice(coord, 30).ToList();
			if (rice.Any()) {
				// Aggregate keeps whichever candidate is nearer. Because the test is a strict <, a
				// tie goes to the later element, so two spots both 3 away yield the second one.
				return rice.Aggregate(rice.First(), ((a, b) => Utilities.GetDistance(a, coord) < Utilities.GetDistance(b, coord) ? a : b));
			}

			// With no rice found, this falls back to a fixed offset rather than to the building
			// coordinate, unlike waterworks and fisheries.
			return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 2));
		}

		public static Coord GetWorkingAreaCenterWinery(Coord coord) {
			return new Coord((ushort) (coord.x - 1), (ushort) (coord.y + 4));
		}

		public static Coord GetWorkingAreaCenterWaterworkBy(Coord coord) {
			var rivers = MapFunctions.GetRiver(coord, 40).ToList();
			if (rivers.Any()) {
				return rivers.Aggregate(rivers.First(), ((a, b) => Utilities.GetDistance(a, coord) < Utilities.GetDistance(b, coord) ? a : b));
			}

			// With no river found, the waterwork's working area is the building itself.
			return coord;
		}

		/// <summary>
		/// Private, unlike the other helpers, so code outside this class reaches fisheries only
		/// through GetWorkingAreaCenterBy.
		/// </summary>
		private static Coord GetWorkingAreaCenterFisheryBy(Coord coord) {
			var fishes = MapFunctions.HasFish(coord, 40).ToList();
			if (fishes.Any()) {
				return fishes.Aggregate(fishes.First(), ((a, b) => Utilities.GetDistance(a, coord) < Utilities.GetDistance(b, coord) ? a : b));
			}

			return coord;
		}

		/// <summary>
		/// Only farm, forester and woodcutter use race. The other handled types ignore it.
		/// </summary>
		public static Coord GetWorkingAreaCenterBy(Coord coord, BuildingType buildingType, Race race) {
			switch (buildingType) {
				case BuildingType.Apiary:
					return GetWorkingAreaCenterApiary(coord);
				case BuildingType.Farm:
					return GetWorkingAreaCenterFarmBy(coord, race);
				case BuildingType.Fishery:
					return GetWorkingAreaCenterFisheryBy(coord);
				case BuildingType.Forester:
					return GetWorkingAreaCenterForesterBy(coord, race);
				case BuildingType.RiceFarm:
					return GetWorkingAreaCenterRiceFarmBy(coord);
				case BuildingType.Waterwork:
					return GetWorkingAreaCenterWaterworkBy(coord);
				case BuildingType.Winery:
					return GetWorkingAreaCenterWinery(coord);
				case BuildingType.WoodCutter:
					return GetWorkingAreaCenterWoodcutterBy(coord, race);
				// Types without a case here fall through without logging and return the input
				// coordinate.
				default:
					return coord;
			}
		}
	}
}
