/*
 * Generates the map for tutorial chapter one. The start hex is the map centre, moved by increasing
 * q until its biome is passable. A mountain border is laid before the biomes, the base goals are
 * kept, and after generation the player party's sustenance is reset to the starting constant.
 */
using UnityEngine;

namespace LogicEngine
{
	public class Tutorial_Chapter01_MapGenerator : BaseMapGenerator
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

		protected override void AfterGenerateAll()
		{
			base.AfterGenerateAll();
			SM.Game.PlayerParty.HungerSystem.Sustenance = CONST.STARTING_SUSTENANCE;
		}

		protected override void GenerateGoals()
		{
			base.GenerateGoals();
		}
	}
}
