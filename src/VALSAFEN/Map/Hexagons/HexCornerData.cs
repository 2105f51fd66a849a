using System;
using LogicEngine;
using UnityEngine;

namespace ValsaFen.Map.Hexagons
{
	[Serializable]
	public struct HexCornerData : IEquatable<HexCornerData>
	{
		public HexCoord Coord;
		public int Corner;

		/// <summary>
		/// Matches the same point named from an adjacent hex. For example, corner 1 here equals
		/// corner 5 of Neighbor(1) or corner 3 of Neighbor(2).
		/// </summary>
		public bool Equals(HexCornerData other)
		{
			return (Coord.Neighbor(Corner) == other.Coord && Corner == other.Corner - 4) ||
							(Coord.Neighbor(Corner + 1) == other.Coord &&
								Corner == other.Corner - 2);
		}

		public override bool Equals(object obj)
		{
			if (obj is HexCornerData data)
			{
				return Equals(data);
			}

			return false;
		}
	}
}
