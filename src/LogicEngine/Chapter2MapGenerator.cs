/*
 * Generates the second chapter's map, with biome difficulty running from top to bottom instead of
 * left to right. Before biomes, a mountain border and mountain ridges are laid. Each hex then
 * picks a biome whose difficulty band covers its row, or any setting whose bounds are both zero.
 * The start is chosen near the top centre. Goals add a chest, a magic source, an anomaly and a
 * guarded colony, and the colony's quest marker points at that colony.
 */
using VALSAFEN;
using System.Linq;

namespace LogicEngine
{
    public class Chapter2MapGenerator : BaseMapGenerator
    {
        internal override void Init()
        {
            base.Init();

            CampaignMap = GameData.CampaignMaps_Obj.Chapter2;
        }

        protected override GenerationSettings GetAllowedGenerationSettingsByCoord(HexCoord coord)
        {
            // Bands are converted to rows with GetYFromPercent. Settings with MinDifficulty and
            // MaxDifficulty both 0 are allowed on every row.
            var allowedSettings = CampaignMap.Biomes.FindAll(settings => Extensions.InRange(coord.Y, GetYFromPercent(settings.MinDifficulty), GetYFromPercent(settings.MaxDifficulty)) || settings.MinDifficulty == 0 && settings.MaxDifficulty == 0).ToList();

            allowedSettings = FilterBiomeSettingsByDensity(allowedSettings);

            return allowedSettings.PickRandom();
        }

        protected override void GenerateStartCoord()
        {
            var coords = HexUtils.GetCircle(HexUtils.GetCoordFromXY(CampaignMap.X / 2, 5), 5);

            // Drops hexes that have no data, are impassable, or already hold a location, party or
            // danger; coords[0] then needs at least one hex to remain.
            coords.RemoveAll(coord => MapUtils.CoordData(coord) == null || MapUtils.CoordData(coord).BiomeType.Impassable || MapUtils.CoordData(coord).Location != null || MapUtils.CoordData(coord).Party != null || MapUtils.CoordData(coord).Dangers.Count > 0);

            _map.StartCoord = coords[0];

            GenerateHeightmap();
        }

        protected override void GenerateGoals()
        {
            var chestY = GetYFromPercent(60);
            AddLocationInRadius(GameData.InterestPointTypes_Obj.SpireChest, HexUtils.GetCoordFromXY(CampaignMap.X / 2, chestY), 1, 1, false);

            var location = AddLocationInRadius(GameData.LocationTypes_Obj.MagicSource, HexUtils.GetCoordFromXY(CampaignMap.X - 7, CampaignMap.Y - 7), 4, 1, false);

            if (location != null)
            {
                AddCoordValidation(location.Coord);
            }

            location = AddLocationInRadius(GameData.LocationTypes_Obj.Anomaly, HexUtils.GetCoordFromXY(5, 2 * CampaignMap.Y / 3), 6, 1, false);

            if (location != null)
            {
                AddCoordValidation(location.Coord);
            }

            // The colony's centre column is shifted randomly from the middle, at two thirds of the
            // height.
            location = AddLocationInRadius(GameData.Dwellings_Obj.WeaverColony, HexUtils.GetCoordFromXY(CampaignMap.X / 2 + DM.Random(-5, 5), 2 * CampaignMap.Y / 3), 1, 1, false);

            if (location != null)
            {
                AddCoordValidation(location.Coord);

                MapLogic.CreateCreatureParty(GameData.SpawnRuleLists_Obj.WeaverColonyL1.GetCreatures(), location.Coord, true);

                // The stage's first goal must be an AnyLocationGoal, or this cast throws; the
                // marker is pointed at the colony just placed.
                QuestGoal goal = new QuestGoal(GameData.QuestStages_Obj.SummoningBroodmother);
                ((AnyLocationGoal)goal.Goals[0]).UpdateMarkerLocation(location);

                SM.GameLogic.AddCommand(new AddQuestCommand(goal));
            }
        }

        protected override void BeforeGenerateBiomes()
        {
            GenerateMountainsBorder();
            GenerateBiomeRidges(GameData.Biomes_Obj.Mountains, 8, 7, 9, 0.75f, 50, 100);
        }

        protected override int GetSettingsAreaHexCount(GenerationSettings settings, EDifficultyDirection direction = EDifficultyDirection.LeftToRight)
        {
            // Any direction passed in is replaced, so area counts are measured top to bottom,
            // matching the row-based band test above.
            direction = EDifficultyDirection.TopToBottom;

            return base.GetSettingsAreaHexCount(settings, direction);
        }
    }
}
