namespace settlers_ai.s3.api {
	/// <summary>
	/// Contains evaluation a building spot by Building class.
	/// </summary>
	public struct BuildingSpot {
			
		/// <summary>
		/// The x coordinate on the map.
		/// </summary>
		public readonly ushort x;

		/// <summary>
		/// The y coordinate on the map.
		/// </summary>
		public readonly ushort y;

		/// <summary>
		/// The distance to the target point.
		/// </summary>
		public readonly ushort distance;

		/// <summary>
		/// The digging effort needed to level the space for this building.
		/// </summary>
		public readonly byte diggingEffort;
			
		/// <summary>
		/// All fields are readonly and can only be set here.
		/// </summary>
		public BuildingSpot(ushort x, ushort y, ushort distance, byte diggingEffort){
			this.x = x;
			this.y = y;
			this.distance = distance;
			this.diggingEffort = diggingEffort;
		}

		/// <summary>
		/// distance is not included in this text.
		/// </summary>
		public override string ToString(){
			return string.Format("BuildingSpot [x: {0}, y: {1}, diggingEffort: {2}]", x, y, diggingEffort);
		}
	}
}
