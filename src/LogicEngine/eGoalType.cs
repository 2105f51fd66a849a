namespace LogicEngine
{
    /// <summary>
    /// Kind of quest goal a GoalType creates.
    /// </summary>
    public enum eGoalType
    {
        CompleteLocation,
        CompleteAnyLocation,
        CollectItems,
        ConsumeItem,
        KillCreatures,
        WinEncounter
    }
}
