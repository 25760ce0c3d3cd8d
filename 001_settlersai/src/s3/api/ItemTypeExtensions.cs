/*
 * Sorts item types into tools or weapons by fixed lists; any item type in neither list returns
 * false from both methods.
 */
namespace settlers_ai.s3.api {
	public static class ItemTypeExtensions {

	    public static bool IsTool(this ItemType type) {
	        return type == ItemType.Ax || type == ItemType.Hammer || type == ItemType.Pickaxe || type == ItemType.Saw || type == ItemType.FishingRod || type == ItemType.Scythe || type == ItemType.Shovel;
        }
	    
	    public static bool IsWeapon(this ItemType type) {
	        return type == ItemType.Swords || type == ItemType.Bows || type == ItemType.Spears;
        }
    }
}
