namespace LogicEngine
{
    /// <summary>
    /// Something with a place on the map.
    /// </summary>
    public interface IHasCoord
    {
        HexCoord Coordinate { get; }
    }
}
