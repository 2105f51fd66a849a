namespace LogicEngine
{
    /// <summary>
    /// A character of the player, seen either as its Character or as its Mage in an encounter.
    /// </summary>
    public interface IDisciple
    {
        Character GetCharacter { get; }
        Mage GetMage { get; }
    }
}
