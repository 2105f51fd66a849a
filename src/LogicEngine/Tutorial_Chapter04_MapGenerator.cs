/*
 * Generates the map for tutorial chapter four. It starts at the centre like the other tutorials,
 * adds a mountain border and seeds a Ruins biome at the map centre. It then places three goals in
 * order: a chest near _centerCoord, one GigglerOffspring party near that chest, and one
 * GigglerAdult party near a point offset by 5 in q and r.
 */
using System.Collections.Generic;
using System.Linq;
using static LogicEngine.GameData;
using UnityEngine;

namespace LogicEngine
{
	public class Tutorial_Chapter04_MapGenerator : BaseMapGenerator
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
			GenerateBiome(Biomes_Obj.Ruins, HexUtils.GetCoordFromXY(CampaignMap.X / 2, CampaignMap.Y / 2));
		}
		
		protected override void GenerateGoals()
		{
			//chest
			Location location = null;
			int distance = 2;
			List<HexCoord> hexes = new List<HexCoord>();
			while (hexes.Count == 0)
			{
				// The radius grows 2, 4, 6… until a free, accessible hex on the map remains; the
				// shuffle randomises the chosen chest hex.
				hexes = GameUtils.Shuffle<HexCoord>(HexUtils.GetCircle(new HexCoord(_centerCoord.q, _centerCoord.r), distance));
				hexes.RemoveAll(coord => MapUtils.CoordData(coord) == null);
				hexes.RemoveAll(coord => coord == _map.StartCoord || MapUtils.CoordData(coord).Location != null || !IsAccessible(coord));
				distance += 2;
			}
			location = new Location { Type = LocationTypes_Obj.Chest, Coord = hexes[0] };
			AddLocationToCoord(location, hexes[0]);
			AddCoordValidation(location.Coord);
			
			//creature
			distance = 3;
			List<HexCoord> creatureHexes = new List<HexCoord>();
			while (creatureHexes.Count == 0)
			{
				// This searches a donut from 1 to distance around the chest, starting at 3 and
				// growing by 1, keeping accessible hexes whose biome suits GigglerOffspring. The
				// list is not shuffled, so the first remaining hex is taken in GetDonut order.
				creatureHexes = HexUtils.GetDonut(location.Coord, 1, distance);
				creatureHexes.RemoveAll(coord => MapUtils.CoordData(coord) == null);
				creatureHexes.RemoveAll(coord => coord == _map.StartCoord || !Creatures_Obj.GigglerOffspring.Biomes.Contains(MapUtils.CoordData(coord).BiomeType) || !IsAccessible(coord));
				distance += 1;
			}
			MapLogic.CreateCreatureParty(Creatures_Obj.GigglerOffspring, creatureHexes[0], 1);
			
			//big creature
			creatureHexes = GameUtils.Shuffle<HexCoord>(HexUtils.GetCircle(new HexCoord(_centerCoord.q +5, _centerCoord.r + 5), 3));
			// Off-map hexes go first, because the next filter dereferences CoordData.
			creatureHexes.RemoveAll(coord => MapUtils.CoordData(coord) == null);
			creatureHexes.RemoveAll(coord => MapUtils.CoordData(coord) == null ||  coord == _map.StartCoord || MapUtils.CoordData(coord).BiomeType.Impassable);
			// Only this one radius-3 circle is tried. The first shuffled hex whose biome suits
			// GigglerAdult gets the party, and if none suits, no adult is placed.
			foreach (var hex in creatureHexes)
			{
				if (Creatures_Obj.GigglerAdult.Biomes.Contains(MapUtils.CoordData(hex).BiomeType))
				{
					MapLogic.CreateCreatureParty(Creatures_Obj.GigglerAdult, hex, 1);
					break;
				}
			}
		}
	}
}
