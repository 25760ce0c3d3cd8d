/*
 * Reads a script action that points up to a given number of a player's buildings, filtered by
 * area, building type and construction state, at a new work-center spot chosen by a named
 * preference. parse splits the parameters once and stores them in fields; execute reads those
 * fields later, so parse must succeed first. execute resolves the amount, asks buildingFunctions
 * for matching building indices, and calls getClosestPointByPreference for the first usable one.
 * That method scores free tiles near the building and passes the best spot, shifted by the
 * offsets, to gameApi.ChangeWorkCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using settlers_ai.common;
using settlers_ai.functions;
using settlers_ai.s3.api;
using settlers_ai.s3.mapScriptModel;
using settlers_ai.services;

namespace settlers_ai.s3.mapScriptModel.Actions
{
	public class ChangeTradeTargetInAreaToPreferenceAction : ScriptActionBase
	{
		private PlayerNumber pl;
		private Polygon area;
		private BuildingType[] buildings;
		private ConstructionState[] constructionStates;
		/// <summary>
		/// Holds either a literal integer or a variable name, and is resolved only when execute
		/// runs, not during parse.
		/// </summary>
		private string amountOrVariable;
		/// <summary>
		/// Compared by exact, case-sensitive string equality with the branch names in
		/// getClosestPointByPreference.
		/// </summary>
		private string preference;
		/// <summary>
		/// Added to the chosen spot's x and y, together with yOffset, just before the work center
		/// is changed.
		/// </summary>
		private int xOffset;
		private int yOffset;

		/// <summary>
		/// True when the area field begins with "!"; it is passed unchanged to the building query.
		/// </summary>
		private bool areaNegated;

		public override String isAction()
		{
			return ScriptAction.listOfActions[ScriptAction.CHANGE_TRADE_TARGET_IN_AREA_TO_PREFERENCE];
		}

		public override bool parse(String parameterString)
		{
			try
			{
				// Expected field order: player, area, building types, construction states, amount
				// or variable, preference, x offset, y offset.
				String[] split = ScriptFunctions.getParameters(parameterString);
				pl = new PlayerNumber(split[0]);

				try
				{
					// For "!forest" the flag is set and "forest" is looked up, so the map key
					// never includes the "!".
					areaNegated = split[1].StartsWith("!");
					if (areaNegated)
					{
						area = ScriptService.areaMap[split[1].Substring(1)];
					}
					else
					{
						area = ScriptService.areaMap[split[1]];
					}
				}
				catch (Exception)
				{
					// A missing area name is only logged: area stays null and parsing continues
					// with the next fields.
					GameData.Instance.logger.Log(-1, ScriptService.className, split[1] + " area does not exist. asume whole map");
				}

				// Types are separated by "|"; Enum.Parse throws on an unknown name, which the
				// outer catch turns into a false return.
				String[] typeStrings = split[2].Split('|');
				buildings = new BuildingType[typeStrings.Length];

				for (int i = 0; i < typeStrings.Length; i++)
				{
					buildings[i] = (BuildingType)Enum.Parse(typeof(BuildingType), typeStrings[i]);
				}

				typeStrings = split[3].Split('|');
				constructionStates = new ConstructionState[typeStrings.Length];

				for (int i = 0; i < typeStrings.Length; i++)
				{
					constructionStates[i] = (ConstructionState)Enum.Parse(typeof(ConstructionState), typeStrings[i]);
				}

				amountOrVariable = split[4];
				preference = split[5];
				// A non-numeric offset also throws here and fails the whole parse.
				xOffset = int.Parse(split[6]);
				yOffset = int.Parse(split[7]);
			}
			catch (Exception e)
			{
				GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + e.StackTrace);
				return false;
			}

			return true;
		}

		public override bool execute()
		{
			GameData.Instance.logger.Log(-1, ScriptService.className, "get amount for: " + amountOrVariable);
			// Stays 0 when neither parsing nor the variable lookup gives a value, and then the
			// loop below does not run.
			int amountToReduce = 0;
			try
			{
				// "3" gives 3 directly; a name such as "wood" makes int.Parse throw, so the catch
				// looks it up as a variable.
				amountToReduce = int.Parse(amountOrVariable);
			}
			catch (Exception e) //when here we have a variable
			{
				try
				{
					amountToReduce = ScriptService.variableMapFromGameNumber[amountOrVariable];
				}
				catch (Exception e2)
				{
					// The lookup failed too; the amount stays 0, so no building is changed.
					GameData.Instance.logger.Log(-1, ScriptService.className, "cant get amount for: " + amountOrVariable + " no integer and nothing stored in variables");
				}
			}

			List<int> buildingNumbers = GameData.Instance.buildingFunctions.GetBuildingIndexessInArea(area, pl, buildings, constructionStates, areaNegated);

			// The amount caps how many entries are scanned, but the return inside the loop ends
			// execute at the first non-negative index.
			for (int i = 0; i < buildingNumbers.Count && i < amountToReduce; i++)
			{
				// Negative entries in the result are skipped without counting against anything
				// else.
				if (buildingNumbers[i] >= 0)
				{
					Building building = GameData.Instance.buildingFunctions.GetBuilding(buildingNumbers[i]);

					BuildingSpot bestPoint = getClosestPointByPreference(building);
					GameData.Instance.logger.Log(-1, ScriptService.className,
						"change Workcenter to " + preference + " building " + buildingNumbers[i] + " " + building.type.ToString()
						+ " at " + building.center.x + "/" + building.center.y + " to: " + bestPoint.x + "/" + bestPoint.y);

					if (buildingNumbers[i] >= 0)
					{
						// With a best point of 40/60 and offsets 2/-1 the work center goes to
						// 42/59; the sum is cast to ushort before the call.
						GameData.Instance.gameApi.ChangeWorkCenter(buildingNumbers[i], (ushort)(bestPoint.x + xOffset), (ushort)(bestPoint.y + yOffset));
						return true;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Collects the tiles found by GetCoordsAroundBuilding with 15 and keeps those with
		/// objectId 0. It scores them with the search that the preference string names and returns
		/// the coordinates of the highest-scoring spot.
		/// </summary>
		private BuildingSpot getClosestPointByPreference(Building building)
		{
			List<Coord> stockArea = null;

			stockArea = MapFunctions.GetCoordsAroundBuilding(new Building[] { building }, 15);

			Race race = GameData.Instance.playerFunctions.GetPlayerFaction((sbyte)pl.playerIndex);


			GameData.Instance.logger.Log(-1, ScriptService.className, "leftover Tiles to use after buildings: " + stockArea.Count);
			// Keeps only tiles whose objectId is 0, so tiles with an object on them drop out of
			// the search.
			stockArea = stockArea.Where(cord => GameData.Instance.mapView.GetTile(cord.x, cord.y).objectId == 0).ToList();
			GameData.Instance.logger.Log(-1, ScriptService.className, "leftover Tiles to use after objects: " + stockArea.Count);



			GameData.Instance.logger.Log(-1, ScriptService.className, "got owned tiles " + stockArea.Count());

			// The economy sector index goes to every spot search below.
			int ecoSector = GameData.Instance.playerFunctions.GetEcoSectorIndex((sbyte)pl.playerIndex);

			ScoredBuildingSpot[] possibleSpots = null;

			if (preference == "FieldsWithTree")
			{
				// Candidate spots come from the woodcutter search; each one then gains one point
				// for each tree that GetNumberOfWoodAround counts with radius 10, so a spot scored
				// 5 with 3 trees ends at 8.
				possibleSpots = BestBuildingSpot.GetAllBuildingsSpotsBy((sbyte)pl.playerIndex, BuildingType.WoodCutter, stockArea.ToHashSet(), ecoSector, BuildingVariant.Variant1).ToArray();
				for (int i = 0; i < possibleSpots.Length; i++)
				{
					int numberOfTreesAround = MapFunctions.GetNumberOfWoodAround(
						new Coord
						{
							x = possibleSpots[i].GetBuildingSpot().x,
							y = possibleSpots[i].GetBuildingSpot().y
						}, 10, (sbyte)pl.playerIndex);
					if (numberOfTreesAround > 0)
					{
						possibleSpots[i].SetBuildingScore(possibleSpots[i].GetBuildingScore() + numberOfTreesAround);
					}
				}
			}
			else if (preference == "FieldsWithStone")
			{
				// Uses the same woodcutter candidate search as FieldsWithTree, then adds the stone
				// count with radius 10 to each spot's score.
				possibleSpots = BestBuildingSpot.GetAllBuildingsSpotsBy((sbyte)pl.playerIndex, BuildingType.WoodCutter, stockArea.ToHashSet(), ecoSector, BuildingVariant.Variant1).ToArray();
				for (int i = 0; i < possibleSpots.Length; i++)
				{
					GameData.Instance.logger.Log(-1, ScriptService.className, "checking spot: " + i);
					int stonesAround = MapFunctions.GetNumberOfStonesAround(
						new Coord { x = possibleSpots[i].GetBuildingSpot().x, y = possibleSpots[i].GetBuildingSpot().y }, 10, (sbyte)pl.playerIndex);
					if (stonesAround > 0)
					{
						possibleSpots[i].SetBuildingScore(possibleSpots[i].GetBuildingScore() + stonesAround);
					}
				}
			}
			else if (preference == "FieldsWithRiver")
			{
				// These Supports* and river branches differ only in the per-tile predicate; the
				// search uses the building's own type and the player's race.
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.IsRiver((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsPlanting")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsPlanting((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsFishing")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsFishing((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsGrain")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsGrain((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsRice")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsRice((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsWine")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsWine((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsTrees")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsTrees((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "SupportsPlank")
			{
				possibleSpots = BestBuildingSpot.FindScoredBuildingSpots((sbyte)pl.playerIndex, ecoSector, stockArea.ToHashSet(),
					building.type, race, (x, y) => GameData.Instance.mapView.SupportsPlank((ushort)x, (ushort)y), BuildingVariant.Variant1).ToArray();
			}

			else if (preference == "ResourceTypeCOAL")
			{
				// The ResourceType branches score spots through the mine search for the named
				// resource, using the building's own type.
				possibleSpots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.COAL, stockArea.ToHashSet(), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "ResourceTypeGEMS")
			{
				possibleSpots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.GEMS, stockArea.ToHashSet(), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "ResourceTypeGOLD")
			{
				possibleSpots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.GOLD, stockArea.ToHashSet(), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "ResourceTypeIRON")
			{
				possibleSpots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.IRON, stockArea.ToHashSet(), BuildingVariant.Variant1).ToArray();
			}
			else if (preference == "ResourceTypeSULFUR")
			{
				possibleSpots = BestBuildingSpot.ScoredBuildingSpotsForMine((sbyte)pl.playerIndex, ecoSector, building.type, ResourceType.SULFUR, stockArea.ToHashSet(), BuildingVariant.Variant1).ToArray();
			}

			// If no branch matched, possibleSpots is still null and the null-conditional passes
			// null on to GetBestSpotByScore.
			ScoredBuildingSpot bestSpot = BestBuildingSpot.GetBestSpotByScore(possibleSpots?.ToList());

			return bestSpot.GetBuildingSpot();
		}
	}
}
