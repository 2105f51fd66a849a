namespace LogicEngine
{
    /// <summary>
    /// Describes a choice offered to a map party (MovingParty.CanChooseAction); it carries no data
    /// yet.
    /// </summary>
    public struct stChoiceData
    {
    }
}
