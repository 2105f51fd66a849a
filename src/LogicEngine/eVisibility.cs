namespace LogicEngine
{
    /// <summary>
    /// Fog state of a map cell or object. Hidden is the zero value, the default that the loaders
    /// fall back to and that packing leaves out.
    /// </summary>
    public enum eVisibility
    {
        Hidden,
        Visible,
        Explored,
        Any,
        PartiallyExplored,
        None
    }
}
