/*
 * Enumerates the encyclopedia tabs that discovery cards are sorted into, running from
 * conversations and biomes through creatures and items to injuries and diseases.
 */
namespace VALSAFEN
{
    /// <summary>
    /// Encyclopedia tab; DiscoveryManager.GetCardsByCategory lists the cards of each.
    /// </summary>
    public enum EDiscoveryCategory
    {
        /// <summary>
        /// NONE is the first member, so it has value 0, which is the default of any unset
        /// EDiscoveryCategory.
        /// </summary>
        NONE,
        ALL,
        SPIRE_CONVERSATIONS,
        BIOMES,
        LOCATIONS,
        CREATURES,
        RESOURCES,
        ALCHEMICAL_SUBSTANCES,
        EQUIPMENT,
        BOOKS_AND_SCROLLS,
        WEATHER,
        TRAVEL_EFFECTS,
        ENCOUNTER_EFFECTS,
        TOKENS,
        MECHANICS,
        CREATURE_FAMILIES,
        HEX_EFFECTS,
        ENVIROMENTAL_EFFECTS,
        ENVIROMENTAL_CONDITIONS,
        INJURIES,
        DISEASES
    }
}
