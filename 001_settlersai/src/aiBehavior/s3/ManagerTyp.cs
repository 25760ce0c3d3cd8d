/*
 * Lists the kinds of AI managers. No member has an explicit value, so each gets its position
 * counted from 0: ECONOMY_MANAGER is 0 and GEO_DISCOVERY_MANAGER is 17.
 */
namespace settlers_ai.aiBehavior.s3
{
    public enum ManagerTyp

    {
        ECONOMY_MANAGER,
        HOUSE_MANAGER,
        LAND_EXTENSION_MANAGER,
        TOOL_MANAGER,
        MILITARY_MANAGER,
        PIO_LAND_EXTENSION_MANAGER,
        PRIEST_MANAGER,
        MARKET_MANAGER,
        TOWER_MANAGER,
        WORKING_AREA_MANAGER,
        MISSING_BUILDING_MANAGER,
        CRUSH_MANAGER,
        MAP_TILE_MANAGER,
        HEAL_SOLDIERS_MANAGER,
        RESERVE_BUILDING_SPACE_MANAGER,
        SEARCH_POSITIONS_TO_CLAIM_MANAGER,
        EXPANSION_PLANER_MANAGER,
        GEO_DISCOVERY_MANAGER,
    }
}
