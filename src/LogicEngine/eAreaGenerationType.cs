namespace LogicEngine
{
    /// <summary>
    /// How an area type spreads over the map when generated. FillRate is the zero value, the
    /// default of a new AreaType.
    /// </summary>
    public enum eAreaGenerationType
    {
        FillRate,
        Fill,
        Cloud,
        Rings
    }
}
