/*
 * Generates the map for tutorial chapter three. It uses the same centred start and mountain border
 * as chapter one. Its only goal is a DeadBody location on a free, accessible hex, picked at random
 * from a ring.
 */
using System.Collections.Generic;
using System.Linq;
using static LogicEngine.GameData;
using UnityEngine;

namespace LogicEngine
{
	public class Tutorial_Chapter03_MapGenerator : BaseMapGenerator
	{
		internal override void Init()
		{
			base.Init();
		}

		protected override void GenerateStartCoord()
		{
			HexCoord startCoord = HexUtils.GetCoordFromXY(CampaignMap.X / 2, CampaignMap.Y / 2);
			while (MapUtils.CoordData(startCoord).BiomeType.Impassable)
			{
				startCoord.q++;
			}
			_map.StartCoord = startCoord;
		}

		protected override void BeforeGenerateBiomes()
		{
			GenerateMountainsBorder();
		}
		
		protected override void GenerateGoals()
		{
			Location location = null;
			int distance = 3;
			List<HexCoord> hexes = new List<HexCoord>();
			while (hexes.Count == 0)
			{
				// The ring is centred at x = X/2, y = Y, and its radius grows by 2 from 3 (3, 5,
				// 7…) until a candidate remains; shuffling makes hexes[0] a random pick.
				hexes = GameUtils.Shuffle<HexCoord>(HexUtils.GetCircle(HexUtils.GetCoordFromXY(CampaignMap.X / 2, CampaignMap.Y), distance));
				// Off-map hexes are dropped first, because the next filter dereferences CoordData.
				hexes.RemoveAll(coord => MapUtils.CoordData(coord) == null);
				hexes.RemoveAll(coord => coord == _map.StartCoord || MapUtils.CoordData(coord).Location != null || !IsAccessible(coord));
				distance += 2;
			}
			location = new Location { Type = LocationTypes_Obj.DeadBody, Coord = hexes[0] };
			AddLocationToCoord(location, hexes[0]);
			AddCoordValidation(location.Coord);
			
		}
	}
}
