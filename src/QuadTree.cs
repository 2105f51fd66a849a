using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Point quad tree over a 2D rectangle. A node holds up to maxObjectCount objects; one more
/// splits it into four equal quadrants and moves its objects down into them. DrawDebug draws the
/// node rectangles as gizmos on the XZ plane (2D y is world z).
/// </summary>
public class QuadTree<T> where T : IQuadTreeObject
{
    /// <summary>
    /// Nodes this deep no longer split, so many objects at one point cannot split without end.
    /// </summary>
    private const int MaxDepth = 16;

    private readonly int m_maxObjectCount;
    private readonly Rect m_bounds;
    private readonly int m_depth;
    private readonly List<T> m_storedObjects;
    // Quadrants in the order: (x low, y low), (x high, y low), (x low, y high), (x high, y high).
    private QuadTree<T>[] m_cells;

    public QuadTree(int maxObjectCount, Rect bounds) : this(maxObjectCount, bounds, 0) { }

    private QuadTree(int maxObjectCount, Rect bounds, int depth)
    {
        m_maxObjectCount = maxObjectCount;
        m_bounds = bounds;
        m_depth = depth;
        m_storedObjects = new List<T>();
    }

    public void Insert(T objectToInsert)
    {
        if (m_cells != null)
        {
            m_cells[GetCellIndex(objectToInsert.GetPosition())].Insert(objectToInsert);
            return;
        }

        m_storedObjects.Add(objectToInsert);
        if (m_storedObjects.Count > m_maxObjectCount && m_depth < MaxDepth)
        {
            Split();
        }
    }

    private void Split()
    {
        float halfWidth = m_bounds.width / 2f;
        float halfHeight = m_bounds.height / 2f;
        m_cells = new QuadTree<T>[4];
        m_cells[0] = new QuadTree<T>(m_maxObjectCount, new Rect(m_bounds.x, m_bounds.y, halfWidth, halfHeight), m_depth + 1);
        m_cells[1] = new QuadTree<T>(m_maxObjectCount, new Rect(m_bounds.x + halfWidth, m_bounds.y, halfWidth, halfHeight), m_depth + 1);
        m_cells[2] = new QuadTree<T>(m_maxObjectCount, new Rect(m_bounds.x, m_bounds.y + halfHeight, halfWidth, halfHeight), m_depth + 1);
        m_cells[3] = new QuadTree<T>(m_maxObjectCount, new Rect(m_bounds.x + halfWidth, m_bounds.y + halfHeight, halfWidth, halfHeight), m_depth + 1);

        foreach (T storedObject in m_storedObjects)
        {
            m_cells[GetCellIndex(storedObject.GetPosition())].Insert(storedObject);
        }
        m_storedObjects.Clear();
    }

    /// <summary>
    /// The quadrant is chosen by the side of the centre lines, so a point on a centre line goes to
    /// the high side and a point outside the bounds to the nearest quadrant.
    /// </summary>
    private int GetCellIndex(Vector2 position)
    {
        Vector2 center = m_bounds.center;
        return (position.x >= center.x ? 1 : 0) + (position.y >= center.y ? 2 : 0);
    }

    public void DrawDebug()
    {
        Gizmos.DrawWireCube(new Vector3(m_bounds.center.x, 0f, m_bounds.center.y), new Vector3(m_bounds.width, 0f, m_bounds.height));
        if (m_cells != null)
        {
            foreach (QuadTree<T> cell in m_cells)
            {
                cell.DrawDebug();
            }
        }
    }
}
