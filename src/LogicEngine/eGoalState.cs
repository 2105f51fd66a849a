namespace LogicEngine
{
    /// <summary>
    /// Progress of a quest goal. Started is the zero value, the default that packing leaves out.
    /// </summary>
    public enum eGoalState
    {
        Started,
        InProgress,
        ReadyToComplete,
        Completed
    }
}
