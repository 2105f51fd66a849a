using UnityEngine;

/// <summary>
/// An object stored in a QuadTree, placed by its 2D position.
/// </summary>
public interface IQuadTreeObject
{
    Vector2 GetPosition();
}
