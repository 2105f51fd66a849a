namespace LogicEngine
{
    /// <summary>
    /// A member of a Party (a character or a creature).
    /// </summary>
    public interface IPartyMember
    {
        Party Party { get; set; }
        void NewTurn();
    }
}
