/*
 * Lists the wiki page categories, which group items, living things, places, character traits,
 * conditions, magic and quest events.
 */
namespace VALSAFEN.UI
{
    /// <summary>
    /// Encyclopedia (wiki) page category.
    /// </summary>
    public enum ECategory
    {
        /// <summary>
        /// Values follow declaration order from 0, so inserting a member renumbers every later one
        /// wherever these values are stored as integers.
        /// </summary>
        Items,
        Items_Equipment,
        Items_Alchemy,
        Items_Books,
        FloraFauna,
        Humans,
        Creatures,
        Monsters,
        Biomes,
        Locations,
        PointsOfInterest,
        Dwellings,
        Deposits,
        Stats,
        Habitats,
        World,
        Spire,
        Factions,
        Character,
        Skills,
        Perks,
        Crafts,
        Recipes,
        IngredientProperties,
        Conditions,
        Abilities,
        Spells,
        Rituals,
        Quest_Events
    }
}
