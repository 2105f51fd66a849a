namespace LogicEngine
{
    /// <summary>
    /// Movement mode of a map party; None (the zero value) means no override.
    /// RandomWandering, Fear, Target and Attack rise in that order: MovingParty.OnCommandExecute ranks alerts by it.
    /// </summary>
    public enum eMoveBehaviour
    {
        None,
        Protection,
        RandomWandering,
        Fear,
        Target,
        Attack,
        Return,
        RandomVector
    }
}
