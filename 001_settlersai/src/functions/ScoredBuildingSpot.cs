using System;
using System.Collections.Generic;
using settlers_ai.common;
using settlers_ai.s3.api;
using settlers_ai.services;

namespace settlers_ai.functions {
    
	/// <summary>
	/// Evaluation a building spot by Building class.
	/// </summary>
	public class ScoredBuildingSpot {

		/// <summary>
		/// Contains all occupied by the building coordinates to checks for clearance.
		/// </summary>
		public HashSet<Coord> blockedCoords{ get; set;}

	
		/// <summary>
		/// The building spot this evaluation was carried out.
		/// </summary>
		private readonly BuildingSpot buildingSpot;

		/// <summary>
		/// The rating of the building spot by building
		/// </summary>
		private int score = Int32.MaxValue;
		/// <summary>
		/// This auto-property is separate from the score field. GetBuildingScore and
		/// SetBuildingScore use the field, not this property.
		/// </summary>
		public int BuildingScore{ get; set;}

		/// <summary>
		/// The digging effort.
		/// </summary>
		private readonly int diggingEffort;

		private readonly BuildingType buildingType;

		public BuildingVariant Variant { get; set; }


		/// <summary>
		/// The score argument replaces the Int32.MaxValue default. diggingEffort is stored as an
		/// int of its own, next to the byte value inside buildingSpot.
		/// </summary>
		public ScoredBuildingSpot(BuildingSpot buildingSpot, int score, int diggingEffort, BuildingType buildingType, BuildingVariant variant) {
			this.Variant = variant;
			this.buildingSpot = buildingSpot;
			this.score = score;
			this.buildingType = buildingType;
			this.diggingEffort = diggingEffort;
		}

		/// <summary>
		/// Returns digging effort.
		/// </summary>
		/// <returns>The digging effort.</returns>
		public int GetDiggingEffort(){
			return this.diggingEffort;
		}

		/// <summary>
		/// Returns the building type.
		/// </summary>
		/// <returns>The building type.</returns>
		public BuildingType GetBuildingType(){
			return this.buildingType;
		}

		/// <summary>
		/// Returns building spot target coordinates.
		/// </summary>
		/// <returns>The building spot.</returns>
		public BuildingSpot GetBuildingSpot(){
			return this.buildingSpot;
		}

		/// <summary>
		/// Returns building spot evaluation score.
		/// </summary>
		/// <returns>The building score.</returns>
		public int GetBuildingScore(){
			return this.score;
		}

		/// <summary>
		/// Assign a new building spots rating-
		/// </summary>
		/// <param name="score">Score.</param>
		public void SetBuildingScore(int score){
			// Only the score changes; spot, type and digging effort are fixed at construction.
			this.score = score;
		}

	}
}
