using UnityEngine;

namespace VALSAFEN.Map
{
    /// <summary>
    /// A map object that reports its world bounds.
    /// </summary>
    public interface IHasBounds
    {
        Bounds GetBounds();
    }
}
