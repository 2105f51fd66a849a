namespace LogicEngine
{
    /// <summary>
    /// Map axis along which difficulty grows (X for Horizontal, Y for Vertical).
    /// </summary>
    public enum eDifficultyDirection
    {
        Horizontal,
        Vertical
    }
}
