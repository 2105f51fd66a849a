namespace LogicEngine
{
    /// <summary>
    /// Movement mode of a map party; None (the zero value) means no override.
    /// </summary>
    public enum eMoveBehaviour
    {
        None,
        Attack,
        Protection,
        Target,
        Fear,
        RandomWandering,
        Return,
        RandomVector
    }
}
