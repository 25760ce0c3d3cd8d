/*
 * Periodically prunes a faction's economy. Once every few hundred runs it may crush towers beyond
 * a distance, then checks stone and wood cutters whose surroundings have run out of stone or
 * trees, and finally crushes at most one house when housing capacity is well above the settler
 * count. Crushing goes through GameData.Instance.buildingFunctions, and each crushed building is
 * also removed from the faction's buildingsBuild list so the faction's record matches the map. A
 * cutter running low gets a copy queued at the front of buildingsToBuild, at most once per
 * coordinate, tracked in a static list shared by all factions.
 */
using Newtonsoft.Json;
using settlers_ai.aiBehavior.s3.factions;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using System.Collections.Generic;
using System.Linq;

namespace settlers_ai.aiBehavior.s3.economy
{
    /**
     * this manager checks if buildings are still needed or if buildings are no longer accessible,
     * if so, they are crushed
     */
    class CrushManager : IManager
    {

        private readonly Faction faction;
        /// <summary>
        /// Counts Run calls; it is reset to 0 each time a check cycle fires.
        /// </summary>
        private int alreadyChecked;
        /// <summary>
        /// Centers of buildings that already got a replacement. The list is static, so it is shared
        /// by every faction and never cleared, and ReplaceBuilding acts at most once per coordinate
        /// for the life of the process.
        /// </summary>
        static readonly List<Coord> AlreadyReplaced = new List<Coord>();
        private const string CLASS_NAME = "CrushManager";
        /// <summary>
        /// Passed to CrushTowersNotNeeded as its distance argument.
        /// </summary>
        private const int CRUSH_TOWERS_NOT_NEEDED_DISTANCE = 100;
        /// <summary>
        /// Per-player switch, indexed by playerIndex, that enables the tower crushing step in Run.
        /// </summary>
        public static bool[] towerCrushingEnabledStatus;
        /// <summary>
        /// Per-player settler count added into the capacity in CrushNotNeededHouses; it has 21
        /// slots, all starting at zero.
        /// </summary>
        public static int[] startingSettlerCount = new int[21];

        public CrushManager(Faction faction) {
            this.faction = faction;
            // The array is static, so constructing any CrushManager resets all 21 players' flags
            // back to true.
            towerCrushingEnabledStatus = new bool[] {
				true,true,true,true,true
				,true,true,true,true
				,true,true,true,true
				,true,true,true,true
				,true,true,true,true
			};
		}

        public ManagerTyp GetManagerTyp()
        {
            return ManagerTyp.CRUSH_MANAGER;
        }

        /// <summary>
        /// Returns true only on a cycle in which a house was crushed; every other call returns
        /// false.
        /// </summary>
        public bool Run()
        {
            alreadyChecked++;
            // Fires on the 401st call after the last reset: calls 1 to 400 only count up, and call
            // 401 pushes the counter past 400, resets it and runs the checks.
            if (alreadyChecked > (300 + 100)) {
                alreadyChecked = 0;
				// Tower crushing needs a non-null faction with a non-negative playerIndex and that
				// player's flag enabled; the cutter and house checks below run regardless of this
				// test.
				if (faction != null) {
					if (faction.playerIndex >= 0) {
						if (towerCrushingEnabledStatus[faction.playerIndex]) {
							GameData.Instance.buildingFunctions.CrushTowersNotNeeded(faction.playerIndex, CRUSH_TOWERS_NOT_NEEDED_DISTANCE);
						}
					}
				}
				CheckStoneCutters(faction);
                CheckWoodCutters(faction);
                return CrushNotNeededHouses(faction);
            }
            return false;
        }

        /// <summary>
        /// Estimates spare housing and crushes at most one completed house that has no remaining
        /// settlers, trying small houses, then middle, then large; returns true as soon as one
        /// crush succeeds.
        /// </summary>
        public static bool CrushNotNeededHouses(Faction faction) {
			int settlersInGame = GameData.Instance.settlerFunctions.GetNumberOfSettlers(faction.playerIndex);
			int numberOfSmallHouses = GameData.Instance.buildingFunctions.GetCompletedBuildingsBy(faction.playerIndex, BuildingType.SmallHouse).Count();
			int numberOfMiddleHouses = GameData.Instance.buildingFunctions.GetCompletedBuildingsBy(faction.playerIndex, BuildingType.MiddleHouse).Count();
			int numberOfLargeHouses = GameData.Instance.buildingFunctions.GetCompletedBuildingsBy(faction.playerIndex, BuildingType.LargeHouse).Count();

			List<Building> smallHouses = GameData.Instance.buildingFunctions.GetCompletedBuildingsBy(faction.playerIndex, BuildingType.SmallHouse).ToList();
			List<Building> middleHouses = GameData.Instance.buildingFunctions.GetCompletedBuildingsBy(faction.playerIndex, BuildingType.MiddleHouse).ToList();
			List<Building> largehouses = GameData.Instance.buildingFunctions.GetCompletedBuildingsBy(faction.playerIndex, BuildingType.LargeHouse).ToList();
			
			// Capacity counts 10, 30 and 100 per small, middle and large house, plus the starting
			// settlers, minus the settlers the houses still report as remaining. Example: 3 small
			// houses, 1 middle house, 20 starting settlers and 5 remaining gives 30 + 30 + 20 - 5
			// = 75.
			int cap = numberOfSmallHouses * 10
			+ numberOfMiddleHouses * 30
			+ numberOfLargeHouses * 100
			+ startingSettlerCount[faction.playerIndex]
					- (smallHouses.Sum(house => house.GetRemainingSettlers()))
					- (middleHouses.Sum(house => house.GetRemainingSettlers()))
					- (largehouses.Sum(house => house.GetRemainingSettlers()));
			GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, " cap:" + cap.ToString() + " settlers: " + settlersInGame.ToString() + " startsettlers" + startingSettlerCount[faction.playerIndex].ToString());
			// A house size is only eligible when capacity exceeds settlers by more than one house
			// of that size holds. With cap 75 and 60 settlers, 75 > 70 allows a small house, but
			// 75 > 90 fails for a middle one.
			if (cap > settlersInGame + 10 && smallHouses.Any())
			{
				// Where is lazy, so CrushBuilding runs on zero-remaining houses in order until one
				// returns true; the body then runs once for that house and returns.
				foreach (Building smallHouse in smallHouses.Where(smallHouse => smallHouse.GetRemainingSettlers() == 0 && GameData.Instance.buildingFunctions.CrushBuilding(faction, BuildingType.SmallHouse, smallHouse.center)))
				{
					GameData.Instance.logger.Log(-1, CLASS_NAME, "CrushNotNeededHouses! Player:"+ faction.playerIndex.ToString());
					// The faction's record is matched by center distance under 4. Then an economy
					// manager, if one is registered, is asked to add a wood cutter outside its
					// building list.
					CustomBuilding crushedBuilding = faction.buildingsBuild.Find(b => b.Coord.DistanceTo(smallHouse.center) < 4);
					faction.buildingsBuild.Remove(crushedBuilding);
					(faction.managers.Find(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER) as EconomyManager)?.AddBuildingAndIgnoreBuildingList(new CustomBuilding(BuildingType.WoodCutter, BuildingVariant.Variant1));
					return true;
				}
			}
			if (cap > settlersInGame + 30 && middleHouses.Any())
			{
				foreach (Building middleHouse in middleHouses)
				{
					if (middleHouse.GetRemainingSettlers() == 0 && GameData.Instance.buildingFunctions.CrushBuilding(faction, BuildingType.MiddleHouse, middleHouse.center))
					{
						GameData.Instance.logger.Log(-1, CLASS_NAME, "CrushNotNeededHouses! Player:" + faction.playerIndex.ToString());
						CustomBuilding crushedBuilding = faction.buildingsBuild.Find(b => b.Coord.DistanceTo(middleHouse.center) < 4);
						faction.buildingsBuild.Remove(crushedBuilding);
						(faction.managers.Find(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER) as EconomyManager)?.AddBuildingAndIgnoreBuildingList(new CustomBuilding(BuildingType.WoodCutter, BuildingVariant.Variant1));
						return true;
					}
				}
			}
			// A crushed large house is followed by a stone cutter request instead of a wood
			// cutter.
			if (largehouses.Any() && cap > settlersInGame + 100)
			{
				foreach (Building largeHouse in largehouses) {
					if (largeHouse.GetRemainingSettlers() == 0 && GameData.Instance.buildingFunctions.CrushBuilding(faction, BuildingType.LargeHouse, largeHouse.center)) {
						GameData.Instance.logger.Log(-1, CLASS_NAME, "CrusheNotNeededHouses! Player:" + faction.playerIndex.ToString());
						CustomBuilding crushedBuilding = faction.buildingsBuild.Find(b => b.Coord.DistanceTo(largeHouse.center) < 4);
						faction.buildingsBuild.Remove(crushedBuilding);
						(faction.managers.Find(m => m.GetManagerTyp() == ManagerTyp.ECONOMY_MANAGER) as EconomyManager)?.AddBuildingAndIgnoreBuildingList(new CustomBuilding(BuildingType.StoneCutter, BuildingVariant.Variant1));
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// For each stone cutter, counts stones within radius 29 of its door. Fewer than 10 queues
		/// a replacement, and none at all also crushes it, so a cutter with 0 stones gets both.
		/// </summary>
		public static void CheckStoneCutters(Faction faction) {

			foreach (Building stoneCutter in GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.StoneCutter))
			{
				int numberOfStonesAround = MapFunctions.GetNumberOfStonesAround(stoneCutter.door, 29, faction.playerIndex, false);
				if (numberOfStonesAround < 10) {
					ReplaceBuilding(stoneCutter, faction);
				}
				if (numberOfStonesAround == 0)
				{
					
					GameData.Instance.buildingFunctions.CrushBuilding(faction, BuildingType.StoneCutter, stoneCutter.center);
					// Matches the record by center distance under 4; if nothing matches, Remove
					// returns false and every tracked building is logged.
					CustomBuilding customBuilding = faction.buildingsBuild.Find(b => b.Coord.DistanceTo(stoneCutter.center)<4);
					var crushed = faction.buildingsBuild.Remove(customBuilding);
					GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "CheckStoneCutters Player:" + faction.playerIndex.ToString() + " Building " +customBuilding?.ToString()+" removed " + crushed.ToString()+"B:"+stoneCutter.ToString());
					if (!crushed) {
						foreach (CustomBuilding building in faction.buildingsBuild) {
							GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, building.ToString());
						}
					}
				}
			}
		}

		/// <summary>
		/// Follows the same pattern for wood cutters, except that any cutter whose center lies
		/// within 30 of a forester is skipped entirely.
		/// </summary>
		public static void CheckWoodCutters(Faction faction) {
			var foresters = GameData.Instance.buildingFunctions.GetBuildingCoords(faction.playerIndex, BuildingType.Forester).ToList();
			foreach (Building woodCutter in GameData.Instance.buildingFunctions.GetBuildingsBy(faction.playerIndex, BuildingType.WoodCutter))
			{
				if(!IsCoordNearbyBuilding(foresters, woodCutter, 30)) {
					var treesAround = MapFunctions.GetNumberOfWoodAround(woodCutter.door, 29, faction.playerIndex, false);
					// For non-negative counts, below 1 and equal to 0 are the same, so a treeless
					// cutter is both given a replacement and crushed.
					if (treesAround < 1) {
						ReplaceBuilding(woodCutter, faction);
					}
					if (treesAround == 0) {

						GameData.Instance.buildingFunctions.CrushBuilding(faction, BuildingType.WoodCutter, woodCutter.center);
						// Unlike the stone cutter check, the record must sit exactly on the
						// building's center.
						CustomBuilding customBuilding = faction.buildingsBuild.Find(b => b.Coord.Equals(woodCutter.center));
						var crushed = faction.buildingsBuild.Remove(customBuilding);
						GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "CheckWoodCutters Player:" + faction.playerIndex.ToString()+ " Building " + customBuilding?.ToString() + " removed " + crushed.ToString() + "B:" + woodCutter.ToString());
						if (!crushed)
						{
							foreach (CustomBuilding building in faction.buildingsBuild)
							{
								GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, building.ToString());
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True at the first coordinate strictly closer than distance to the building center; an
		/// empty sequence gives false.
		/// </summary>
		static bool IsCoordNearbyBuilding(IEnumerable<Coord> coords, Building building, int distance) {
			foreach (Coord coord in coords) {
				if (Utilities.GetDistance(coord, building.center.x, building.center.y) < distance) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// If the faction has a record at exactly this center, queues a new building of the same
		/// type and recorded variant at the front of buildingsToBuild.
		/// </summary>
		public static void ReplaceBuilding(Building building, Faction faction)
		{
			CustomBuilding customBuilding = faction.buildingsBuild.Find(b => b.Coord.Equals(building.center));
			if (customBuilding != null) {
				// Prevents queuing twice, since both cutter checks call this on every cycle while
				// a cutter stays depleted.
				if (!AlreadyReplaced.Contains(building.center)) {
					GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "ReplaceBuilding: building: " + building.ToString());
					AlreadyReplaced.Add(building.center);
					faction.buildingsToBuild.AddFirst(new CustomBuilding(building.type, customBuilding.Variant));
				}
			}
			else {
				// With no matching record, nothing is queued and the whole buildingsBuild list is
				// written to the log.
				GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, "ReplaceBuilding: Cant find Building building: " + building.ToString() + " PLAYER " + faction.playerIndex.ToString());
				foreach (CustomBuilding b in faction.buildingsBuild)
				{
					GameData.Instance.logger.Log(faction.playerIndex, CLASS_NAME, b.ToString());
				}
			}

		}
	}
}
