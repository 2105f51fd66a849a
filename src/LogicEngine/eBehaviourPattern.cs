namespace LogicEngine
{
    /// <summary>
    /// Temper of a creature type. Aggressive is the zero value (CreatureType.cs relies on it).
    /// </summary>
    public enum eBehaviourPattern
    {
        Aggressive,
        Neutral,
        Cowardly
    }
}
