/*
 * Describes a building by type, variant and coordinate, and compares and hashes by all three so
 * that equal descriptions match in sets and as dictionary keys.
 */
using settlers_ai.s3.api;

namespace settlers_ai.functions {
    public class CustomBuilding {

        public BuildingType Type { get; set; }
        public BuildingVariant Variant { get; set; }
        public Coord Coord { get; set; }

        public CustomBuilding(BuildingType type, BuildingVariant variant) {
            this.Type = type;
            this.Variant = variant;
            // Without a position the coordinate defaults to (0, 0), so two such buildings of the
            // same type and variant compare equal.
            this.Coord = new Coord(0, 0);
        }

        public CustomBuilding(BuildingType type, BuildingVariant variant, Coord coord) {
            this.Type = type;
            this.Variant = variant;
            this.Coord = coord;
        }

        public override string ToString() {
            return string.Format("{0} {1} {2}", Type, Variant, Coord);
        }

        public override bool Equals(object obj) {
            if (obj == null)
                return false;
            // Requires the exact same runtime type, so a subclass instance never equals a plain
            // CustomBuilding even when its fields match.
            if (this.GetType() != obj.GetType())
                return false;
            CustomBuilding other = (CustomBuilding) obj;
            if (this.Type != other.Type)
                return false;
            if (this.Variant != other.Variant)
                return false;
            // Position equality is whatever Coord's own Equals decides.
            if (!this.Coord.Equals(other.Coord))
                return false;
            return true;
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal objects always get equal
        /// hashes. The chain starts at 17*23 plus the type's hash.
        /// </summary>
        public override int GetHashCode() {
            unchecked // overflow is fine!
            {
                int result = 17;
                result = result * 23 + this.Type.GetHashCode();
                result = result * 23 + this.Variant.GetHashCode();
                result = result * 23 + this.Coord.GetHashCode();
                return result;
            }
        }
    }
}
