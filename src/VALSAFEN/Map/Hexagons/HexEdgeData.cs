/*
 * Describes the edge shared by two hexes. The constructor finds the neighbor direction from Coord1
 * to Coord2 and stores that edge's two corner points. Equality ignores the order of the two
 * coords.
 */
using System;
using LogicEngine;
using UnityEngine;

namespace ValsaFen.Map.Hexagons
{
	[Serializable]
	public struct HexEdgeData : IEquatable<HexEdgeData>
	{
		public static readonly HexEdgeData origin = default;
		public HexCoord Coord1;
		public HexCoord Coord2;
		public int NeighborIndex;

		public Vector2 Point1 { get; set; }
		public Vector2 Point2 { get; set; }

		public HexEdgeData(HexCoord coord1, HexCoord coord2)
		{
			this = default;
			Coord1 = coord1;
			Coord2 = coord2;

			// If Coord2 is not adjacent to Coord1, NeighborIndex stays 0.
			for (int i = 0; i < 6; i++)
			{
				if (Coord1.Neighbor(i) != Coord2)
				{
					continue;
				}

				NeighborIndex = i;

				break;
			}

			// The edge runs between corners NeighborIndex - 1 and NeighborIndex of Coord1.
			Point1 = Coord1.Corner(NeighborIndex - 1).Vector2();
			Point2 = Coord1.Corner(NeighborIndex).Vector2();
		}

		/// <summary>
		/// The points and NeighborIndex are ignored, so the edges (a, b) and (b, a) are equal.
		/// </summary>
		public bool Equals(HexEdgeData other)
		{
			return (Coord1 == other.Coord1 && Coord2 == other.Coord2) ||
							(Coord1 == other.Coord2 && Coord2 == other.Coord1);
		}

		public bool HasCoord(HexCoord coord)
		{
			return Coord1 == coord || Coord2 == coord;
		}
	}
}
