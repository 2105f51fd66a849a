namespace LogicEngine
{
    /// <summary>
    /// How many targets a spell takes. Single is the zero value, the default the loaders fall
    /// back to.
    /// </summary>
    public enum eTarget
    {
        Single,
        Pair,
        Triple,
        All,
        Random,
        Side
    }
}
