namespace LogicEngine
{
    /// <summary>
    /// Which side a spell targets. Friend is not the zero value (SpellType.cs notes that a failed
    /// parse need not give Friend); new spells start as Enemy.
    /// </summary>
    public enum eTargetSide
    {
        Enemy,
        Friend,
        Any
    }
}
