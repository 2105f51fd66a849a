/*
 * Enumerates the points in play at which a modifier can take effect, running from encounters and
 * their rounds through travel and days to cooking and alchemy.
 */
namespace LogicEngine
{
    /// <summary>
    /// Moment at which a modifier applies.
    /// </summary>
    public enum eModifierCondition
    {
        EntersEncounter,
        ModifierCheck,
        StartEncounter,
        FirstRound,
        StartRound,
        TokenPlayed,
        OpponentDestroyed,
        FinishEncounter,
        RetreatEncounter,
        StartDay,
        EnterHex,
        StartCooking,
        StartConcocting,
        Cooking,
        Alchemy
    }
}
