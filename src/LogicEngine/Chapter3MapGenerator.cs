/*
 * Generates the third chapter's map, with biome difficulty banded by row like the second chapter.
 * Before biomes, it runs the base pre-biome step, a mountain border and two mountain ridge passes.
 * The start is picked near the top centre among free, passable hexes. The goal pass adds a chest,
 * a magic source and an anomaly, then queues the Contact quest.
 */
using VALSAFEN;
using System.Linq;

namespace LogicEngine
{
    public class Chapter3MapGenerator : BaseMapGenerator
    {
        internal override void Init()
        {
            base.Init();

            CampaignMap = GameData.CampaignMaps_Obj.Chapter3;
        }

        protected override GenerationSettings GetAllowedGenerationSettingsByCoord(HexCoord coord)
        {
            // A setting is allowed when the hex's row falls inside its band converted by
            // GetYFromPercent, or when both of its bounds are 0.
            var allowedSettings = CampaignMap.Biomes.FindAll(settings => Extensions.InRange(coord.Y, GetYFromPercent(settings.MinDifficulty), GetYFromPercent(settings.MaxDifficulty)) || settings.MinDifficulty == 0 && settings.MaxDifficulty == 0).ToList();

            allowedSettings = FilterBiomeSettingsByDensity(allowedSettings);

            return allowedSettings.PickRandom();
        }

        protected override void GenerateStartCoord()
        {
            var coords = HexUtils.GetCircle(HexUtils.GetCoordFromXY(CampaignMap.X / 2, 5), 5);

            // Occupied, dangerous, impassable or data-less hexes are removed; the start must come
            // from what remains, so at least one hex must survive.
            coords.RemoveAll(coord => MapUtils.CoordData(coord) == null || MapUtils.CoordData(coord).BiomeType.Impassable || MapUtils.CoordData(coord).Location != null || MapUtils.CoordData(coord).Party != null || MapUtils.CoordData(coord).Dangers.Count > 0);

            _map.StartCoord = coords[0];

            GenerateHeightmap();
        }

        protected override void GenerateGoals()
        {
            var chestY = GetYFromPercent(60);
            AddLocationInRadius(GameData.InterestPointTypes_Obj.SpireChest, HexUtils.GetCoordFromXY(CampaignMap.X / 2, chestY), 1, 1, false);

            var location = AddLocationInRadius(GameData.LocationTypes_Obj.MagicSource, HexUtils.GetCoordFromXY(CampaignMap.X - 5, CampaignMap.Y - 5), 4, 1, false);

            if (location != null)
            {
                AddCoordValidation(location.Coord);
            }

            // The anomaly is searched within radius 6 around column 2 at two thirds of the height,
            // and is validated only if placed.
            location = AddLocationInRadius(GameData.LocationTypes_Obj.Anomaly, HexUtils.GetCoordFromXY(2, 2 * CampaignMap.Y / 3), 6, 1, false);

            if (location != null)
            {
                AddCoordValidation(location.Coord);
            }

            SM.GameLogic.AddCommand(new AddQuestCommand(GameData.QuestStages_Obj.Contact));
        }

        protected override int GetSettingsAreaHexCount(GenerationSettings settings, EDifficultyDirection direction = EDifficultyDirection.LeftToRight)
        {
            // Forces top-to-bottom area counting whatever the caller passes.
            direction = EDifficultyDirection.TopToBottom;

            return base.GetSettingsAreaHexCount(settings, direction);
        }

        protected override void BeforeGenerateBiomes()
        {
            // Unlike chapter 2, this chapter runs the base pre-biome step first, before its border
            // and ridges.
            base.BeforeGenerateBiomes();
            GenerateMountainsBorder();
            GenerateBiomeRidges(GameData.Biomes_Obj.Mountains, 8, 7, 9, 0.8f, 0, 30);
            GenerateBiomeRidges(GameData.Biomes_Obj.Mountains, 8, 7, 9, 0.8f, 70, 100);
        }

        protected override void GenerateObjects()
        {
            base.GenerateObjects();
        }
    }
}
