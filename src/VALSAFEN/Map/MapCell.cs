/*
 * Models one square grid cell at Pos, with four corner points in doubled coordinates and four
 * edges that close them into a loop, both built in the constructor. SetNeighbours links the cell
 * to side and diagonal neighbours found in a position dictionary, and only cells already in that
 * dictionary get linked. isEdge, EdgeNeighbours, GetOpenEdges and SharesNeighbour all read those
 * lists. isEdge compares the neighbour counts with what a full grid of SM.Game.Map's size would
 * give. Dispose nulls the lists, after which the neighbour-based members other than
 * SharesNeighbour would throw.
 */
using System.Collections.Generic;
using FullSerializer;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.Map
{
    [System.Serializable]
    public class MapCell
    { 
        public Vector2Int Pos;

        /// <summary>
        /// Clears and then nulls all three neighbour lists; SharesNeighbour checks Neighbours for
        /// null, but isEdge, EdgeNeighbours and GetOpenEdges do not.
        /// </summary>
        public void Dispose()
        {
            Neighbours.Clear();
            Neighbours = null;
            NeighboursSides.Clear();
            NeighboursSides = null;
            NeighboursDiagonals.Clear();
            NeighboursDiagonals = null;
        }

        public List<Vector2Int> Points = new List<Vector2Int>();
        public List<CellEdge> Edges = new List<CellEdge>();
        /// <summary>
        /// Neighbour lists hold references between cells and are skipped by FullSerializer; they
        /// are filled only by SetNeighbours.
        /// </summary>
        [fsIgnore] public List<MapCell> Neighbours = new List<MapCell>();
        [fsIgnore] public List<MapCell> NeighboursSides = new List<MapCell>();
        [fsIgnore] public List<MapCell> NeighboursDiagonals = new List<MapCell>();

        public MapCell(Vector2Int pos)
        {
            Pos = pos;
            CreatePoints();
            CreateEdges();
        }

        /// <summary>
        /// Pairs each point with the next one and the last with the first, so the four points give
        /// four edges forming a closed loop.
        /// </summary>
        private void CreateEdges()
        {
            for (int i = 0; i < Points.Count; i++)
            {
                if (i < Points.Count - 1)
                {
                    Edges.Add(new CellEdge(Points[i], Points[i + 1]));
                }
                else
                {
                    Edges.Add(new CellEdge(Points[i], Points[0]));
                }
            }
        }

        /// <summary>
        /// Corners sit in a doubled grid: Pos*2 + (1,1) is the cell centre and the offsets reach
        /// its corners. For Pos (3,1) this gives (6,2), (8,2), (8,4), (6,4), so adjacent cells
        /// share corner coordinates.
        /// </summary>
        private void CreatePoints()
        {
                Points.Add(Pos * 2 + new Vector2Int(1, 1) + new Vector2Int(-1, -1));
                Points.Add(Pos * 2 + new Vector2Int(1, 1) + new Vector2Int(1, -1));
                Points.Add(Pos * 2 + new Vector2Int(1, 1) + new Vector2Int(1, 1));
                Points.Add(Pos * 2 + new Vector2Int(1, 1) + new Vector2Int(-1, 1));
        }


        /// <summary>
        /// Builds a new list on every access, holding the neighbours whose isEdge is true.
        /// </summary>
        public List<MapCell> EdgeNeighbours =>
            new List<MapCell>(Neighbours.FindAll(cell => cell.isEdge));

        /// <summary>
        /// A cell counts as an edge when its neighbour counts differ from those a complete grid
        /// gives for its position: 2 sides and 1 diagonal at a corner, 3 and 2 on a border, 4 and 4
        /// inside. Corners are tested first because they also match the border test.
        /// </summary>
        public bool isEdge
        {
            get
            {
                if (Pos == Vector2Int.zero || Pos == new Vector2Int(0, SM.Game.Map.SizeY - 1) ||
                    Pos == new Vector2Int(SM.Game.Map.SizeX - 1, SM.Game.Map.SizeY - 1) ||
                    Pos == new Vector2Int(SM.Game.Map.SizeX - 1, 0))
                {
                    return NeighboursSides.Count != 2 ||
                           (NeighboursSides.Count == 2 && (NeighboursDiagonals.Count != 1));
                }

                if (Pos.x == 0 || Pos.y == 0 || Pos.x == SM.Game.Map.SizeX - 1 || Pos.y == SM.Game.Map.SizeY - 1)
                {
                    return NeighboursSides.Count != 3 ||
                           (NeighboursSides.Count == 3 && (NeighboursDiagonals.Count != 2));
                }
                else
                {
                    return NeighboursSides.Count != 4 ||
                           (NeighboursSides.Count == 4 && (NeighboursDiagonals.Count != 4));
                }
            }
        }

        /// <summary>
        /// Each call appends to the lists, so a second call adds every neighbour again. Neighbours
        /// ends up holding the side cells first, then the diagonals.
        /// </summary>
        public void SetNeighbours(Dictionary<Vector2Int, MapCell> cellsDict)
        {
            Vector2Int checkPos = Pos + new Vector2Int(1, 0);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursSides.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(-1, 0);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursSides.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(0, -1);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursSides.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(0, 1);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursSides.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(1, 1);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursDiagonals.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(-1, -1);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursDiagonals.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(-1, 1);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursDiagonals.Add(cellsDict[checkPos]);
            }

            checkPos = Pos + new Vector2Int(1, -1);
            if (cellsDict.ContainsKey(checkPos))
            {
                NeighboursDiagonals.Add(cellsDict[checkPos]);
            }

            Neighbours.AddRange(NeighboursSides);
            Neighbours.AddRange(NeighboursDiagonals);
        }

        /// <summary>
        /// An edge is open when no side neighbour has a matching edge; the match uses CellEdge's ==
        /// operator through HasEdge. Diagonal neighbours are never consulted.
        /// </summary>
        internal List<CellEdge> GetOpenEdges()
        {
            List<CellEdge> returnEdges = new List<CellEdge>();
            foreach (var edge in Edges)
            {
                bool isOpenEdge = true;
                foreach (var neighbour in NeighboursSides)
                {
                    if (neighbour.HasEdge(edge))
                    {
                        isOpenEdge = false;
                    }
                }

                if (isOpenEdge)
                {
                    returnEdges.Add(edge);
                }
            }

            return returnEdges;
        }

        bool HasEdge(CellEdge edge)
        {
            foreach (var e in Edges)
            {
                if (e == edge)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when at least one cell appears in both cells' Neighbours lists; false for a null
        /// cell or for a cell whose lists were nulled by Dispose.
        /// </summary>
        public static bool SharesNeighbour(MapCell cellA, MapCell cellB)
        {
            if (cellA == null || cellB == null)
            {
                return false;
            }

            if (cellA.Neighbours == null || cellB.Neighbours == null)
            {
                return false;
            }

            var list = cellA.Neighbours.FindAll(cell => cellB.Neighbours.Contains(cell));

            return list.Count > 0;
        }
    }
}
