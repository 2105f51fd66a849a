/*
 * Builds a hex campaign map in one pass: Generate makes a fresh HexMap for CampaignMap, publishes
 * it, fills a noise heightmap, grows biomes outward from the centre until no hex lacks a biome or
 * a pass cap is hit, then places locations, creatures, resources and danger areas, sets the start
 * coord and puts the player party there. Generated biomes are tracked in Biomes and BiomeCoords,
 * which only SetBiome fills, and nearly every placement helper picks hexes through those sets, so
 * biome generation has to finish before objects are placed. BiomesBySettings records which
 * settings entry produced each biome, and the density helpers read it to favour entries still
 * below their target share of the map. Subclasses shape the result through the virtual hooks that
 * Generate calls in a fixed order, and the per-biome roll tables are built once at construction.
 */
using DeExtensions;
using SimplexNoise;
using VALSAFEN;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LogicEngine
{
    /// <summary>
    /// State lives in the instance fields and in SM.Game.Map, so one instance builds one map at a
    /// time through Generate.
    /// </summary>
    public abstract class BaseMapGenerator
    {
        /// <summary>
        /// Axis used only by GetSettingsAreaHexCount to size a settings entry's difficulty band;
        /// GetDifficultyFromHex reads CampaignMap.Direction, of the separate eDifficultyDirection
        /// type, instead.
        /// </summary>
        public enum EDifficultyDirection
        {
            LeftToRight,
            TopToBottom
        }

        /// <summary>
        /// Source of the biome, location, creature, resource and area settings read throughout
        /// generation, and of CampaignMap.X and Y, which turn difficulty percents into columns and
        /// rows.
        /// </summary>
        public CampaignMap CampaignMap = GameData.CampaignMaps_Obj.Chapter1;

        /// <summary>
        /// Set by Generate to the hex at half the map's width and height; GenerateStartCoord uses
        /// it as the default start.
        /// </summary>
        internal HexCoord _centerCoord;

        /// <summary>
        /// Reads and writes SM.Game.Map directly, so assigning a new map here replaces the one the
        /// rest of the game sees.
        /// </summary>
        internal HexMap _map
        {
            get
            {
                return SM.Game.Map;
            }
            set
            {
                SM.Game.Map = value;
            }
        }
        /// <summary>
        /// Rebuilt on every access from CampaignMap.Biomes, keeping only assets that are
        /// clBiomeType; each call returns a new list, so Generate can copy it into
        /// _requiredBiomesTypes and remove from the copy.
        /// </summary>
        internal List<clBiomeType> _allowedBiomes
        {
            get
            {
                return CampaignMap.Biomes
                    .Select(x => x.Asset as clBiomeType)
                    .Where(type => type != null)
                    .ToList();
            }
        }

        internal List<clRollObj> _defaultBiomeRolls = new List<clRollObj>();

        /// <summary>
        /// Per-biome roll tables keyed by the entries of GameData.Biomes and filled by the Cache
        /// methods at construction.
        /// </summary>
        internal Dictionary<clBiomeType, List<clRollObj>> BiomeResourcesRolls = new Dictionary<clBiomeType, List<clRollObj>>();
        internal Dictionary<clBiomeType, List<clRollObj>> BiomeIngredientRolls = new Dictionary<clBiomeType, List<clRollObj>>();
        internal Dictionary<clBiomeType, List<clRollObj>> BiomeStaticLocationRolls = new Dictionary<clBiomeType, List<clRollObj>>();
        internal Dictionary<clBiomeType, List<clRollObj>> BiomeCreaturesRolls = new Dictionary<clBiomeType, List<clRollObj>>();
        internal Dictionary<clBiomeType, List<clRollObj>> BiomeDangerSourcesRolls = new Dictionary<clBiomeType, List<clRollObj>>();

        /// <summary>
        /// Biome types still owed a biome: Generate refills it from _allowedBiomes, each
        /// GenerateBiome call removes one entry of its type, and AfterGenerateAll logs an error if
        /// any remain.
        /// </summary>
        internal List<clBiomeType> _requiredBiomesTypes = new List<clBiomeType>();

        internal List<Biome> _biomesShuffled = new List<Biome>();

        /// <summary>
        /// Targets collected through AddCoordValidation; Validate carves a path from the start
        /// coord to each of them.
        /// </summary>
        private List<HexCoord> _validateCoords = new List<HexCoord>();

        /// <summary>
        /// Registry of generated biomes. Only SetBiome adds to these, and GetBiomeByCoord,
        /// IsBiomeEdge and the free-coord helpers consult them rather than the map, so hexes
        /// retyped only through _map.SetBiome are not seen here.
        /// </summary>
        internal HashSet<Biome> Biomes = new HashSet<Biome>();
        internal Dictionary<Biome, HashSet<HexCoord>> BiomeCoords = new Dictionary<Biome, HashSet<HexCoord>>();

        /// <summary>
        /// Biomes grouped by the settings entry that produced them; filled by the settings overload
        /// of GenerateBiome and read by GetBiomeSettingsDensity.
        /// </summary>
        private Dictionary<GenerationSettings, List<Biome>> BiomesBySettings = new Dictionary<GenerationSettings, List<Biome>>();

        protected BaseMapGenerator()
        {
            // Init is virtual and runs from the base constructor, so an override executes after
            // the subclass's field initializers but before its constructor body.
            Init();
        }

        /// <summary>
        /// Overrides that do not call the base leave every roll dictionary empty.
        /// </summary>
        internal virtual void Init()
        {
            CacheRolls();
        }

        /// <summary>
        /// The steps run in dependency order: biomes must exist before objects because placement
        /// picks hexes from BiomeCoords, locations come before creatures and resources so later
        /// steps see those hexes as occupied, and the start coord must be set before PlaceParty and
        /// Validate read _map.StartCoord.
        /// </summary>
        public virtual void Generate(Action<bool> callback = null)
        {
            // With no allowed biome the method logs and returns before creating a map, and
            // callback is never invoked.
            if(_allowedBiomes.IsNullOrEmpty())
            {
                Debug.LogError("Allowed biomes list is empty");
                return;
            }

            _validateCoords = new List<HexCoord>();
            _requiredBiomesTypes = new List<clBiomeType>(_allowedBiomes);

            // The new map is published both through _map, which writes SM.Game.Map, and to
            // MapLogic.Map before any generation step runs.
            _map = new HexMap(CampaignMap);
            MapLogic.Map = _map;

            // Integer halves: a 41 by 30 map gives XY (20, 15), the same expression
            // GetEmptyEdgeBiomeCoord uses for the first biome seed.
            _centerCoord = HexUtils.GetCoordFromXY(_map.SizeX / 2, _map.SizeY / 2);

            GenerateHeightmap(100);

            BeforeGenerateBiomes();

            GenerateBiomes();

            AfterGenerateBiomes();

            ValidateBiomes();

            GenerateObjects();
            GenerateGoals();

            AfterGenerateAll();

            GenerateStartCoord();
            PlaceParty();

            // The base Validate always returns true after carving any needed paths, and the
            // callback receives that value.
            var valid = Validate();

            if(callback != null)
            {
                callback(valid);
            }
        }

        /// <summary>
        /// Seeds the shared Noise generator from a fresh System.Random on each call, so every
        /// generated map gets a different heightmap.
        /// </summary>
        protected virtual void GenerateHeightmap(float scale = 100f)
        {
            Noise.Seed = new System.Random().Next();

            _map.HeightMap.Clear();

            for (int y = 0; y < _map.SizeY; y++)
            {
                // Row y starts at q = -y/2, so every row holds SizeX hexes and the axial grid
                // fills a rectangle; for y = 5, x runs from -2 to SizeX - 3.
                for (int x = -y / 2; x < _map.SizeX - y / 2; x++)
                {
                    HexCoord coord = new HexCoord(x, y);
                    // The noise is sampled with arguments in (y, x) order and the result is
                    // truncated to int.
                    _map.HeightMap.Add(coord, (int)Noise.CalcPixel2D(y, x, scale));
                }
            }
        }

        public virtual void ValidateBiomes()
        {

        }


        public virtual bool Validate()
        {
            foreach (var coord in _validateCoords)
            {
                // CreatePath leaves a target alone when a simple path to it already exists and
                // only carves when none is found.
                CreatePath(_map.StartCoord, coord);
            }
            return true;
        }

        public bool IsAccessible(HexCoord coord)
        {
            return _map.IsAccessible(coord);
        }

        public virtual void PlaceParty()
        {
            // Adds the existing game party rather than creating one, then moves it to StartCoord,
            // so GenerateStartCoord must have run first.
            _map.PlayerParties.Add(SM.Game.PlayerParty);
            SM.Game.PlayerParty.Coord = _map.StartCoord;
            SM.Game.PlayerParty.AddMovePoints();

            _map.RevealArea(SM.Game.PlayerParty.Coord, CONST.FIELD_OF_VIEW);
        }

        protected virtual void BeforeGenerateBiomes()
        {

        }

        protected virtual void GenerateBiomes()
        {
            // The check is strictly greater than, so up to 5001 passes run before the loop gives
            // up with empty hexes left.
            int maxCount = 5000;
            int currentCount = 0;

            while (_map.GetEmptyBiomeCoords().Count > 0)
            {
                // Every pass counts toward this cap, including passes where no settings were found.
                if (currentCount > maxCount) // To fix freezing game on endless task test !
                {
                    break;
                }

                // Picks the first empty hex touching a tracked biome, so biomes spread as a
                // connected front from the first seed at the centre.
                var coord = GetEmptyEdgeBiomeCoord();
                var settings = GetAllowedGenerationSettingsByCoord(coord);
                currentCount++;
                if (settings != null)
                {
                    // The settings entry's MinValue and MaxValue become the size range for the
                    // biome grown here.
                    GenerateBiome(settings, coord);
                }
            }
        }

        protected virtual void AfterGenerateBiomes()
        {

        }

        protected virtual void GenerateGoals()
        {

        }

        protected virtual void GenerateStartCoord()
        {
            // _centerCoord is also where the first biome seed was placed.
            _map.StartCoord = _centerCoord;
        }
        
        protected virtual void AfterGenerateAll()
        {
            // Any type still listed never got a GenerateBiome call; generation continues
            // regardless, since this only logs.
            if(_requiredBiomesTypes.Count > 0)
            {
                Debug.LogError("Not all required biomes where generated!");
            }
        }

        /// <summary>
        /// GenerateCreatures reads _map.Locations for dwellings, and the free-hex searches used
        /// later skip hexes the map does not report as empty of locations, so this order decides
        /// which objects get first choice of hexes.
        /// </summary>
        protected virtual void GenerateObjects()
        {
            GenerateLocations();
            GenerateCreatures();
            GenerateResources();
            GenerateAreas();
        }

        protected virtual void GenerateLocations()
        {
            foreach (var settings in CampaignMap.Locations)
            {
                clLocationType locationType = null;

                // RandomLocation assets go through RollLocation once per settings entry, so the
                // same entry can yield a different type on each generation.
                if(settings.Asset is RandomLocation randomLocation)
                {
                    locationType = randomLocation.RollLocation();
                }
                else
                {
                    locationType = settings.Asset as clLocationType;
                }
                
                if (locationType != null)
                {
                    // MinValue becomes minSpawn, the number of hexes requested from
                    // GetRandomCoords.
                    GenerateLocation(locationType, settings.Density, settings.MinValue, settings.MaxValue, settings.MinDifficulty, settings.MaxDifficulty, settings.Protection);
                }
            }
        }

        protected virtual void GenerateLocation(clLocationType location, int density, int minSpawn, int maxSpawn = 0, int minDifficulty = 0, int maxDifficulty = 0, ComplexSpawnRuleList complexSpawnRuleList = null)
        {
            // An entry with zero density and zero minimum places nothing.
            if (density == 0 && minSpawn == 0)
            {
                return;
            }

            // Candidates exclude hexes without coord data or with an impassable type, biomes
            // outside location.Biomes, and hexes outside the difficulty band;
            // HexUtils.GetDistributed then chooses minSpawn of them.
            var coords = GetRandomCoords(minSpawn, location.Biomes, minDifficulty, maxDifficulty);
            foreach (var coord in coords)
            {
                var loc = AddLocationToCoord(location, coord);

                // Protection rules spawn a party on the location's own coord, passing true as the
                // static flag.
                if(loc != null && complexSpawnRuleList != null)
                {
                    MapLogic.CreateCreatureParty(complexSpawnRuleList.GetCreatures(), loc.Coord, true);
                }
            }
        }

        protected virtual void GenerateCreatures()
        {
            foreach(var settings in CampaignMap.Locations)
            {
                if(settings.Asset is DwellingType dwellingType)
                {
                    // Works on a copy of the map's locations, filtered to this dwelling type, so
                    // removing and shuffling do not touch _map.Locations.
                    var locations = new List<Location>(_map.Locations);
                    locations.RemoveAll(x => x.Type != dwellingType);
                    locations.Shuffle();
                    // StartSpawn is a percent and the result is truncated: 7 dwellings at
                    // StartSpawn 50 give 3 to spawn.
                    var count = (int)(locations.Count * dwellingType.StartSpawn / 100f);

                    // Holds whenever StartSpawn is at most 100; the list is then cut to its first
                    // count shuffled entries.
                    if(locations.Count >= count)
                    {
                        locations.RemoveRange(count, locations.Count - count);
                        foreach (var location in locations)
                        {
                            // Only Dwelling instances spawn; other locations of the same type are
                            // passed over.
                            if (location is Dwelling dwelling)
                            {
                                dwelling.SpawnParty();
                            }
                        }
                    }
                }
            }

            foreach (var settings in CampaignMap.Creatures)
            {
                // Without density the entry spawns exactly MinValue parties; with density, the
                // count is the number of biomes GetRandomBiomes picks, combined with MinValue
                // through DM.GetMax.
                int spawnCount = settings.MinValue;
                if (settings.Density != 0)
                {
                    spawnCount = GetRandomBiomes(settings.Density, settings.MinValue, null, settings.MinDifficulty, settings.MaxDifficulty).Count;

                    spawnCount = DM.GetMax(spawnCount, settings.MinValue);
                }
                for (int i = 0; i < spawnCount; i++)
                {
                    List<CreatureType> creatures = null;
                    if (settings.Asset is ICreatureGeneration creaturesGeneration)
                    {
                        creatures = creaturesGeneration.GetCreatures();
                    }

                    // return ends the whole method here, so settings entries after one that yields
                    // no creatures are not reached.
                    if(creatures.IsNullOrEmpty())
                    {
                        return;
                    }

                    // Density 0 makes the density share 0, so the number of biomes picked rests on
                    // minCount 1 through DM.GetMax; GameUtils.GetBiomes supplies the biome types
                    // allowed for these creatures.
                    List<Biome> biomes = GetRandomBiomes(0, 1, GameUtils.GetBiomes(creatures), settings.MinDifficulty, settings.MaxDifficulty);

                    foreach (Biome biome in biomes)
                    {
                        AddCreaturesToBiome(biome, creatures);
                    }
                }
            }
        }

        protected virtual void GenerateResources()
        {
            foreach (GenerationSettings settings in CampaignMap.Resources)
            {
                if (settings.Density == 0 && settings.MinValue == 0)
                {
                    // return ends the method, so entries listed after a zero-density, zero-minimum
                    // one are not reached.
                    return;
                }

                if(settings.Asset is clItemType itemType)
                {
                    List<Biome> biomes = GetRandomBiomes(settings.Density, settings.MinValue, itemType.Biomes, settings.MinDifficulty, settings.MaxDifficulty);

                    foreach (Biome biome in biomes)
                    {
                        // One deposit is added per picked biome, at that biome's free coord.
                        AddResourceToBiome(biome, itemType);
                    }
                }
            }
        }

        protected virtual void GenerateAreas()
        {
            foreach (var settings in CampaignMap.Areas)
            {
                if (settings.Density == 0 && settings.MinValue == 0)
                {
                    // As in GenerateResources, return stops area generation for all later entries.
                    return;
                }

                if(settings.Asset is AreaType areaType)
                {
                    // The three checks are separate ifs; a type runs one generator because
                    // GenerationType holds a single value.
                    if (areaType.GenerationType == eAreaGenerationType.Fill)
                    {
                        GenerateFilledDangers(areaType, settings.Density, settings.MinValue, settings.MaxValue, settings.MinDifficulty, settings.MaxDifficulty);
                    }
                    if (areaType.GenerationType == eAreaGenerationType.Cloud)
                    {
                        GenerateClouds(areaType, settings.Density, settings.MinValue, settings.MaxValue, settings.MinDifficulty, settings.MaxDifficulty);
                    }
                    if (areaType.GenerationType == eAreaGenerationType.Rings)
                    {
                        GenerateDangerRings(areaType, settings.Density, settings.MinValue, settings.MaxValue, settings.MinDifficulty, settings.MaxDifficulty);
                    }
                }
            }
        }

        protected virtual void GenerateDangerRings(AreaType areaType, int density, int minValue, int maxValue, int minDifficulty, int maxDifficulty)
        {
            var biomes = GetRandomBiomes(density, minValue, areaType.AllowedBiomes, minDifficulty, maxDifficulty);
            foreach (var biome in biomes)
            {
                // The ring is centred on a free hex of the biome, not on its seed coord.
                var coord = GetBiomeFreeCoord(biome);

                var radius = DM.Random(areaType.MinDangers, areaType.MaxDangers);
                var ring = HexUtils.GetRing(coord, radius).Shuffle();
                // Integer arithmetic: a 12-hex ring with FillRate 75 gives cutted = 12 * 25 / 100
                // = 3, and removing indices 2, 1, 0 from the shuffled ring leaves 9 hexes;
                // removing from high to low keeps the lower indices valid.
                var cutted = ring.Count * (100 - areaType.FillRate) / 100;
                for (int i = cutted - 1; i >= 0; i--)
                {
                    ring.RemoveAt(i);
                }
                List<HexCoord> jitteredCoords = new List<HexCoord>();
                foreach (var item in ring)
                {
                    HexCoord jitteredCoord = new HexCoord(item);
                    // When DM.Random(0, 100) exceeds 70 the hex is nudged by DM.Random(-1, 1) on q
                    // and on r, breaking up the ring's outline.
                    if (DM.Random(0, 100) > 70)
                    {
                        jitteredCoord.q += DM.Random(-1, 1);
                        jitteredCoord.r += DM.Random(-1, 1);
                    }
                    // A hex is kept only if it exists on the map, holds no danger or location, and
                    // its biome is in AllowedBiomes; an empty AllowedBiomes therefore keeps no
                    // hex.
                    if (MapUtils.CoordData(jitteredCoord) != null && MapUtils.CoordData(jitteredCoord).Dangers.Count == 0 && MapUtils.CoordData(jitteredCoord).Location == null)
                    {
                        if (areaType.AllowedBiomes.Contains(_map.GetCoordData(jitteredCoord).BiomeType))
                        {
                            jitteredCoords.Add(jitteredCoord);
                        }
                        
                    }
                }
                // Nudged hexes can land on the same coord, so duplicates are dropped before
                // dangers are created.
                jitteredCoords = jitteredCoords.Distinct().ToList();

                // The area is added even when no hex survived the filters.
                Area danger = new Area(areaType, coord);
                foreach (var item in jitteredCoords)
                {
                    danger.AddDanger(new Danger(areaType.DangerType, danger, item));
                }
                AddArea(danger);
            }
        }

        public HexCoord GetBiomeFreeCoord(Biome biome)
        {
            var biomeFreeCoords = GetBiomeFreeCoords(biome);            

            // The map centre and start hexes are never returned, so objects placed through this
            // method stay off them.
            biomeFreeCoords.Remove(_map.CenterCoord);
            biomeFreeCoords.Remove(_map.StartCoord);

            if (biomeFreeCoords.Count > 0)
            {
                int index = DM.Random(0, biomeFreeCoords.Count - 1);

                return biomeFreeCoords[index];
            }
            // When no hex qualifies the result is HexCoord.origin.
            return HexCoord.origin;
        }

        public List<HexCoord> GetBiomeCoords(Biome biome)
        {
            // Returns a new list, so callers may edit it; a biome never passed to SetBiome has no
            // key and the indexer throws KeyNotFoundException.
            return BiomeCoords[biome].ToList();
        }

        /// <summary>
        /// Grows the biome by up to DM.Random(15, 30) hexes with the same frontier walk as the
        /// sized overload, but it does not check MapUtils.CoordData before claiming a neighbour and
        /// tests the cap only between dequeues, so the last step can claim several hexes past it.
        /// </summary>
        public void ExtendBiome(Biome biome)
        {
            List<HexCoord> oldBiomeCoords = GetBiomeCoords(biome);

            HashSet<HexCoord> biomeCoords = new HashSet<HexCoord>();
            Queue<HexCoord> unprocessed = new Queue<HexCoord>();
            foreach (HexCoord coord in oldBiomeCoords)
            {
                // Only hexes with a neighbour in some tracked biome seed the walk; IsBiomeEdge
                // also counts the biome's own hexes.
                if (IsBiomeEdge(coord))
                {
                    unprocessed.Enqueue(coord);
                }
            }

            int min = 15;
            int max = 30;
            int biomeSizeMax = DM.Random(min, max);

            if (unprocessed.Count == 0)
            {
                return;
            }

            int maxCount = 1000;
            int currentCount = 0;
            int neighborsCount = 0;
            while (biomeCoords.Count < biomeSizeMax)
            {
                if (unprocessed.Count == 0 || currentCount > maxCount)
                {
                    break;
                }
                currentCount++;

                var processedCoord = unprocessed.Dequeue();
                neighborsCount = 0;
                foreach (var coord in processedCoord.Neighbors())
                {
                    // A neighbour is claimed only if it is new to this walk and belongs to no
                    // tracked biome.
                    if (!oldBiomeCoords.Contains(coord) && !biomeCoords.Contains(coord) && GetBiomeByCoord(coord) == null)
                    {
                        // The first claimable neighbour of each dequeued hex is always taken;
                        // later ones need DM.Random(0, 100) above 50, which keeps the outline
                        // ragged.
                        if (neighborsCount < 1 || DM.Random(0, 100) > 50)
                        {
                            unprocessed.Enqueue(coord);
                            biomeCoords.Add(coord);
                            neighborsCount++;
                        }
                    }
                }
            }

            foreach (var coord in biomeCoords)
            {
                SetBiome(coord, biome);
            }
        }

        /// <summary>
        /// True when any neighbour belongs to a tracked biome, including the hex's own biome, so
        /// any hex with a same-biome neighbour counts as an edge.
        /// </summary>
        public bool IsBiomeEdge(HexCoord coord)
        {
            foreach (var neighbor in coord.Neighbors())
            {
                if (GetBiomeByCoord(neighbor) != null)
                {
                    return true;
                }
            }
            return false;
        }

        public HexCoord GetEmptyEdgeBiomeCoord()
        {
            // With no biome yet the search starts at the map centre, where the first seed goes.
            if (Biomes.Count == 0)
            {
                return HexUtils.GetCoordFromXY(_map.SizeX / 2, _map.SizeY / 2);
            }
            // Scans _map._emptyCoords in its own order and returns the first hex touching a
            // tracked biome; the cost grows with empty hexes times neighbours times biome count.
            foreach (var coord in _map._emptyCoords)
            {
                foreach (var neighbor in coord.Neighbors())
                {
                    if (GetBiomeByCoord(neighbor) != null)
                    {
                        return coord;
                    }
                }
            }
            // Fallback when no empty hex touches a biome: the map's first coord, whatever state it
            // is in.
            return _map.Coords.First();
        }

        public Biome GetBiomeByCoord(HexCoord coord)
        {
            // Linear scan over every biome's hex set, returning the first biome that holds the
            // coord, or null for hexes that are untracked.
            foreach (var biome in Biomes)
            {
                if (BiomeCoords[biome].Contains(coord))
                {
                    return biome;
                }
            }
            return null;
        }

        public List<HexCoord> GetBiomeFreeCoords(Biome biome)
        {
            List<HexCoord> biomeCoords = GetBiomeCoords(biome);
            List<HexCoord> biomeFreeCoords = new List<HexCoord>();
            if (biomeCoords.Count > 0)
            {
                biomeFreeCoords = new List<HexCoord>(biomeCoords);

                // A hex is free only when the map reports it and all its neighbours as empty of
                // locations, so placements keep a hex of spacing between locations.
                biomeFreeCoords.RemoveAll(c => !_map.IsCoordEmptyLocation(c) || !_map.IsNeighbourCoordsEmptyLocations(c));
            }

            return biomeFreeCoords;
        }

        protected virtual void GenerateFilledDangers(AreaType areaType, int density, int minSpawn, int maxSpawn = 0, int minDifficulty = 0, int maxDifficulty = 0)
        {
            var biomes = GetRandomBiomes(density, minSpawn, areaType.AllowedBiomes, minDifficulty, maxDifficulty);
            foreach (var biome in biomes)
            {
                // Keeps tracked hexes whose coord data exists and reports IsEmpty; missing coord
                // data counts as not empty.
                var coords = new List<HexCoord>(GetBiomeCoords(biome)).FindAll(coord => MapUtils.CoordData(coord)?.IsEmpty() ?? false);

                if(coords.IsNullOrEmpty())
                {
                    continue;
                }

                coords.Shuffle();
                Queue<HexCoord> queue = new Queue<HexCoord>(coords);

                // Area.Coord is the biome's seed coord, which need not be among the danger hexes.
                Area area = new Area
                {
                    Type = areaType,
                    Coord = biome.Coord
                };

                // FillRate percent of the empty hexes, truncated: 20 hexes at FillRate 40 give 8
                // dangers on 8 distinct shuffled hexes. A FillRate above 100 would call Dequeue on
                // an empty queue, which throws InvalidOperationException.
                var fillRateCount = (int)(coords.Count * areaType.FillRate / 100f);
                for (int i = 0; i < fillRateCount; i++)
                {
                    area.AddDanger(new Danger(area.Type.DangerType, area, queue.Dequeue()));
                }

                AddArea(area);
            }
        }

        protected virtual void GenerateClouds(AreaType areaType, int density, int minSpawn, int maxSpawn = 0, int minDifficulty = 0, int maxDifficulty = 0)
        {
            var biomes = GetRandomBiomes(density, minSpawn, areaType.AllowedBiomes, minDifficulty, maxDifficulty);

            foreach (var biome in biomes)
            {
                // Each cloud is centred on the biome's seed coord.
                CreateCloudArea(areaType, biome.Coord);
            }
        }

        internal  void CreateCloudArea(AreaType areaType, HexCoord center, bool isMoving = true)
        {
            // Takes its size range from the area type's MinDangers and MaxDangers.
            CreateCloudArea(areaType, center, areaType.MinDangers, areaType.MaxDangers, isMoving);
        }

        internal  void CreateCloudArea(AreaType areaType, HexCoord center, int minDangers, int maxDangers, bool isMoving = true)
        {
            // The cloud size comes from DM.Random(minDangers, maxDangers) and is passed to
            // HexUtils.GetCloud.
            var coords = HexUtils.GetCloud(center, DM.Random(minDangers, maxDangers));

            if (coords.IsNullOrEmpty())
            {
                return;
            }

            Queue<HexCoord> queue = new Queue<HexCoord>(coords);

            Area area = new Area
            {
                Type = areaType,
                Coord = center
            };

            if (isMoving)
            {
                // Only moving clouds get a behaviour; a RandomVectorBehaviour also gets its Vector
                // from DM.RandomIn(5).
                area.MoveBehaviour = BehaviourLogic.GetMoveBehaviour(area.Type.MoveBehaviour);

                if (area.MoveBehaviour is RandomVectorBehaviour randomBehaviour)
                {
                    randomBehaviour.Vector = DM.RandomIn(5);
                }
            }

            // The loop runs once per coord, so each queued hex is dequeued exactly once; hexes
            // without coord data are skipped and get no Weather.
            for (int i = 0; i < coords.Count; i++)
            {
                var coord = queue.Dequeue();
                if (MapUtils.CoordData(coord) != null)
                {
                    area.AddDanger(new Weather(area.Type.DangerType, area, coord));


                }
            }

            AddArea(area);
        }

        /// <summary>
        /// Searches circles of growing radius, radius, radius + step and so on, while the radius
        /// stays below 100 and no hex qualifies: radius 3 with step 2 tries 3, 5, 7 and onward.
        /// step must be positive, or an empty circle repeats the same radius forever; a radius of
        /// 100 or more skips the search and returns null.
        /// </summary>
        internal CreatureParty AddCreaturePartyInRadius(List<CreatureType> creatures, HexCoord coord, int radius, int step = 1, bool isStatic = false)
        {
            int currentRadius = 0;
            int maxRadius = 100;

            List<HexCoord> circle = new List<HexCoord>();

            while (circle.Count == 0 && currentRadius + radius < maxRadius)
            {
                circle = HexUtils.GetCircle(coord, currentRadius + radius).Shuffle();
                // Removing hexes without coord data first lets the next filter read
                // CoordData(c).Party without a null check.
                circle.RemoveAll(c => MapUtils.CoordData(c) == null);
                circle.RemoveAll(c => c == _map.StartCoord || MapUtils.CoordData(c).Party != null);
                circle.RemoveAll(c => !IsAccessible(c));
                // A hex must suit every creature in the group, not just one of them.
                foreach (var creature in creatures)
                {
                    circle.RemoveAll(c => !creature.Biomes.Contains(_map.GetCoordData(c).BiomeType));
                }


                currentRadius += step;
            }

            if (circle.Count > 0)
            {
                // circle was shuffled, so index 0 is a random qualifying hex at the smallest
                // radius that had one.
                return MapLogic.CreateCreatureParty(creatures, circle[0], isStatic);
            }

            return null;
        }

        /// <summary>
        /// Same widening search as AddCreaturePartyInRadius; the biome filter applies unless
        /// ignoreBiomes is set or the location type lists no biomes.
        /// </summary>
        internal Location AddLocationInRadius(clLocationType locationType, HexCoord coord, int radius, int step = 1, bool ignoreBiomes = false)
        {
            int currentRadius = 0;
            int maxRadius = 100;

            List<HexCoord> circle = new List<HexCoord>();

            while (circle.Count == 0 && currentRadius + radius < maxRadius)
            {
                circle = HexUtils.GetCircle(coord, currentRadius + radius).Shuffle();
                HexUtils.GetEmptyCoords(circle, _map);
                if (!ignoreBiomes && locationType.Biomes.IsNullOrEmpty() == false)
                {
                    circle.RemoveAll(c => !locationType.Biomes.Contains(_map.GetCoordData(c).BiomeType));
                }

                currentRadius += step;
            }

            if (circle.Count > 0)
            {
                return AddLocationToCoord(locationType, circle[0]);
            }

            return null;
        }

        internal void AddLocationToCoord(Location location, HexCoord coord)
        {
            MapLogic.AddLocationToCoord(location, coord);
        }

        internal Location AddLocationToCoord(clLocationType locationType, HexCoord coord)
        {
            // Returns what MapLogic.AddLocationToCoord returns; GenerateLocation treats null as no
            // location placed.
            return MapLogic.AddLocationToCoord(locationType, coord);
        }

        /// <summary>
        /// Picks a random free hex of the biome lying more than minRadius away from every location
        /// of the same type, and returns null when none remains.
        /// </summary>
        internal Location AddLocationToBiome(Biome biome, clLocationType locationType, int minRadius = 3)
        {
            var coord = GetBiomeFreeCoord(biome);

            List<HexCoord> biomeFreeCoords = GetBiomeFreeCoords(biome);

            biomeFreeCoords?.RemoveAll(c => SimilarObstacleIsTooClose(locationType, c, minRadius));

            if (biomeFreeCoords?.Shuffle() == null)
            {
                return null;
            }

            if (biomeFreeCoords.IsNullOrEmpty())
            {
                return null;
            }
            coord = biomeFreeCoords[0];

            return AddLocationToCoord(locationType, coord);
        }

        /// <summary>
        /// A null or empty AllowedBiomes accepts any biome; otherwise the hex's biome must be
        /// listed, or null is returned and nothing is added. The coord must have coord data, as
        /// BiomeType is read without a null check.
        /// </summary>
        internal Area AddArea(AreaType areaType, HexCoord coord)
        {
            var biome = MapUtils.CoordData(coord).BiomeType;
            if (areaType.AllowedBiomes == null || areaType.AllowedBiomes.Count == 0 || areaType.AllowedBiomes.Contains(biome))
            {
                Area area = new Area(areaType, coord);
                AddArea(area);
                return area;
            }
            return null;
        }

        internal void AddArea(Area area)
        {
            // Appends to SM.Game.Map.Areas, the same map _map reads.
            SM.Game.Map.Areas.Add(area);
        }

        /// <summary>
        /// For a CreatureType any AI party counts, whatever creatures it holds; for a location type
        /// only locations of that exact type count. Distances are inclusive, so with distance 3 a
        /// party 3 hexes away blocks. Any other object never blocks.
        /// </summary>
        internal bool SimilarObstacleIsTooClose(object obj, HexCoord coord, int distance = 8)
        {
            if (obj is CreatureType creatureType)
            {
                if (_map.AIParties.Any(party => HexCoord.Distance(coord, party.Coordinate) <= distance))
                {
                    return true;
                }
            }

            if (obj is clLocationType locationType)
            {
                if (_map.Locations.Any(location => location.Type == locationType && HexCoord.Distance(coord, location.Coord) <= distance))
                {
                    return true;
                }
            }

            return false;
        }

        internal CreatureParty AddCreaturesToBiome(Biome biome, List<CreatureType> creatureTypes, bool isStatic = false)
        {
            var coord = GetBiomeFreeCoord(biome);

            var freeNeighbors = coord.Neighbors();

            // Each neighbour that lies in the current coord's biome and does not prohibit the
            // creatures replaces coord, so the party ends on the last such neighbour in Neighbors
            // order, or on the free hex if none qualifies. The biome lookup and the StartCoord
            // check read the current coord, which shifts as the loop moves it.
            foreach (var neighbor in freeNeighbors)
            {                
                if (GetBiomeCoords(GetBiomeByCoord(coord)).Contains(neighbor))
                {
                    // A neighbour without coord data yields null, which does not equal false, so
                    // it is skipped.
                    if (MapUtils.CoordData(neighbor)?.IsProhibited(creatureTypes) == false && coord != _map.StartCoord)
                    {
                        coord = neighbor;
                    }
                }
            }
            return MapLogic.CreateCreatureParty(creatureTypes, coord, isStatic);
        }

        internal Deposit AddResourceToBiome(Biome biome, clItemType itemType)
        {
            var coord = GetBiomeFreeCoord(biome);
            var deposit = new Deposit { Type = GameData.LocationTypes_Obj.Deposit, Coord = coord, ResourceItem = itemType };
            // The deposit is configured and UpdateDeposit called before the map receives it.
            deposit.UpdateDeposit();
            _map.AddLocation(coord, deposit);

            return deposit;
        }

        internal Biome GenerateBiome(GenerationSettings settings, HexCoord coord, List<HexCoord> biomeCoords = null)
        {
            // MinValue and MaxValue become the size range for growth; the biome is then recorded
            // under its settings entry so density checks count its hexes.
            var biome = GenerateBiome(settings.Asset as clBiomeType, coord, biomeCoords, settings.MinValue, settings.MaxValue);

            if (!BiomesBySettings.ContainsKey(settings))
            {
                BiomesBySettings.Add(settings, new List<Biome>());
            }

            BiomesBySettings[settings].Add(biome);

            return biome;
        }

        internal Biome GenerateBiome(clBiomeType biomeType, HexCoord coord, List<HexCoord> biomeCoords = null, int minSize = 0, int maxSize = 0)
        {
            var biome = new Biome();
            biome.Coord = coord;
            biome.Type = biomeType;
            // The seed is always tracked through SetBiome, so every biome has at least one hex in
            // BiomeCoords.
            SetBiome(coord, biome);

            // With explicit coords the hexes are retyped on the map only and not tracked, leaving
            // just the seed in BiomeCoords.
            if (biomeCoords == null)
            {
                ExtendBiome(biome, minSize, maxSize);
            }
            else
            {
                foreach (var biomeCoord in biomeCoords)
                {
                    _map.SetBiome(biomeCoord, biome.Type);
                }
            }

            var coords = new List<HexCoord>(GetBiomeCoords(biome));

            HexCoord smallBiomeCoord = coords.First();
            Biome smallBiome = biome;
            // Biomes under 3 tracked hexes are absorbed into a neighbour: the map retypes them to
            // an adjacent other biome's type, while BiomeCoords still lists them under this biome.
            if (coords.Count < 3)
            {
                // IsBiomeEdge counts this biome's own hexes too, so in a two-hex biome the first
                // hex always qualifies.
                foreach (var coordInBiome in coords)
                {
                    if (IsBiomeEdge(coordInBiome))
                    {
                        smallBiomeCoord = coordInBiome;
                        break;
                    }
                }

                // If no neighbour belongs to another biome, smallBiome ends as the last
                // neighbour's lookup: null skips the retype, and this same biome makes it leave
                // the types as they are.
                foreach (var neighbor in smallBiomeCoord.Neighbors())
                {
                    smallBiome = GetBiomeByCoord(neighbor);
                    if (smallBiome != null && smallBiome != biome)
                    {
                        break;
                    }
                }

                if (smallBiome != null)
                {
                    foreach (var coordInBiome in coords)
                    {
                        _map.SetBiome(coordInBiome, smallBiome.Type);
                    }
                }
            }

            // One entry of the requested type is removed even when the hexes were retyped to a
            // neighbour's type above.
            _requiredBiomesTypes.Remove(biomeType);

            return biome;
        }

        /// <summary>
        /// Keeps the registry and the map in step: registers the biome, tracks the coord under it,
        /// and writes the type to the map.
        /// </summary>
        private void SetBiome(HexCoord coord, Biome biome)
        {
            Biomes.Add(biome);
            if (!BiomeCoords.ContainsKey(biome))
            {
                BiomeCoords.Add(biome, new HashSet<HexCoord>());
            }
            BiomeCoords[biome].Add(coord);
            _map.SetBiome(coord, biome.Type);
        }

        /// <summary>
        /// Grows the biome from its edge hexes by a breadth-first frontier walk until it gains
        /// DM.Random(minSize, maxSize) new hexes, the frontier empties, or 1000 dequeues pass. A
        /// seed whose neighbours hold no biome yet is not an edge, so a first biome on an empty map
        /// is not extended.
        /// </summary>
        internal void ExtendBiome(Biome biome, int minSize, int maxSize)
        {
            List<HexCoord> oldBiomeCoords = GetBiomeCoords(biome);

            HashSet<HexCoord> biomeCoords = new HashSet<HexCoord>();
            Queue<HexCoord> unprocessed = new Queue<HexCoord>();
            foreach (HexCoord coord in oldBiomeCoords)
            {
                if (IsBiomeEdge(coord))
                {
                    unprocessed.Enqueue(coord);
                }
            }

            int biomeSizeMax = DM.Random(minSize, maxSize);

            if (unprocessed.Count == 0)
            {
                return;
            }

            int maxCount = 1000;
            int currentCount = 0;
            int neighborsCount = 0;
            while (biomeCoords.Count < biomeSizeMax)
            {
                if (unprocessed.Count == 0 || currentCount > maxCount)
                {
                    break;
                }

                currentCount++;

                var processedCoord = unprocessed.Dequeue();
                neighborsCount = 0;
                foreach (var coord in processedCoord.Neighbors())
                {
                    // A neighbour is claimed only if it has coord data, is new to this walk and
                    // belongs to no tracked biome.
                    if (MapUtils.CoordData(coord) != null && !oldBiomeCoords.Contains(coord) && !biomeCoords.Contains(coord) && GetBiomeByCoord(coord) == null)
                    {
                        if (neighborsCount < 1 || DM.Random(0, 100) > 50)
                        {
                            unprocessed.Enqueue(coord);
                            biomeCoords.Add(coord);
                            neighborsCount++;

                            // Leaves the neighbour loop as soon as the cap is reached, so the
                            // biome never gains more than biomeSizeMax hexes.
                            if(biomeCoords.Count >= biomeSizeMax)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Claimed hexes are registered only after the walk, so GetBiomeByCoord cannot see them
            // during it; the biomeCoords check prevents claiming one twice instead.
            foreach (var coord in biomeCoords)
            {
                SetBiome(coord, biome);
            }
        }

        protected virtual clBiomeType GetAllowedBiomeTypeByCoord(HexCoord coord)
        {
            // && binds tighter than ||, so an entry matches when coord.X is within its column band
            // or when both difficulties are 0. With CampaignMap.X 40, difficulties 25 to 50 give
            // columns 10 to 20.
            var generationsByCoord = CampaignMap.Biomes.FindAll(settings => coord.X.InRange(GetXFromPercent(settings.MinDifficulty), GetXFromPercent(settings.MaxDifficulty)) || settings.MinDifficulty == 0 && settings.MaxDifficulty == 0).ToList();

            var biomesAllowedByCoord = generationsByCoord.Select(s => s.Asset as clBiomeType).ToList();

            // If no entry covers the column, any allowed biome type may be returned.
            if(biomesAllowedByCoord.IsNullOrEmpty())
            {
                biomesAllowedByCoord = _allowedBiomes;
            }

            // Entries still below their target density take priority; if none are, every matching
            // entry stays eligible.
            var order = generationsByCoord.FindAll(s => s.Density > GetBiomeSettingsDensity(s));
            if (order.Count > 0)
            {
                biomesAllowedByCoord = order.Select(settings => settings.Asset as clBiomeType).ToList();
            }

            return biomesAllowedByCoord.PickRandom();
        }

        /// <summary>
        /// Approximates the hexes in a settings entry's difficulty band as the full map times the
        /// band's width fraction: difficulties 0 to 50 on a 40 by 30 map give 30 * (40 * 0.5) =
        /// 600. Settings without biomes return 0, and equal min and max difficulty give a fraction
        /// of 0 and so 0 hexes.
        /// </summary>
        protected virtual int GetSettingsAreaHexCount(GenerationSettings settings, EDifficultyDirection direction = EDifficultyDirection.LeftToRight)
        {
            if (!BiomesBySettings.ContainsKey(settings))
            {
                return 0;
            }

            float difficulty = (settings.MaxDifficulty - settings.MinDifficulty) / 100f;

            int settingsHexCount = 0;
            switch (direction)
            {
                case EDifficultyDirection.LeftToRight:
                    settingsHexCount = (int)(_map.SizeY * (_map.SizeX * difficulty));
                    break;
                case EDifficultyDirection.TopToBottom:
                    settingsHexCount = (int)(_map.SizeX * (_map.SizeY * difficulty));
                    break;
                default:
                    break;
            }
            return settingsHexCount;
        }

        /// <summary>
        /// Percent of the band covered by this entry's biomes, counting tracked hexes only: 150
        /// tracked hexes in a 600-hex band give 25, so a Density of 30 still ranks as under target.
        /// A zero band divides in float and gives infinity, or NaN with no hexes, which no Density
        /// exceeds, so such entries, including unbounded ones with both difficulties 0, stop being
        /// preferred once they own a biome.
        /// </summary>
        protected virtual float GetBiomeSettingsDensity(GenerationSettings settings)
        {
            if (!BiomesBySettings.ContainsKey(settings))
            {
                return 0f;
            }

            var mapCoordCount = GetSettingsAreaHexCount(settings);

            return (float)BiomesBySettings[settings].Sum(biome => GetBiomeCoords(biome).Count) / mapCoordCount * 100f;
        }

        protected virtual GenerationSettings GetAllowedGenerationSettingsByCoord(HexCoord coord)
        {
            // Same column filter as GetAllowedBiomeTypeByCoord, but it returns the settings entry
            // so GenerateBiome can record it, and it has no fallback to _allowedBiomes when no
            // entry covers the column.
            var generationsByCoord = CampaignMap.Biomes.FindAll(settings => coord.X.InRange(GetXFromPercent(settings.MinDifficulty), GetXFromPercent(settings.MaxDifficulty)) || settings.MinDifficulty == 0 && settings.MaxDifficulty == 0).ToList();

            generationsByCoord = FilterBiomeSettingsByDensity(generationsByCoord);

            return generationsByCoord.PickRandom();
        }

        /// <summary>
        /// Narrows to entries below target density when any exist, otherwise returns the input list
        /// unchanged.
        /// </summary>
        protected virtual List<GenerationSettings> FilterBiomeSettingsByDensity(List<GenerationSettings> settings)
        {
            var highOrder = settings.FindAll(s => s.Density > GetBiomeSettingsDensity(s));
            if (highOrder.Count > 0)
            {
                settings = highOrder;
            }
            return settings;
        }
        /// <summary>
        /// Runs once from Init at construction; each cache is rebuilt from GameData.
        /// </summary>
        protected void CacheRolls()
        {
            CacheCreatureRolls();
            CacheStaticLocationRolls();
            CacheDangerSourcesRolls();
            CacheResourcesRolls();
        }

        private void CacheResourcesRolls()
        {
            // The indexers below have no ContainsKey guard, so every biome an item lists must be
            // in GameData.Biomes. Items in the FoodResources group go to the ingredient table and
            // all others to the resource table, each at Possibility 100.
            BiomeResourcesRolls.Clear();
            foreach (var biome in GameData.Biomes)
            {
                BiomeResourcesRolls.Add(biome, new List<clRollObj>());
                BiomeIngredientRolls.Add(biome, new List<clRollObj>());
            }

            foreach (var resource in GameData.Items)
            {
                foreach (var biome in resource.Biomes)
                {
                    if (resource.Groups.Contains(GameData.ItemGroups_Obj.FoodResources))
                    {
                        BiomeIngredientRolls[biome].Add(new clRollObj()
                        {
                            Object = resource,
                            Possibility = 100
                        });
                    }
                    else
                    {
                        BiomeResourcesRolls[biome].Add(new clRollObj()
                        {
                            Object = resource,
                            Possibility = 100
                        });
                    }
                }
            }
        }

        private void CacheStaticLocationRolls()
        {
            BiomeStaticLocationRolls.Clear();

            foreach (var biome in GameData.Biomes)
            {
                BiomeStaticLocationRolls.Add(biome, new List<clRollObj>());
            }

            foreach (var loc in GameData.LocationTypes)
            {
                // Only Static-group location types are entered, each at Possibility 15 under every
                // known biome it lists.
                if (loc.Group == GameData.LocationGroups_Obj.Static)
                {
                    foreach (var biome in loc.Biomes)
                    {
                        if (BiomeStaticLocationRolls.ContainsKey(biome))
                        {
                            BiomeStaticLocationRolls[biome].Add(new clRollObj
                            { Object = loc, Possibility = 15 });
                        }
                    }
                }
            }
        }

        private void CacheDangerSourcesRolls()
        {
            BiomeDangerSourcesRolls.Clear();

            foreach (var biome in GameData.Biomes)
            {
                BiomeDangerSourcesRolls.Add(biome, new List<clRollObj>());
            }

            foreach (var loc in GameData.LocationTypes)
            {
                // Any location type with an AreaType counts as a danger source, at Possibility 15.
                if (loc.AreaType != null)
                {
                    foreach (var biome in loc.Biomes)
                    {
                        if (BiomeDangerSourcesRolls.ContainsKey(biome))
                        {
                            BiomeDangerSourcesRolls[biome].Add(new clRollObj
                            { Object = loc, Possibility = 15 });
                        }
                    }
                }
            }
        }

        private void CacheCreatureRolls()
        {
            BiomeCreaturesRolls.Clear();
            foreach (var biome in GameData.Biomes)
            {
                BiomeCreaturesRolls.Add(biome, new List<clRollObj>());
            }

            foreach (var creature in GameData.Creatures)
            {
                foreach (var biome in creature.Biomes)
                {
                    if (BiomeCreaturesRolls.ContainsKey(biome))
                    {
                        // Every creature entry gets Possibility 0.
                        var order = 0;

                        BiomeCreaturesRolls[biome].Add(new clRollObj
                        {
                            Object = creature,
                            Possibility = order
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Places ridgesCount ring-shaped biomes centred on random empty hexes within the
        /// difficulty band, where 0 leaves a bound open. ridgesCount must not exceed the qualifying
        /// hexes, since Dequeue throws on an empty queue.
        /// </summary>
        protected virtual void GenerateBiomeRidges(clBiomeType biomeType, int ridgesCount, int minRingRadius, int maxRingRadius, float holesFraction, int minDifficulty = 0, int maxDifficulty = 0)
        {
            var emptyBiomeCoords = _map.GetEmptyBiomeCoords()
                .Where(x => (minDifficulty == 0 || GetDifficultyFromHex(x) >= minDifficulty) && (maxDifficulty == 0 || GetDifficultyFromHex(x) <= maxDifficulty));

            Queue<HexCoord> centerCoords = new Queue<HexCoord>(emptyBiomeCoords.Shuffle());

            for (int i = 0; i < ridgesCount; i++)
            {
                var center = centerCoords.Dequeue();
                var ringRadius = DM.Random(minRingRadius, maxRingRadius);
                // A ring of radius r has 6r hexes, so holesFraction is the share left out: radius
                // 4 with 0.25 gives 24 hexes and 6 holes, taken from the front of the shuffled
                // ring.
                var holes = (int)(ringRadius * 6 * holesFraction);

                var ring = HexUtils.GetRing(center, ringRadius).Shuffle();
                for (int j = 0; j < holes; j++)
                {
                    ring.RemoveAt(0);
                }

                List<HexCoord> jitteredCoords = new List<HexCoord>();
                for (int j = 0; j < ring.Count; j++)
                {
                    HexCoord jitteredCoord = new HexCoord(ring[j]);
                    if (DM.Random(0, 100) > 70)
                    {
                        jitteredCoord.q += DM.Random(-1, 1);
                        jitteredCoord.r += DM.Random(-1, 1);
                    }

                    jitteredCoords.Add(jitteredCoord);
                }
                jitteredCoords = jitteredCoords.Distinct().ToList();

                // With explicit coords the ring is retyped on the map while only the centre is
                // tracked; the size range matters only when no coords are given.
                GenerateBiome(biomeType, center, jitteredCoords, 0, 0);
            }
        }

        /// <summary>
        /// Covers the map edge with small mountain biomes: each pass grows a 3 to 5 hex biome from
        /// the first edge hex that still lacks a biome type and drops its tracked hexes from the
        /// list. Edge hexes that already have a type are removed without counting toward the 5000
        /// cap, so only created biomes count.
        /// </summary>
        protected virtual void GenerateMountainsBorder()
        {
            var maxCount = 5000;
            var currentCount = 0;

            var biomeType = GameData.Biomes_Obj.Mountains;

            var edgeHexes = _map.GetMapEdges();

            while (edgeHexes.Count > 0)
            {
                if (currentCount >= maxCount)
                {
                    break;
                }

                var coord = edgeHexes[0];

                if (MapUtils.CoordData(coord)?.BiomeType != null)
                {
                    edgeHexes.Remove(coord);
                    continue;
                }

                var biome = GenerateBiome(biomeType, coord, minSize: 3, maxSize: 5);

                // The seed is always tracked, so each pass removes at least the hex it started
                // from and the loop advances.
                edgeHexes = edgeHexes
                    .Except(GetBiomeCoords(biome))
                    .ToList();

                currentCount++;
            }
        }

        private AreaType GetStaticDanger(Biome biome)
        {
            // Chooses among area types allowed in the biome whose area and danger speeds are both
            // 0, or returns null when there are none.
            var dangers = GameData.Areas.FindAll(areaType => areaType.AllowedBiomes.Contains(biome.Type) && areaType.DangerType.Speed == 0 && areaType.Speed == 0);
            if (dangers.Count == 0)
            {
                return null;
            }
            return GameUtils.GetRandom(dangers);
        }

        private float GetAngle(HexCoord centerCoord, HexCoord coord)
        {
            var center = HexCoord.VectorQRtoXY(new stVector2(centerCoord.q, centerCoord.r));
            var hex = HexCoord.VectorQRtoXY(new stVector2(coord.q, coord.r));
            // Angle in degrees from centerCoord to coord in XY space, mapped into [0, 360): Atan2
            // gives -90 for a hex straight toward negative y, and adding 360 before the modulo
            // turns it into 270.
            float deg = (float)((Math.Atan2(hex.y - center.y, hex.x - center.x) * (180 / Math.PI) + 360) % 360);

            return deg;
        }

        internal virtual List<Biome> GetRandomBiomes(int density, int minCount, List<clBiomeType> allowedBiomes = null, int minDifficulty = 0, int maxDifficulty = 0)
        {
            List<Biome> rndBiomes = new List<Biome>(Biomes);
            // An empty or null allowedBiomes means any type, and 0 for either difficulty leaves
            // that bound open; difficulty is read at each biome's seed coord.
            rndBiomes.RemoveAll(x => x.Type.Impassable == true || (allowedBiomes != null && allowedBiomes.Count > 0 && allowedBiomes.Contains(x.Type) == false) || (minDifficulty != 0 && GetDifficultyFromHex(x.Coord) < minDifficulty) || (maxDifficulty != 0 && GetDifficultyFromHex(x.Coord) > maxDifficulty));
            // Truncated share: 40 eligible biomes at density 25 give (int)(40 * 25 / 100f) = 10,
            // which is then combined with minCount through DM.GetMax and capped at the 40
            // available.
            var count = (int)((rndBiomes.Count) * density / 100f);
            count = DM.GetMax(count, minCount);

            if (rndBiomes.Count < count)
            {
                count = rndBiomes.Count;
            }

            var coords = rndBiomes.Select(x => x.Coord).ToList();

            // HexUtils.GetDistributed chooses the seed coords; biomes are matched back by seed
            // coord, and RemoveRange trims the match to count, which needs at least count matches.
            coords = HexUtils.GetDistributed(coords, count);

            rndBiomes = rndBiomes.FindAll(x => coords.Contains(x.Coord));

            rndBiomes.RemoveRange(count, rndBiomes.Count - count);

            return rndBiomes;
        }

        internal virtual List<HexCoord> GetRandomCoords(int minCount, List<clBiomeType> allowedBiomes = null, int minDifficulty = 0, int maxDifficulty = 0)
        {
            var coordsList = new List<HexCoord>(_map.Coords);

            coordsList.RemoveAll(x => {
                // Hexes without coord data or with an impassable type are dropped first, and the
                // biome test is skipped for them so it never reads missing data.
                var imPassable = MapUtils.CoordData(x) == null || MapUtils.CoordData(x).BiomeType.Impassable == true;
                var biomeNotAllowed = !imPassable && allowedBiomes != null && allowedBiomes.Count > 0 && allowedBiomes.Contains(MapUtils.CoordData(x).BiomeType) == false;
                var lowerDifficulty = minDifficulty != 0 && GetDifficultyFromHex(x) < minDifficulty;
                var higherDifficulty = maxDifficulty != 0 && GetDifficultyFromHex(x) > maxDifficulty;

                return imPassable || biomeNotAllowed || lowerDifficulty || higherDifficulty;
            });

            // HexUtils.GetDistributed picks minCount of the remaining hexes.
            return HexUtils.GetDistributed(coordsList, minCount);
        }

        protected virtual int GetDifficultyFromHex(HexCoord coord)
        {
            float difficulty = 0f;
            int difficultyPercent = 0;

            // Difficulty is the hex's position as a floored percent of map width or height, chosen
            // by CampaignMap.Direction: X 10 on a 40-wide map gives 25. Any other direction
            // returns 0.
            switch (CampaignMap.Direction)
            {
                case eDifficultyDirection.Horizontal:
                    difficulty = (float)coord.X / _map.SizeX;
                    difficultyPercent = DM.FloorToInt(100 * difficulty);
                    break;
                case eDifficultyDirection.Vertical:
                    difficulty = (float)coord.Y / _map.SizeY;
                    difficultyPercent = DM.FloorToInt(100 * difficulty);
                    break;
            }

            return difficultyPercent;
        }

        /// <summary>
        /// Paths always start at _map.StartCoord. Without forcePath nothing happens when
        /// FindSimplePath finds a route; otherwise the heightmap path is taken and either all its
        /// hexes (forced) or only its impassable ones are rewritten to biomeType, by default the
        /// first allowed biome. notPass must be non-empty, as its first element is read.
        /// </summary>
        protected void CreatePath(HexCoord startCoord, HexCoord destCoord, bool forcePath = false, clBiomeType biomeType = null)
        {
            var simplePath = _map.FindSimplePath(_map.StartCoord, destCoord);

            if (!forcePath && simplePath.Count != 0)
            {
                return;
            }

            var path = _map.FindPathByHeightmap(_map.StartCoord, destCoord);

            List<HexCoord> notPass;

            if (forcePath)
            {
                notPass = path;

            }
            else
            {
                notPass = path.FindAll(coord => MapUtils.CoordData(coord)?.BiomeType.Impassable ?? false);
            }


            if(biomeType == null)
            {
                biomeType = _allowedBiomes[0];
            }

            Debug.Log($"{notPass.Count} coords replaced with {biomeType}");

            // The carved hexes become an extra biome whose only tracked hex is the first one on
            // the path. GenerateBiome retypes that lone hex as too small, so it is set back.
            GenerateBiome(biomeType, notPass[0], notPass);
            _map.SetBiome(notPass[0], biomeType);
        }
                
        /// <summary>
        /// Generate clears this list at its start, so targets must be added by the steps it runs
        /// before Validate.
        /// </summary>
        internal void AddCoordValidation(HexCoord coord)
        {
            _validateCoords.Add(coord);
        }

        /// <summary>
        /// Converts a 0 to 100 percent into a column of CampaignMap.X, truncated: 25 of 40 gives
        /// 10. It uses CampaignMap.X, whereas GetDifficultyFromHex divides by _map.SizeX.
        /// </summary>
        protected int GetXFromPercent(float percent)
        {
            return (int)(percent * CampaignMap.X / 100f);
        }

        /// <summary>
        /// Row counterpart using CampaignMap.Y: 50 percent of 30 gives 15.
        /// </summary>
        protected int GetYFromPercent(float percent)
        {
            return (int)(percent * CampaignMap.Y / 100f);
        }
    }
}
