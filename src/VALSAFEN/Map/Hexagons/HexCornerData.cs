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
		/// corner 3 of Neighbor(1) or corner 5 of Neighbor(2).
		/// </summary>
		public bool Equals(HexCornerData other)
		{
			return (Coord == other.Coord && Corner == other.Corner) ||
							SharesCorner(this, other) || SharesCorner(other, this);
		}

		private static bool SharesCorner(HexCornerData a, HexCornerData b)
		{
			return (a.Coord.Neighbor(a.Corner) == b.Coord && (a.Corner + 2) % 6 == b.Corner) ||
							(a.Coord.Neighbor((a.Corner + 1) % 6) == b.Coord &&
								(a.Corner + 4) % 6 == b.Corner);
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
