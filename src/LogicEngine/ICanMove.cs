using System;
using System.Collections.Generic;

namespace LogicEngine
{
    /// <summary>
    /// A map entity that the AI moves (parties, areas, dangers).
    /// </summary>
    public interface ICanMove
    {
        HexCoord Coordinate { get; }
        List<clBiomeType> Biomes { get; }
        int MoveChance { get; }
        bool CanMove();
        MoveBehaviour GetMoveBehaviour();
        bool CanMoveTo(HexCoord coord);
        void MoveTo(HexCoord target, Action OnArrive);
    }
}
