/*
 * Represents an undirected segment between two integer grid points. Equality ignores the order of
 * the endpoints, and two edges count as connected when they share any endpoint.
 */
using UnityEngine;

namespace VALSAFEN.Map
{
    [System.Serializable]
    public struct CellEdge : System.IEquatable<CellEdge>
    {
        public Vector2Int PointA;
        public Vector2Int PointB;

        public CellEdge(Vector2Int pointA, Vector2Int pointB)
        {
            this.PointA = pointA;
            this.PointB = pointB;
        }

        /// <summary>
        /// Matches in either direction, so edge (1,2)-(3,4) equals edge (3,4)-(1,2).
        /// </summary>
        public bool Equals(CellEdge edge)
        {
            if (PointA == edge.PointA && PointB == edge.PointB)
                return true;
            if (PointA == edge.PointB && PointB == edge.PointA)
                return true;
            return false;
        }

        /// <summary>
        /// True when any endpoint of this edge coincides with any endpoint of the other, so an edge
        /// is always connected to itself.
        /// </summary>
        internal bool ConnectedTo(CellEdge edge)
        {
            return
                PointA == edge.PointA ||
                PointB == edge.PointB ||
                PointA == edge.PointB ||
                PointB == edge.PointA;
        }

        /// <summary>
        /// Returns the first shared endpoint, checking PointA before PointB. With no shared point
        /// it returns (0,0), so a (0,0) result alone does not show that a point was shared.
        /// </summary>
        internal Vector2Int GetConnectionPoint(CellEdge edge)
        {
            if (PointA == edge.PointA || PointA == edge.PointB)
            {
                return PointA;
            }
            if (PointB == edge.PointB || PointB == edge.PointA)
            {
                return PointB;
            }
            return new Vector2Int(0, 0);
        }

        public static bool operator ==(CellEdge edgeA, CellEdge edgeB)
        {
            return edgeA.Equals(edgeB);
        }

        public static bool operator !=(CellEdge edgeA, CellEdge edgeB)
        {
            return !(edgeA == edgeB);
        }
    }
}
