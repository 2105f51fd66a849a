/*
 * Generates the first chapter's map by overriding hooks of BaseMapGenerator. Before biomes are
 * laid, a mountain ridge is traced from the top row to the bottom row at 30% of the width, with
 * four gaps left as bottlenecks. Each hex then gets a biome based on its side of that ridge: the
 * harder settings go to the right and the easier ones to the left. After the base creature pass,
 * each free bottleneck gets a guard party. The goal pass places a chest, a magic source and an
 * anomaly and queues the opening quest. ridgeCoords and ridgeBottleneckCoords are filled by
 * CreateMountainRidge, so that hook must run before biome settings, creatures or objects are
 * generated.
 */
using System.Collections.Generic;
using System.Linq;
using VALSAFEN;

namespace LogicEngine
{
    public class Chapter1MapGenerator : BaseMapGenerator
    {
        List<HexCoord> ridgeCoords;
        List<HexCoord> ridgeBottleneckCoords;

        /// <summary>
        /// Ridge position as a percent of map width; it is also the difficulty threshold that
        /// splits biome settings into an easier set and a harder set.
        /// </summary>
        const float RidgePercentPos = 30;

        int chaseCount = 3;
        
        internal override void Init()
        {
            base.Init();

            CampaignMap = GameData.CampaignMaps_Obj.Chapter1;
        }

        protected override void GenerateHeightmap(float scale = 100)
        {
            // The assignment means every call passes a scale of 1 to the base, whatever scale the
            // caller gave.
            base.GenerateHeightmap(scale = 1);
        }

        protected override void BeforeGenerateBiomes()
        {
            CreateMountainRidge();
        }

        protected override void GenerateStartCoord()
        {
            // Candidates are the hexes within radius 5 of column 5 at mid height; coords[0] below
            // needs this list to be non-empty.
            var coords = HexUtils.GetCircle(HexUtils.GetCoordFromXY(5, CampaignMap.Y / 2), 5);

            HexUtils.GetEmptyCoords(coords, _map);

            _map.StartCoord = coords[0];

            GenerateHeightmap();
        }

        protected override void AfterGenerateAll()
        {
            
        }

        protected override void GenerateCreatures()
        {
            base.GenerateCreatures();
            // Only bottleneck hexes that have coordinate data and no party yet get guards, so
            // parties placed by the base pass are kept.
            foreach (var coord in ridgeBottleneckCoords)
            {
                if (MapUtils.CoordData(coord) != null && MapUtils.CoordData(coord).Party == null)
                {
                    var creatures = new List<CreatureType>();
                    creatures.Add(GameData.Creatures_Obj.WatchmanProtector);

                    // DM.Random is evaluated again at every loop test, so the guardian count
                    // depends on successive rolls.
                    for (int i = 0; i < DM.Random(1, 2); i++)
                        creatures.Add(GameData.Creatures_Obj.WatchmanGuardian);

                    MapLogic.CreateCreatureParty(creatures, coord);
                }
            }
        }

        protected override void GenerateObjects()
        {
            foreach (var coord in ridgeBottleneckCoords)
            {
            }

            base.GenerateObjects();
        }

        protected override void GenerateGoals()
        {
            // The chest sits at 45% of the width, just right of the ridge, on the middle row.
            var chestX = GetXFromPercent(45);

            AddLocationInRadius(GameData.InterestPointTypes_Obj.SpireChest, HexUtils.GetCoordFromXY(chestX, CampaignMap.Y / 2), 1, 1, false);
            var location = AddLocationInRadius(GameData.LocationTypes_Obj.MagicSource, HexUtils.GetCoordFromXY(CampaignMap.X - 10, CampaignMap.Y / 2), 3, 1, false);

            // Only locations that were actually placed are registered for coordinate validation.
            if (location != null)
            {
                AddCoordValidation(location.Coord);
            }

            location = AddLocationInRadius(GameData.LocationTypes_Obj.Anomaly, HexUtils.GetCoordFromXY(CampaignMap.X - 2, 2 * CampaignMap.Y / 3), 3, 1, false);

            if (location != null)
            {
                AddCoordValidation(location.Coord);
            }
            SM.GameLogic.AddCommand(new AddQuestCommand(GameData.QuestStages_Obj.WildLands));
        }

        protected override GenerationSettings GetAllowedGenerationSettingsByCoord(HexCoord coord)
        {
            // Settings with both bounds at or above 30 count as hard and those with both at or
            // below 30 as easy. A setting spanning 30 (say 20 to 50) is in neither set and is
            // never excluded, and one with both bounds exactly 30 is in both.
            var hardBiomes = CampaignMap.Biomes.FindAll(settings => settings.MinDifficulty >= RidgePercentPos && settings.MaxDifficulty >= RidgePercentPos).ToList();
            var noHardBiomes = CampaignMap.Biomes.FindAll(settings => settings.MinDifficulty <= RidgePercentPos && settings.MaxDifficulty <= RidgePercentPos).ToList();

            // Looks up the ridge hex in the same row. Bottleneck hexes were removed from
            // ridgeCoords, so their rows find nothing and use the fallback below.
            var nearestRidgeCoord = ridgeCoords.Find(c => c.r == coord.r);
            
            // A failed Find gives the default coordinate, compared here with origin. The fallback
            // keeps the hex's own row and moves q to the ridge column.
            if (nearestRidgeCoord == HexCoord.origin)
            {
                nearestRidgeCoord = coord;
                nearestRidgeCoord.q = GetXFromPercent(RidgePercentPos);
            }

            var biomesToExclude = new List<GenerationSettings>();

            // Hexes left of the ridge lose the hard settings and the rest lose the easy ones. For
            // example, q 10 against a ridge at q 20 gives -10, so the hard settings are excluded.
            if (coord.q - nearestRidgeCoord.q < 0)
            {
                biomesToExclude = hardBiomes; 
            }
            else
            {
                biomesToExclude = noHardBiomes;
            }

            // Keeps settings whose difficulty band, converted to columns, contains the hex's X,
            // minus the excluded side's settings.
            var allowedSettings = CampaignMap.Biomes.FindAll(settings => Extensions.InRange(coord.X, GetXFromPercent(settings.MinDifficulty), GetXFromPercent(settings.MaxDifficulty))).Where(type => !biomesToExclude.Contains(type)).ToList();

            // When nothing fits, the left side falls back to the easy Plain setting and the right
            // side to the hard Forest setting.
            if (allowedSettings.IsNullOrEmpty())
            {
                if (coord.q - nearestRidgeCoord.q < 0)
                {
                    allowedSettings.Add(noHardBiomes.Find(settings => settings.Asset == GameData.Biomes_Obj.Plain));
                }
                else
                {
                    allowedSettings.Add(hardBiomes.Find(settings => settings.Asset == GameData.Biomes_Obj.Forest));
                }
            }

            allowedSettings = FilterBiomeSettingsByDensity(allowedSettings);

            return allowedSettings.PickRandom();
        }

        private void CreateMountainRidge()
        {
            var biomeType = GameData.Biomes_Obj.Mountains;
            // Converts the 30% position into a column, and pathfinds along the heightmap from that
            // column's top row to its bottom row.
            var ridgeIndex = GetXFromPercent(RidgePercentPos);
            ridgeCoords = _map.FindPathByHeightmap(HexUtils.GetCoordFromXY(ridgeIndex, 0), HexUtils.GetCoordFromXY(ridgeIndex, CampaignMap.Y - 1));
            var bottleneckCoords = new List<HexCoord>();

            for (int i = 0; i < 4; i++)
            {
                // Takes path entries at indices 0, n/4, n/2 and 3n/4; a 40-hex path gives 0, 10,
                // 20 and 30.
                var coord = ridgeCoords[i * ridgeCoords.Count / 4];
                bottleneckCoords.Add(coord);
            }

            ridgeBottleneckCoords = bottleneckCoords;

            // Removing the bottlenecks leaves gaps in the mountain line. ridgeCoords[0] is then
            // the path's second hex, since index 0 was a bottleneck.
            ridgeCoords.RemoveAll(coord => bottleneckCoords.Contains(coord));

            GenerateBiome(biomeType, ridgeCoords[0], ridgeCoords, 0, 0);
        }

        /// <summary>
        /// Prefers settings whose Density is above their current measured density. If none qualify,
        /// the input list is returned unchanged, so a non-empty list never comes back empty.
        /// </summary>
        protected override List<GenerationSettings> FilterBiomeSettingsByDensity(List<GenerationSettings> settings)
        {
            var allowed = settings.FindAll(s => s.Density > GetBiomeSettingsDensity(s));

            if (allowed.Count != 0)
                settings = allowed;

            return settings;
        }
    }
}
