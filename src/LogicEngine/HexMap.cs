/*
 * Keeps a hex-grid campaign map in memory and answers questions about it: the set of cells, a
 * record per cell (biome, location, visibility, party, dangers), the parties, areas, generators,
 * triggers and settings. Searches and queries run on Coords and _coordsData: constructors lay the
 * cells out, SetBiome, AddLocation and RevealArea change the cell records, and AStarSearch builds
 * a came-from map that GetPath turns into a route. Saved state lives in s_CoordDatas and the other
 * public lists, so OnBeforeSerialize copies the cell records out before the pack, binary and
 * string writers run, and the loaders call OnAfterDeserialize to rebuild the runtime sets and
 * caches. Every writer stores a shared child object once and points to it afterwards by static ID,
 * pack index or hash, and the matching reader turns those pointers back into the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DG.Tweening;
using Priority_Queue;
using VALSAFEN;
using ValsaFen.Map.Editor;
using UniRx;
using UnityEngine;

namespace LogicEngine
{
    /// <summary>
    /// Holds both the live map model and its own serialization code. ID and the virtual
    /// serialization members overridden below are inherited from BaseObject. IPackable is met by
    /// Pack and UnPack, and IClonable by the three clone methods, which all go through the copy
    /// constructor.
    /// </summary>
    public class HexMap :BaseObject,IPackable, IClonable
    {
        /// <summary>
        /// Every location placed through AddLocation. Since this is a UniRx ReactiveCollection, Add
        /// and Remove notify subscribers. OnAfterDeserialize assigns a new collection, so anything
        /// subscribed to the earlier instance stops seeing changes after a load.
        /// </summary>
        public ReactiveCollection<Location> Locations = new ReactiveCollection<Location>();
        /// <summary>
        /// Static, so one handler list serves every HexMap instance. RevealArea raises it with the
        /// cells that have just become Explored, and it raises it even when that list is empty.
        /// </summary>
        public static Action<List<HexCoord>> OnCoordsVisibilityChange;
        /// <summary>
        /// Static event that SetCoordVisibility raises once for each location it switches to
        /// Visible. That happens when the location's cell becomes Explored.
        /// </summary>
        public static Action<Location> OnLocationVisibilityChange;
        /// <summary>
        /// Set by OnAfterDeserialize to the first player party's coord, or to CenterCoord when
        /// there are no player parties. A freshly constructed map keeps the default HexCoord.
        /// </summary>
        public HexCoord StartCoord = new HexCoord();
        /// <summary>
        /// Membership set of all cells. The constructors and AddCoord add to it, and
        /// OnAfterDeserialize rebuilds it from s_CoordDatas. Searches and queries treat a coord
        /// outside this set as off the map.
        /// </summary>
        public HashSet<HexCoord> Coords = new HashSet<HexCoord>();
        /// <summary>
        /// Cells that have no biome yet. The constructors add every cell, and SetBiome moves a cell
        /// out or back in. AddCoord and loading leave it unchanged, so it only stays accurate for
        /// maps built by the constructors.
        /// </summary>
        public HashSet<HexCoord> _emptyCoords = new HashSet<HexCoord>();
        /// <summary>
        /// Per-cell record keyed by coord. The constructors, AddCoord and OnAfterDeserialize keep
        /// its keys equal to Coords. GetCoordData returns null for a missing key, while direct
        /// indexers such as the ones in IsCoordEmptyLocation and RemoveLocation throw
        /// KeyNotFoundException.
        /// </summary>
        public Dictionary<HexCoord, CoordData> _coordsData = new Dictionary<HexCoord, CoordData>();
        /// <summary>
        /// Every SetBiome and AddCoord call appends here, nulls and repeats included. So the list
        /// records biome assignments, not the distinct biome types in use.
        /// </summary>
        public List<clBiomeType> Biomes = new List<clBiomeType>();
        /// <summary>
        /// Multiplier applied to the hex distance inside the search heuristic. For example, a
        /// neighbour 6 cells from the goal adds 6 at 1.0 and 3 at 0.5, which changes how strongly
        /// the search is pulled toward the goal.
        /// </summary>
        public float HeuristicPrecision = 1f;
        /// <summary>
        /// Priority queue reused as a field but allocated again at the start of every AStarSearch
        /// call, so nodes never carry over between searches.
        /// </summary>
        private FastPriorityQueue<HexCoordQueueNode> frontier; 
        /// <summary>
        /// Scratch value written by HexHeuristicDistance on every call. It holds the most recent
        /// hex distance to the goal.
        /// </summary>
        private int distance; 
        private int danger; 
        private float noise;
        /// <summary>
        /// One value per cell, drawn from DM.Random(-100, 100) by the constructors. It is not
        /// written by any serializer here, so a loaded map has this dictionary empty.
        /// </summary>
        private Dictionary<HexCoord, int> NoiseCosts = new Dictionary<HexCoord, int>();
        /// <summary>
        /// Per-cell heights that AStarSearch reads in heightmap mode. Every neighbour reached in
        /// that mode must have an entry, or the dictionary indexer throws. Nothing in this class
        /// fills it or saves it.
        /// </summary>
        public Dictionary<HexCoord, int> HeightMap = new Dictionary<HexCoord, int>();
        /// <summary>
        /// Edge cells, built on the first GetMapEdges call and never cleared. Changing SizeX or
        /// SizeY later does not refresh it.
        /// </summary>
        private List<HexCoord> _mapEdgeCoords = new List<HexCoord>();
        /// <summary>
        /// Cells that RevealArea last made Explored. With hideCurrent, the next RevealArea demotes
        /// the ones outside its new area. CacheExplored rebuilds the list from cell visibility
        /// after a load.
        /// </summary>
        private List<HexCoord> _exploredCoords = new List<HexCoord>();
        /// <summary>
        /// Last result of MinCoord. Every MinCoord call overwrites it, and it stays at the origin
        /// until MinCoord first runs.
        /// </summary>
        private HexCoord _minCoord = HexCoord.origin;
        /// <summary>
        /// Last result of MaxCoord, overwritten on each call in the same way as _minCoord.
        /// </summary>
        private HexCoord _maxCoord = HexCoord.origin;
        /// <summary>
        /// Static hook that only the parameterless constructor invokes. Every deserializer creates
        /// maps through that constructor, so the hook sees the map before any field is loaded.
        /// </summary>
        public static Action<HexMap> OnObjectCreated;
        /// <summary>
        /// Sides that GetMapEdges can leave out. North is the row with Y equal to 0, South the last
        /// row, West the column with X equal to 0, and East the last column.
        /// </summary>
        public enum CardinalPoint
        {
            North,
            South,
            West,
            East
        }

        /// <summary>
        /// Index of this map's entry in the packList of the most recent Pack run. Pack returns it
        /// inside the "HexMap#n" reference when the map is met again in the same run.
        /// </summary>
        public int Pack_Num;
        /// <summary>
        /// Tick stamp of the Pack run that assigned Pack_Num. When it equals the current packID,
        /// the map has already been packed in this run.
        /// </summary>
        public long Pack_ID;
        /// <summary>
        /// Cell count per row, taken from the CampaignMap. The layout loops and GetMapEdges use it.
        /// It is saved and loaded, but loading it does not rebuild any cells.
        /// </summary>
        public int SizeX;
        /// <summary>
        /// Row count, paired with SizeX. A map built by the constructors has SizeX * SizeY cells.
        /// </summary>
        public int SizeY;
        /// <summary>
        /// Saved copy of the _coordsData values. OnBeforeSerialize refreshes it and
        /// OnAfterDeserialize reads it back. Between those calls it can lag behind edits made to
        /// the live records.
        /// </summary>
        public List<CoordData> s_CoordDatas = new List<CoordData>();
        /// <summary>
        /// Saved, cloned and cleared together with the other lists, but no runtime method in this
        /// class reads it.
        /// </summary>
        public List<BiomeData> s_BiomeDatas = new List<BiomeData>();
        /// <summary>
        /// Parties saved with the map. On load, the first entry supplies StartCoord.
        /// </summary>
        public clList<Party> PlayerParties = new clList<Party>();
        /// <summary>
        /// CacheCoordDatas links each of these parties onto the record of the cell it stands on.
        /// </summary>
        public clList<Party> AIParties = new clList<Party>();
        /// <summary>
        /// Each area's Dangers are attached to their cell records by CacheCoordDatas.
        /// </summary>
        public clList<Area> Areas = new clList<Area>();
        public List<AreaGenerator> AreaGenerators = new List<AreaGenerator>();
        /// <summary>
        /// Built from the CampaignMap by the constructors and replaced wholesale by every loader.
        /// </summary>
        public MapSettings Settings = new MapSettings();
        /// <summary>
        /// CacheTriggers asks each entry to build its own caches after a load.
        /// </summary>
        public List<MapTrigger> Triggers = new List<MapTrigger>();
        /// <summary>
        /// Midpoint between the bounding corners from MinCoord and MaxCoord, using HexCoord's own
        /// operators. Each read scans Coords four times, twice in MinCoord and twice in MaxCoord,
        /// so callers in loops pay that cost every time.
        /// </summary>
        public HexCoord CenterCoord => MinCoord() + (MaxCoord() - MinCoord()) / 2;

        /// <summary>
        /// OnAfterDeserialize calls this after the cell records are rebuilt. ForEach visits every
        /// element, so a null entry in Triggers makes it throw.
        /// </summary>
        public void CacheTriggers()
        {
            Triggers.ForEach(trigger => trigger.CacheTriggers());
        }

        /// <summary>
        /// Links runtime objects onto cell records: each AI party becomes its cell's Party and each
        /// danger is appended to its cell's Dangers. It needs _coordsData to be rebuilt first,
        /// which is why OnAfterDeserialize calls it after that step.
        /// </summary>
        public void CacheCoordDatas()
        {
            foreach (Party party in AIParties)
            {
                // The party must stand on a known coord. GetCoordData returns null otherwise, and
                // assigning Party through that null throws. A later party on the same cell
                // replaces the earlier one.
                GetCoordData(party.Coord).Party = party;
            }

            // Flattens the dangers of every area and drops null entries. Dangers.Add appends, so
            // running this twice on the same instance lists each danger twice on its cell, while
            // Party above is simply overwritten.
            foreach (var danger in Areas.SelectMany(area => area.Dangers)
                         .Where(d => d != null))
            {
                // A danger whose coord has no record is skipped through the null-conditional
                // instead of throwing.
                GetCoordData(danger.Coord)?.Dangers.Add(danger);
            }
        }

        /// <summary>
        /// Builds a rectangular map from CampaignMap dimensions, creating a cell, an empty record,
        /// an empty-biome entry and a noise value for every cell. It does not chain to the
        /// parameterless constructor, so OnObjectCreated is not raised.
        /// </summary>
        public HexMap(CampaignMap mapSettings)
        {
            Settings = new MapSettings(mapSettings);
            SizeX = mapSettings.X;
            SizeY = mapSettings.Y;
            // Noise.Seed is static, so each map built here reseeds the simplex generator for every
            // other user of it, with a new random value each time.
            SimplexNoise.Noise.Seed = new System.Random().Next();
            // Rows run over y, and x starts at -y/2 with integer division. With SizeX=4 and
            // SizeY=3, row 0 gets x 0..3, row 1 also gets 0..3 because 1/2 is 0, and row 2 gets
            // -1..2. Shifting the axial x back every two rows lines each row up under the same
            // columns, giving SizeX*SizeY cells in a rectangle.
            for (int y = 0; y < SizeY; ++y)
            {
                for (int x = -y / 2; x < SizeX - y / 2; ++x)
                {
                    var cell = new HexCoord(x, y);
                    Coords.Add(cell);
                    _emptyCoords.Add(cell);
                    // Dictionary.Add would throw on a duplicate key, but the loop bounds give each
                    // (x, y) once, so every cell gets exactly one record.
                    _coordsData.Add(cell, new CoordData
                    {
                        Coord = cell
                    });
                    // Random per-cell value stored by coord. Nothing in this class reads
                    // NoiseCosts afterwards.
                    NoiseCosts.Add(cell, DM.Random(-100, 100));
                }
            }
        }
        /// <summary>
        /// Same rectangular layout as the other constructor, but every cell is moved by offset
        /// through HexCoord addition. Coords, the empty set, the records and NoiseCosts all use the
        /// moved coords, so the map's origin is offset rather than (0, 0).
        /// </summary>
        public HexMap(CampaignMap mapSettings, HexCoord offset)
        {
            Settings = new MapSettings(mapSettings);
            SizeX = mapSettings.X;
            SizeY = mapSettings.Y;
            SimplexNoise.Noise.Seed = new System.Random().Next();
            for (int y = 0; y < SizeY; ++y)
            {
                for (int x = -y / 2; x < SizeX - y / 2; ++x)
                {
                    var cell = new HexCoord(x, y) + offset;
                    Coords.Add(cell);
                    _emptyCoords.Add(cell);
                    _coordsData.Add(cell, new CoordData
                    {
                        Coord = cell
                    });
                    NoiseCosts.Add(cell, DM.Random(-100, 100));
                }
            }
        }

        /// <summary>
        /// Best-first search over the cells that returns a came-from map: every reached cell maps
        /// to the cell it was reached from, and start maps to itself. GetPath walks that map
        /// backwards. In heightmap mode, heights set the priority and visibility is ignored. Simple
        /// mode skips impassable biomes, uses a flat priority of 1 and ignores visibility. The
        /// default mode skips impassable biomes, uses biome MoveCost and only expands Explored
        /// cells. allowedCoords limits which cells can be entered.
        /// </summary>
        public Dictionary<HexCoord, HexCoord> AStarSearch(HexCoord startHex, HexCoord goalHex,
            bool useHeighmap = false, bool simple = false, HashSet<HexCoord> allowedCoords = null)
        {
            // A map or allowed set with fewer than two cells returns an empty result, so GetPath
            // gives an empty path. A null Coords makes the lifted comparison false, so it does not
            // return early here.
            if (Coords?.Count <= 1 || allowedCoords?.Count <= 1)
            {
                return new Dictionary<HexCoord, HexCoord>();
            }

            // From here on, neighbours are checked against mapCoords, which is the allowed set
            // when given and the whole map otherwise.
            var mapCoords = Coords;
            if (allowedCoords != null)
            {
                mapCoords = allowedCoords;
                // With an allowed set, the queue capacity equals the set size. For example, 40
                // allowed cells give room for 40 nodes.
                frontier = new FastPriorityQueue<HexCoordQueueNode>(mapCoords.Count);
            }
            else
            {
                // Without an allowed set, the capacity is half the map. A 400-cell map gets room
                // for 200 nodes, while re-enqueued and duplicate nodes still take slots.
                frontier = new FastPriorityQueue<HexCoordQueueNode>(mapCoords.Count / 2);
            }

            var cameFrom = new Dictionary<HexCoord, HexCoord>();
            var costSoFar = new Dictionary<HexCoord, float>();
            // Start goes in with priority 0 and maps to itself, which is the condition that stops
            // GetPath's backwards walk.
            frontier.Enqueue(new HexCoordQueueNode {Coord = startHex}, 0);
            cameFrom.Add(startHex, startHex);
            costSoFar.Add(startHex, 0);

            // Caps expansions. Because the test is depthCounter <= depth and the counter starts at
            // 0, at most 10001 cells are dequeued. After that the partial map is returned, and
            // GetPath gives an empty path if the goal was never recorded.
            var depth = 10000;
            var depthCounter = 0;
            var moveCost = 0f;
            var fitness = 0f;
            // Pruning limit: hex distance times 100. For a start and goal 4 cells apart the limit
            // is 400, and any neighbour scoring above it is recorded but never enqueued.
            var maxFitValue = HexCoord.Distance(startHex, goalHex) * 100;
            int prioritize;
            // Visibility only applies in the default mode, because both heightmap and simple mode
            // switch it off.
            var useVisibility = !useHeighmap;
            if (simple)
            {
                useVisibility = false;
            }

            // In the default mode, a goal that is not Explored ends the search at once. The result
            // then holds only start, so FindPath returns an empty list.
            if (useVisibility && MapUtils.CoordData(goalHex).Visibility != eVisibility.Explored)
            {
                return cameFrom;
            }

            while (frontier.Count > 0 && depthCounter <= depth)
            {
                // Takes the node with the lowest fitness. The queue orders by the float priority
                // passed to Enqueue.
                var currentCell = frontier.Dequeue().Coord;

                // The goal's came-from entry was written when it was first discovered, so stopping
                // here leaves a complete chain for GetPath.
                if (currentCell == goalHex)
                {
                    break;
                }

                // A neighbour is skipped when it has no cell record or lies outside the allowed
                // set.
                foreach (var neighbor in currentCell.CachedNeighbours())
                {
                    if (!_coordsData.ContainsKey(neighbor) || !mapCoords.Contains(neighbor))
                    {
                        continue;
                    }

                    // Heightmap mode: integer division by 50 turns height into a small priority.
                    // 249 gives 4, 49 gives 0, and -75 gives -1 because C# truncates toward zero.
                    // Impassable biomes are not checked in this mode.
                    if (useHeighmap) prioritize = HeightMap[neighbor] / 50;
                    else if (simple)
                    {
                        // Simple mode: a cell whose record is missing gives null, which does not
                        // equal true, so only a known impassable biome blocks the step.
                        if (MapUtils.CoordData(neighbor)?.BiomeType.Impassable == true)
                        {
                            continue;
                        }

                        // Every passable step ranks the same, so the heuristic and the tie term
                        // decide the order.
                        prioritize = 1;
                    }
                    else
                    {
                        // Default mode blocks impassable biomes in the same way.
                        if (MapUtils.CoordData(neighbor)?.BiomeType.Impassable == true)
                        {
                            continue;
                        }

                        // The biome's MoveCost becomes the step's priority term. A cell with
                        // MoveCost 3 ranks 2 worse than one with MoveCost 1 at the same distance.
                        prioritize = _coordsData[neighbor].BiomeType.MoveCost;
                    }

                    // The neighbour is stored with the current cell's accumulated cost unchanged.
                    // Per-step terrain reaches the ranking through prioritize instead, and the
                    // strict < test below re-records a neighbour only when the stored value is
                    // higher.
                    moveCost = costSoFar[currentCell];
                    if (!costSoFar.ContainsKey(neighbor) || moveCost < costSoFar[neighbor])
                    {
                        // Dictionary.Add throws on an existing key, so an entry is replaced by
                        // removing it and adding it again.
                        if (costSoFar.ContainsKey(neighbor))
                        {
                            costSoFar.Remove(neighbor);
                            cameFrom.Remove(neighbor);
                        }

                        // Both maps are written before the fitness check. A neighbour pruned below
                        // therefore still keeps its came-from link to currentCell.
                        costSoFar.Add(neighbor, moveCost);
                        cameFrom.Add(neighbor, currentCell);
                        var neighborCoord = neighbor;
                        // Worked example: moveCost 0, neighbour 3 cells from the goal with
                        // precision 1, prioritize 2, current cell (q 2, r 1) and goal (q 3, r 4).
                        // The last term is |2*3 - 4*1| * 0.001 = 0.002, so fitness is 5.002. That
                        // small term separates cells whose other terms are equal.
                        fitness = moveCost + HexHeuristicDistance(ref neighborCoord, ref goalHex, useVisibility) +
                                  prioritize +
                                  Math.Abs(currentCell.q * goalHex.q - goalHex.r * currentCell.r) * 0.001f;
                        // In the default mode, an unexplored neighbour gets float.MaxValue from
                        // the heuristic, which is always above the limit, so it is never expanded.
                        if (fitness > maxFitValue)
                        {
                            continue;
                        }

                        // A fresh node is created for each enqueue, so the same coord can sit in
                        // the queue more than once.
                        frontier.Enqueue(new HexCoordQueueNode {Coord = neighbor}, fitness);
                    }
                }

                // Counts dequeued cells toward the depth cap. The goal break above leaves before
                // the count is incremented.
                depthCounter++;
            }

            return cameFrom;
        }

        /// <summary>
        /// Default-mode search, or heightmap mode when the flag is set. The result leaves out start
        /// and ends with goal, or is empty when no chain exists.
        /// </summary>
        public List<HexCoord> FindPath(HexCoord start, HexCoord goal, bool useHeighmap = false)
        {
            return GetPath(start, goal, AStarSearch(start, goal, useHeighmap));
        }

        /// <summary>
        /// Walks predecessors from goal back to start, then reverses. For example, with the map {A:
        /// A, B: A, C: B}, start A and goal C, it collects [C, B] and returns [B, C]. A missing
        /// link returns an empty list, and start equal to goal also returns an empty list.
        /// </summary>
        private List<HexCoord> GetPath(HexCoord start, HexCoord goal, Dictionary<HexCoord, HexCoord> astarResults)
        {
            var path = new List<HexCoord>();
            var current = goal;
            while (current != start)
            {
                if (!astarResults.ContainsKey(current))
                {
                    return new List<HexCoord>();
                }

                path.Add(current);
                current = astarResults[current];
            }

            path.Reverse();
            return path;
        }

        /// <summary>
        /// Admissible-style estimate: hex distance times HeuristicPrecision, or float.MaxValue when
        /// visibility matters and the neighbour is not Explored. The caller has already checked
        /// that the neighbour has a record, so the indexer here does not throw.
        /// </summary>
        private float HexHeuristicDistance(ref HexCoord neighbor, ref HexCoord goalHex, bool useVisibility = true)
        {
            // Stored in the field, not a local, so the last computed distance stays readable
            // afterwards.
            distance = HexCoord.Distance(neighbor, goalHex);

            if (useVisibility && _coordsData[neighbor].Visibility != eVisibility.Explored)
            {
                return float.MaxValue;
            }

            return distance * HeuristicPrecision;
        }

        /// <summary>
        /// Returns the live set, not a copy. A caller that adds or removes cells changes the map's
        /// own bookkeeping used by SetBiome.
        /// </summary>
        public HashSet<HexCoord> GetEmptyBiomeCoords()
        {
            return _emptyCoords;
        }

        /// <summary>
        /// Builds a new list of cells that have a record but no location. The order follows the
        /// HashSet's enumeration.
        /// </summary>
        public List<HexCoord> GetEmptyLocationCoords()
        {
            var locationCoords = new List<HexCoord>();
            foreach (var coord in Coords)
            {
                if (_coordsData.ContainsKey(coord) && IsCoordEmptyLocation(coord))
                {
                    locationCoords.Add(coord);
                }
            }

            return locationCoords;
        }

        /// <summary>
        /// True when every on-map neighbour has no location. Off-map neighbours are ignored and the
        /// cell itself is not checked, so a cell at the map border needs fewer empty neighbours.
        /// </summary>
        public bool IsNeighbourCoordsEmptyLocations(HexCoord hexCoord)
        {
            foreach (var neighbour in hexCoord.CachedNeighbours())
            {
                if (Coords.Contains(neighbour) && !IsCoordEmptyLocation(neighbour))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Uses the dictionary indexer, so a coord without a record throws instead of returning
        /// false.
        /// </summary>
        public bool IsCoordEmptyLocation(HexCoord coord)
        {
            return _coordsData[coord].Location == null;
        }

        /// <summary>
        /// Sets a cell's biome and keeps the empty-biome set in step. A coord outside Coords is
        /// ignored. A null biome puts the cell back among the empty ones.
        /// </summary>
        public void SetBiome(HexCoord coord, clBiomeType biomeType)
        {
            if (!Coords.Contains(coord))
            {
                return;
            }

            _coordsData[coord].BiomeType = biomeType;
            // Appended on every call, whether the biome is null or a repeat.
            Biomes.Add(biomeType);
            if (biomeType != null)
            {
                _emptyCoords.Remove(coord);
            }
            else
            {
                _emptyCoords.Add(coord);
            }
        }

        /// <summary>
        /// Places a location on a cell and gives the location the cell's current visibility. An
        /// off-map coord does nothing. The location's own Coord is not set here, but RemoveLocation
        /// looks the cell up by that Coord, so the two must match.
        /// </summary>
        public void AddLocation(HexCoord coord, Location location)
        {
            var coordData = GetCoordData(coord);
            if (coordData == null)
            {
                return;
            }

            location.Visibility = coordData.Visibility;
            Locations.Add(location);
            // The cell keeps a single Location, so placing a second one on the same cell replaces
            // the record's reference.
            _coordsData[coord].Location = location;
        }

        /// <summary>
        /// A null location is ignored. The cell is found through location.Coord, and the indexer
        /// throws if that coord has no record.
        /// </summary>
        public void RemoveLocation(Location location)
        {
            if (location == null)
            {
                return;
            }

            Locations.Remove(location);
            _coordsData[location.Coord].Location = null;
        }

        /// <summary>
        /// Returns the outer ring of the SizeX by SizeY grid, minus any sides listed. For SizeX=4
        /// and SizeY=3 the ring holds 4 + 4 + 1 + 1 = 10 cells. Asking to ignore North leaves 6,
        /// because that removes the 4 cells of row 0.
        /// </summary>
        public List<HexCoord> GetMapEdges(params CardinalPoint[] ignoreCardinalPoints)
        {
            if (_mapEdgeCoords.Count == 0)
            {
                for (var i = 0; i < SizeX; i++)
                {
                    for (var j = 0; j < SizeY; j++)
                    {
                        // A cell is an edge when its column is first or last or its row is first
                        // or last. Corners meet two of these tests but are added once.
                        if (i == 0 || j == 0 || i == SizeX - 1 || j == SizeY - 1)
                        {
                            // HexUtils converts the XY grid position to a hex coord, so the cache
                            // holds coords, not grid pairs.
                            _mapEdgeCoords.Add(HexUtils.GetCoordFromXY(i, j));
                        }
                    }
                }
            }

            // Copies the cache so that removing sides never shrinks the shared cached list.
            var mapEdges = new List<HexCoord>(_mapEdgeCoords);
            // Sides are applied one after another. A corner belongs to two sides and is removed by
            // whichever comes first.
            for (var ip = 0; ip < ignoreCardinalPoints.Length; ip++)
            {
                // The loop runs backwards so that RemoveAt does not shift entries that have not
                // been checked yet.
                for (int i = mapEdges.Count - 1; i >= 0; --i)
                {
                    var coord = mapEdges[i];
                    switch (ignoreCardinalPoints[ip])
                    {
                        case CardinalPoint.North:
                            // North removes cells whose Y is 0.
                            if (coord.Y == 0)
                            {
                                mapEdges.RemoveAt(i);
                            }

                            break;
                        case CardinalPoint.South:
                            // South removes cells on the last row, at Y equal to SizeY - 1.
                            if (coord.Y == SizeY - 1)
                            {
                                mapEdges.RemoveAt(i);
                            }

                            break;
                        case CardinalPoint.West:
                            // West removes cells whose X is 0.
                            if (coord.X == 0)
                            {
                                mapEdges.RemoveAt(i);
                            }

                            break;
                        case CardinalPoint.East:
                            // East removes cells at X equal to SizeX - 1.
                            if (coord.X == SizeX - 1)
                            {
                                mapEdges.RemoveAt(i);
                            }

                            break;
                        default:
                            // A CardinalPoint value outside the four named ones, produced by
                            // casting, throws.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }

            return mapEdges;
        }

        /// <summary> Searches for coords with visibility level equal to Explored and stores them into list.
        /// </summary>
        private void CacheExplored()
        {
            // Replaces the list instead of adding to it. OnAfterDeserialize calls it after
            // _coordsData has been rebuilt, which these lookups depend on.
            _exploredCoords = Coords.ToList().FindAll(
                coord => GetCoordData(coord) != null && GetCoordData(coord).Visibility == eVisibility.Explored);
        }

        /// <summary>
        /// Reveals a hex circle around center. Optionally it drops cells whose line of sight is too
        /// hard, then marks newly seen cells Explored and reports them. With hideCurrent, cells
        /// explored earlier that fall outside the new area drop to PartiallyExplored. Otherwise the
        /// explored list keeps growing.
        /// </summary>
        public void RevealArea(HexCoord center, int radius, bool hideCurrent = true,
            bool considerVisionDifficulty = false)
        {
            // HexUtils.GetCircle returns the cells within radius of center as a list, which is
            // pruned in place below.
            var revealedArea = HexUtils.GetCircle(center, radius);
            if (considerVisionDifficulty)
            {
                // The loop runs backwards so that RemoveAt keeps the indexes still to be visited
                // valid.
                for (var i = revealedArea.Count - 1; i >= 0; --i)
                {
                    var coord = revealedArea[i];
                    // Center is always kept, since there is no line to test.
                    if (coord == center)
                    {
                        continue;
                    }

                    // The last cell of the line is dropped, so the target's own vision difficulty
                    // is not part of the sum.
                    var coordsBetween = HexUtils.GetLine(center, coord);
                    coordsBetween.RemoveAt(coordsBetween.Count - 1);
                    // A cell is hidden when the summed difficulty of the cells before it is larger
                    // than radius. With radius 3, difficulties 1, 1.5 and 1 sum to 3.5 and hide
                    // the target, while 1, 1 and 1 sum to 3, which is not larger, so the target
                    // stays. A cell without a record counts as 1.
                    if (coordsBetween.Sum(x =>
                        {
                            var coordData = MapUtils.CoordData(x);
                            return coordData != null ? coordData.BiomeType.VisionDifficulty : 1f;
                        }) > radius)
                    {
                        revealedArea.RemoveAt(i);
                    }
                }
            }

            // Only cells with a record that are not already Explored count as newly revealed.
            // Cells that were already Explored stay in the area but are left out of the event.
            var revealedCoords =
                revealedArea.FindAll(
                    coord => GetCoordData(coord) != null &&
                             GetCoordData(coord).Visibility != eVisibility.Explored);
            if (hideCurrent)
            {
                // Cells explored earlier but outside the new area are demoted. Except is evaluated
                // inside SetCoordsVisibility, before _exploredCoords is reassigned on the next
                // line.
                SetCoordsVisibility(_exploredCoords.Except(revealedArea), eVisibility.PartiallyExplored);
                // The explored list becomes the pruned area itself, including cells that have no
                // record.
                _exploredCoords = revealedArea;
            }
            else
            {
                // Without hiding, the new area is merged in. Except skips cells already listed and
                // also removes repeats within the area.
                _exploredCoords.AddRange(revealedArea.Except(_exploredCoords));
            }

            // Promotion runs after any demotion, so a cell in both groups ends as Explored. The
            // event fires even when nothing new was revealed.
            SetCoordsVisibility(revealedCoords, eVisibility.Explored);
            OnCoordsVisibilityChange?.Invoke(revealedCoords);
        }

        /// <summary>
        /// Applies one visibility to many cells, skipping coords without a record. The enumerable
        /// is walked once, so a lazy sequence is evaluated here.
        /// </summary>
        public void SetCoordsVisibility(IEnumerable<HexCoord> coords, eVisibility newVisibility)
        {
            foreach (var coord in coords)
            {
                var coordData = GetCoordData(coord);
                if (coordData == null)
                {
                    continue;
                }

                SetCoordVisibility(newVisibility, coordData);
            }
        }

        /// <summary>
        /// Sets one cell's visibility and, when the cell becomes Explored, raises its location to
        /// Visible. PartiallyExplored is only written when the previous value is one of the cases
        /// listed. Any other value is written directly.
        /// </summary>
        private void SetCoordVisibility(eVisibility newVisibility, CoordData coordData)
        {
            var prevVisibility = coordData.Visibility;
            if (newVisibility == eVisibility.PartiallyExplored)
            {
                // Each case listed here takes the new value. A previous value not named here keeps
                // its visibility.
                switch (prevVisibility)
                {
                    case eVisibility.Hidden:
                    case eVisibility.Visible:
                    case eVisibility.Explored:
                    case eVisibility.Any:
                    case eVisibility.PartiallyExplored:
                        coordData.Visibility = newVisibility;
                        break;
                }
            }
            else
            {
                coordData.Visibility = newVisibility;
            }

            // Location visibility only ever goes up here. A cell becoming Explored makes its
            // location Visible and raises the event once. Later demotion of the cell leaves the
            // location Visible.
            if (coordData.Location != null && coordData.Location.Visibility != eVisibility.Visible &&
                newVisibility == eVisibility.Explored)
            {
                coordData.Location.Visibility = eVisibility.Visible;
                OnLocationVisibilityChange?.Invoke(coordData.Location);
            }
        }

        /// <summary>
        /// Collects the locations on the given coords, skipping coords without a record and cells
        /// without a location. The order follows the input, and a repeated coord gives a repeated
        /// location.
        /// </summary>
        private List<Location> GetLocationsByCoords(IEnumerable<HexCoord> coords)
        {
            var locations = new List<Location>();
            foreach (var coord in coords)
            {
                if (_coordsData.ContainsKey(coord))
                {
                    var location = _coordsData[coord].Location;
                    if (location != null)
                    {
                        locations.Add(location);
                    }
                }
            }

            return locations;
        }

        /// <summary>
        /// Heightmap-mode path: no visibility check, priority from HeightMap, and impassable biomes
        /// are not excluded.
        /// </summary>
        public List<HexCoord> FindPathByHeightmap(HexCoord from, HexCoord to)
        {
            return FindPath(from, to, true);
        }

        /// <summary>
        /// Each coord goes through the single-cell rules, so off-map coords are skipped and Biomes
        /// grows by one entry per coord.
        /// </summary>
        public void SetBiome(List<HexCoord> coords, clBiomeType biomeType)
        {
            foreach (var coord in coords)
            {
                SetBiome(coord, biomeType);
            }
        }

        /// <summary>
        /// Tolerant lookup that returns null for unknown coords. Most public methods use it so that
        /// off-map input is ignored instead of throwing.
        /// </summary>
        public CoordData GetCoordData(HexCoord coord)
        {
            return _coordsData.ContainsKey(coord) ? _coordsData[coord] : null;
        }

        /// <summary>
        /// Simple-mode path over the whole map: visibility and biome costs are ignored, and only
        /// impassable biomes block.
        /// </summary>
        public List<HexCoord> FindSimplePath(HexCoord start, HexCoord goal)
        {
            return GetPath(start, goal, AStarSearch(start, goal, false, true));
        }

        /// <summary>
        /// Path for a party. A creature party searches only inside a circle of cells it can move
        /// to, widening the circle until a path appears or ten attempts are spent. Other parties
        /// get a simple-mode path over the whole map.
        /// </summary>
        public List<HexCoord> FindPathForAIParty(Party owner, HexCoord start, HexCoord goal)
        {
            if (owner is CreatureParty creatureParty)
            {
                // The radius grows by 3 per attempt: 5, 8, 11 and so on up to 32 on the tenth
                // attempt.
                var baseRadius = 5;
                var counter = 0;
                var result = new List<HexCoord>();
                // The loop continues while no path has been found, and stops after counter reaches
                // 10.
                while (result.Count == 0 && counter < 10)
                {
                    var line = HexUtils.GetLine(start, goal);
                    // The circle is centred on the party's current coord, not on start, and
                    // CanMoveTo keeps only the cells the party may enter.
                    var availableLandMoves = HexUtils.GetCircle(creatureParty.Coord, baseRadius + counter * 3)
                        .FindAll(coord => creatureParty.CanMoveTo(coord));
                    var availableMoves = new HashSet<HexCoord>(availableLandMoves);
                    // When the straight line to the goal has at least 5 cells, the goal is
                    // replaced by the reachable cell nearest to it. goal is a parameter
                    // overwritten in place, so the replacement carries into later attempts and
                    // becomes the end of the returned path.
                    if (line.Count >= baseRadius)
                    {
                        // OrderBy is stable, so cells at equal distance keep the HashSet's
                        // enumeration order and the first of them wins.
                        var nearestToGoalFirst = availableMoves.Select(p => new { HexCoord = p, Distance = HexCoord.Distance(goal, p) })
                            .OrderBy(hexAndDistance => hexAndDistance.Distance)
                            .Select(hexAndDistance => hexAndDistance.HexCoord);
                        if (!nearestToGoalFirst.IsNullOrEmpty())
                        {
                            goal = nearestToGoalFirst.First();
                        }
                    }

                    // Search limited to the reachable cells. Start is enqueued directly, so it
                    // need not be in the set, and only neighbours are filtered. Fewer than two
                    // reachable cells gives an empty result right away.
                    var traceMap = AStarSearch(start, goal,
                        false, true, availableMoves);
                    result = GetPath(start, goal, traceMap);
                    counter++;
                }

                // Empty when all ten attempts fail.
                return result;
            }

            // Non-creature parties take the simple-mode search with no area limit.
            return GetPath(start, goal, AStarSearch(start, goal, false, true));
        }

        /// <summary>
        /// False for off-map coords. Otherwise it is true unless the cell's biome is impassable.
        /// </summary>
        public bool IsAccessible(HexCoord coord)
        {
            return GetCoordData(coord) != null && !GetCoordData(coord).BiomeType.Impassable;
        }

        /// <summary>
        /// Returns zero for an empty map. Otherwise it returns the XY grid position of MaxCoord as
        /// given by HexUtils, so the result is the far corner's position, not a width measured from
        /// MinCoord.
        /// </summary>
        public Vector2Int GetDimensions()
        {
            if (Coords.IsNullOrEmpty())
            {
                return Vector2Int.zero;
            }

            var minCell = MinCoord();
            var maxCell = MaxCoord();
            var dimensions = HexUtils.GetXYFromCoord(maxCell);
            return new Vector2Int(dimensions.x, dimensions.y);
        }

        /// <summary>
        /// X and Y are minimised separately, so the result can be a corner that holds no cell. Each
        /// value is read through MapUtils.CoordData's record Coord rather than the set key. The
        /// result is also stored in _minCoord.
        /// </summary>
        public HexCoord MinCoord()
        {
            var minX = Coords.Min(data => MapUtils.CoordData(data).Coord.X);
            var minY = Coords.Min(data => MapUtils.CoordData(data).Coord.Y);
            _minCoord = HexUtils.GetCoordFromXY(minX, minY);
            return _minCoord;
        }

        /// <summary>
        /// Maximum counterpart of MinCoord, with the same separate X and Y scans, stored in
        /// _maxCoord.
        /// </summary>
        public HexCoord MaxCoord()
        {
            var maxX = Coords.Max(data => MapUtils.CoordData(data).Coord.X);
            var maxY = Coords.Max(data => MapUtils.CoordData(data).Coord.Y);
            _maxCoord = HexUtils.GetCoordFromXY(maxX, maxY);
            return _maxCoord;
        }

        /// <summary>
        /// Adds an editor-built cell. Dictionary.Add throws if the coord already has a record,
        /// while the HashSet ignores the repeat. The cell's biome is appended to Biomes, and
        /// _emptyCoords is left unchanged.
        /// </summary>
        public void AddCoord(CoordEditorData coord)
        {
            Coords.Add(coord.Coord);
            var coordData = coord.GetCoordData();
            _coordsData.Add(coord.Coord, coordData);
            Biomes.Add(coordData.BiomeType);
        }

        /// <summary>
        /// Builds a new set of the cells whose biome equals biomeType by ==, reading each record
        /// through MapUtils.CoordData.
        /// </summary>
        public HashSet<HexCoord> GetBiomeCoords(clBiomeType biomeType)
        {
            var coords = new HashSet<HexCoord>();
            foreach (var coord in Coords)
            {
                if (MapUtils.CoordData(coord).BiomeType == biomeType)
                {
                    coords.Add(coord);
                }
            }

            return coords;
        }

        // Для автосохранения _coordsData назначаются в s_CoordDatas
        private void OnBeforeSerialize()
        {
            // Snapshot of the current records in dictionary enumeration order. Pack, SerializeBin,
            // SerializeBinVersionSafe and Serialize call this first. Save and CalcMaxSize do not,
            // so they write s_CoordDatas as it stands.
            s_CoordDatas = _coordsData.Values.ToList();
        }

        // Для автозагрузки _coordsData загружаются из s_CoordDatas
        private void OnAfterDeserialize()
        {
            // The static map reference is set first, so code reached from the cache calls and
            // CenterCoord below that reads MapLogic.Map sees this instance. Only Coords, Locations
            // and _coordsData are rebuilt here; _emptyCoords, NoiseCosts and HeightMap keep
            // whatever the instance already held.
            MapLogic.Map = this;                                                                     
            Coords = new HashSet<HexCoord>(s_CoordDatas.Select(data => data.Coord));
            // Locations are recovered from the cell records, so a location survives a load only if
            // some record points at it. Subscribers of the earlier collection are not carried
            // over.
            Locations = new ReactiveCollection<Location>(s_CoordDatas.Select(data => data.Location).Where(location => location != null));
            // ToDictionary throws ArgumentException if two records share a Coord.
            _coordsData = s_CoordDatas.ToDictionary(data => data.Coord, data => data);

            // The first player party's coord becomes the start, and without player parties the map
            // centre is used.
            if (!PlayerParties.IsNullOrEmpty())
            {
                StartCoord = PlayerParties[0].Coord;
            }
            else
            {
                StartCoord = CenterCoord;
            }

            foreach (var coord in Coords)
            {
                var coordData = _coordsData[coord];
            }

            // The order matters: the parties and dangers, the triggers, and finally the explored
            // list, all reading the rebuilt records.
            CacheCoordDatas();
            CacheTriggers();
            CacheExplored();
        }


        public override string EditorObjectName { get; set; }
        /// <summary>
        /// Returns HexMap_ObjectID, which only Deserialize sets, and only when called with
        /// isStatic. Pack checks this value against ClassCreator.StaticObjects to decide whether to
        /// emit a bare reference.
        /// </summary>
        public override long Static_ObjectID => HexMap_ObjectID;

        /// <summary>
        /// Used by every deserializer shown, so OnObjectCreated fires on an empty map before any
        /// fields are loaded. The other constructors do not raise it.
        /// </summary>
        public HexMap()
        {
            if (OnObjectCreated != null)
            {
                OnObjectCreated(this);
            }
        }

        
        /// <summary>
        /// Passes false for goInDeep whatever the caller gave, so the base call never goes deep for
        /// this type.
        /// </summary>
        public override void GetFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetFieldList(list, false);
        }

        /// <summary>
        /// Forwards goInDeep unchanged, unlike GetFieldList.
        /// </summary>
        public override void GetAbilityFieldList(List<object> list, bool goInDeep = false)
        {
            base.GetAbilityFieldList(list, goInDeep);
        }

        ~HexMap()
        {
        }

        /// <summary>
        /// Static identity read through Static_ObjectID. Deserialize registers it in
        /// ClassCreator.AllStaticObjects when isStatic is set.
        /// </summary>
        public long HexMap_ObjectID;

        /// <summary>
        /// Shallow copy of the saved fields, ID included. The list references are shared, so later
        /// edits to a list, or Clear on either map, show in both. The runtime collections (Coords,
        /// _coordsData, Locations) are not touched. A null source does nothing.
        /// </summary>
        public void CopyFrom(HexMap obj)
        {
            if (obj == null)
            {
                return;
            }

            ID = obj.ID;
            SizeX = obj.SizeX;
            SizeY = obj.SizeY;
            s_CoordDatas = obj.s_CoordDatas;
            s_BiomeDatas = obj.s_BiomeDatas;
            PlayerParties = obj.PlayerParties;
            AIParties = obj.AIParties;
            Areas = obj.Areas;
            AreaGenerators = obj.AreaGenerators;
            Settings = obj.Settings;
            Triggers = obj.Triggers;
        }

        /// <summary>
        /// Copy with a new ID from Uin.NewUIN. Elements registered in ClassCreator.StaticObjects
        /// are shared by reference, other elements are copied through their own copy constructors,
        /// nulls keep their positions and a null list stays null. Coords, _coordsData and Locations
        /// stay at their initializers, OnObjectCreated is not raised, and a null source leaves
        /// every field at its default.
        /// </summary>
        public HexMap(HexMap obj)
        {
            if (obj == null)
            {
                return;
            }

            ID = Uin.NewUIN;
            SizeX = obj.SizeX;
            SizeY = obj.SizeY;
            // The copy of s_CoordDatas has the same length and order as the source. Only its
            // unregistered records are new objects.
            if (obj.s_CoordDatas != null)
            {
                s_CoordDatas = new List<CoordData>();
                for (int iADH = 0; iADH < obj.s_CoordDatas.Count; iADH++)
                {
                    if (obj.s_CoordDatas[iADH] != null)
                    {
                        // Registered static records are shared objects, so the copy points at the
                        // same instance instead of duplicating it.
                        if (ClassCreator.StaticObjects.ContainsKey(obj.s_CoordDatas[iADH].Static_ObjectID))
                        {
                            s_CoordDatas.Add(obj.s_CoordDatas[iADH]);
                        }
                        else
                        {
                            s_CoordDatas.Add(new CoordData(obj.s_CoordDatas[iADH]));
                        }
                    }
                    else
                    {
                        s_CoordDatas.Add(null);
                    }
                }
            }
            else
            {
                s_CoordDatas = null;
            }

            // The biome data list follows the same share-or-copy rule, element by element.
            if (obj.s_BiomeDatas != null)
            {
                s_BiomeDatas = new List<BiomeData>();
                for (int iADH = 0; iADH < obj.s_BiomeDatas.Count; iADH++)
                {
                    if (obj.s_BiomeDatas[iADH] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.s_BiomeDatas[iADH].Static_ObjectID))
                        {
                            s_BiomeDatas.Add(obj.s_BiomeDatas[iADH]);
                        }
                        else
                        {
                            s_BiomeDatas.Add(new BiomeData(obj.s_BiomeDatas[iADH]));
                        }
                    }
                    else
                    {
                        s_BiomeDatas.Add(null);
                    }
                }
            }
            else
            {
                s_BiomeDatas = null;
            }

            // Player parties are copied with new Party(...) unless registered as static, in which
            // case both maps point at the same party.
            if (obj.PlayerParties != null)
            {
                PlayerParties = new clList<Party>();
                for (int iADH = 0; iADH < obj.PlayerParties.Count; iADH++)
                {
                    if (obj.PlayerParties[iADH] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.PlayerParties[iADH].Static_ObjectID))
                        {
                            PlayerParties.Add(obj.PlayerParties[iADH]);
                        }
                        else
                        {
                            PlayerParties.Add(new Party(obj.PlayerParties[iADH]));
                        }
                    }
                    else
                    {
                        PlayerParties.Add(null);
                    }
                }
            }
            else
            {
                PlayerParties = null;
            }

            // AI parties follow the same rule. A party shared this way is the same object on both
            // maps.
            if (obj.AIParties != null)
            {
                AIParties = new clList<Party>();
                for (int iADH = 0; iADH < obj.AIParties.Count; iADH++)
                {
                    if (obj.AIParties[iADH] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AIParties[iADH].Static_ObjectID))
                        {
                            AIParties.Add(obj.AIParties[iADH]);
                        }
                        else
                        {
                            AIParties.Add(new Party(obj.AIParties[iADH]));
                        }
                    }
                    else
                    {
                        AIParties.Add(null);
                    }
                }
            }
            else
            {
                AIParties = null;
            }

            // Areas are copied unless registered as static, so their Dangers lists are new objects
            // only for copied areas.
            if (obj.Areas != null)
            {
                Areas = new clList<Area>();
                for (int iADH = 0; iADH < obj.Areas.Count; iADH++)
                {
                    if (obj.Areas[iADH] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Areas[iADH].Static_ObjectID))
                        {
                            Areas.Add(obj.Areas[iADH]);
                        }
                        else
                        {
                            Areas.Add(new Area(obj.Areas[iADH]));
                        }
                    }
                    else
                    {
                        Areas.Add(null);
                    }
                }
            }
            else
            {
                Areas = null;
            }

            // Area generators follow the same share-or-copy rule.
            if (obj.AreaGenerators != null)
            {
                AreaGenerators = new List<AreaGenerator>();
                for (int iADH = 0; iADH < obj.AreaGenerators.Count; iADH++)
                {
                    if (obj.AreaGenerators[iADH] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.AreaGenerators[iADH].Static_ObjectID))
                        {
                            AreaGenerators.Add(obj.AreaGenerators[iADH]);
                        }
                        else
                        {
                            AreaGenerators.Add(new AreaGenerator(obj.AreaGenerators[iADH]));
                        }
                    }
                    else
                    {
                        AreaGenerators.Add(null);
                    }
                }
            }
            else
            {
                AreaGenerators = null;
            }

            // Settings is a single object: the static one is shared, otherwise it is copied
            // through the MapSettings copy constructor.
            if (obj.Settings != null)
            {
                if (ClassCreator.StaticObjects.ContainsKey(obj.Settings.Static_ObjectID))
                {
                    Settings = obj.Settings;
                }
                else
                {
                    Settings = new MapSettings(obj.Settings);
                }
            }
            else
            {
                Settings = null;
            }

            // Triggers follow the same rule. A copied trigger has not been through CacheTriggers
            // until the copy is loaded or cached explicitly.
            if (obj.Triggers != null)
            {
                Triggers = new List<MapTrigger>();
                for (int iADH = 0; iADH < obj.Triggers.Count; iADH++)
                {
                    if (obj.Triggers[iADH] != null)
                    {
                        if (ClassCreator.StaticObjects.ContainsKey(obj.Triggers[iADH].Static_ObjectID))
                        {
                            Triggers.Add(obj.Triggers[iADH]);
                        }
                        else
                        {
                            Triggers.Add(new MapTrigger(obj.Triggers[iADH]));
                        }
                    }
                    else
                    {
                        Triggers.Add(null);
                    }
                }
            }
            else
            {
                Triggers = null;
            }
        }

        /// <summary>
        /// Empties the saved lists in place instead of replacing them, so a map that shares those
        /// lists through CopyFrom sees them emptied too. The runtime collections (Coords,
        /// _coordsData, Locations) are left untouched. base.Clear runs last.
        /// </summary>
        public override void Clear()
        {
            SizeX = 0;
            SizeY = 0;
            if (s_CoordDatas != null)
            {
                s_CoordDatas.Clear();
            }

            if (s_BiomeDatas != null)
            {
                s_BiomeDatas.Clear();
            }

            if (PlayerParties != null)
            {
                PlayerParties.Clear();
            }

            if (AIParties != null)
            {
                AIParties.Clear();
            }

            if (Areas != null)
            {
                Areas.Clear();
            }

            if (AreaGenerators != null)
            {
                AreaGenerators.Clear();
            }

            // Settings has no null check, unlike the lists around it.
            Settings.Clear();
            if (Triggers != null)
            {
                Triggers.Clear();
            }

            base.Clear();
        }

        /// <summary>
        /// Deep copy through the copy constructor. The three clone methods each return a new,
        /// separate instance.
        /// </summary>
        public HexMap Clone()
        {
            return new HexMap(this);
        }

        public object CloneObject()
        {
            return new HexMap(this);
        }

        public BaseObject CloneParent()
        {
            return new HexMap(this);
        }

        #region BINARY

        /// <summary>
        /// Packs the map into a fresh list. The packID comes from the current tick count, so
        /// Pack_ID values left over from earlier runs do not match. UnPackObject starts reading at
        /// index 0, so the root map must be the first entry added.
        /// </summary>
        public override List<Dictionary<string, object>> PackObject()
        {
            var packList = new List<Dictionary<string, object>>();
            var packID = DateTime.Now.Ticks;
            Pack(packList, packID);
            return packList;
        }

        public override object Pack(List<Dictionary<string, object>> packList, long packID)
        {
            // The cell records are copied into s_CoordDatas first, so the pack reflects the live
            // cells.
            OnBeforeSerialize();
            // Uses the runtime type name, so a subclass would write its own name into the
            // reference strings.
            var superIns = GetType().Name;
            // A registered static map is written only as a reference such as "HexMap#77", built
            // from its static ID, with no content.
            if (Static_ObjectID != 0 && ClassCreator.StaticObjects.ContainsKey(Static_ObjectID))
            {
                return superIns + "#" + Static_ObjectID;
            }

            // The map was already packed in this run, so the existing entry is referenced by
            // index. This ends cycles when a child points back at the map.
            if (this.Pack_ID == packID)
            {
                return superIns + "#" + this.Pack_Num;
            }

            Dictionary<string, object> pack = new Dictionary<string, object>();
            // The entry is added and Pack_ID set before any child is packed, so recursive
            // references to the map find it.
            int packNum = Global.AddItem(packList, pack);
            this.Pack_ID = packID;
            this.Pack_Num = packNum;
            pack["Pack_Num"] = packNum;
            // Zero values are left out, and UnPack then leaves those fields at their defaults,
            // which are also zero.
            if (ID != 0)
            {
                // ID is written as a string, and UnPack turns it back with Convert.ToInt64.
                pack["ID"] = ID.ToString();
            }

            if (SizeX != 0)
            {
                pack["SizeX"] = SizeX;
            }

            if (SizeY != 0)
            {
                pack["SizeY"] = SizeY;
            }

            if (s_CoordDatas != null)
            {
                var s_CoordDatasObj = new List<object>();
                // Each record packs itself and returns a reference string, so the list holds
                // references and the records' own dictionaries go elsewhere in packList.
                foreach (var s_CoordData in s_CoordDatas)
                {
                    s_CoordDatasObj.Add(s_CoordData.Pack(packList, packID));
                }

                pack["s_CoordDatas"] = s_CoordDatasObj;
            }

            if (s_BiomeDatas != null)
            {
                var s_BiomeDatasObj = new List<object>();
                foreach (var s_BiomeData in s_BiomeDatas)
                {
                    // Biome data elements are packed the same way, one reference string each.
                    s_BiomeDatasObj.Add(s_BiomeData.Pack(packList, packID));
                }

                pack["s_BiomeDatas"] = s_BiomeDatasObj;
            }

            if (PlayerParties != null)
            {
                var PlayerPartiesObj = new List<object>();
                foreach (var PlayerParty in PlayerParties)
                {
                    // Player parties are stored as references. A party reached twice in the same
                    // run gets one entry and two references.
                    PlayerPartiesObj.Add(PlayerParty.Pack(packList, packID));
                }

                pack["PlayerParties"] = PlayerPartiesObj;
            }

            if (AIParties != null)
            {
                var AIPartiesObj = new List<object>();
                foreach (var AIParty in AIParties)
                {
                    // AI parties follow the same reference scheme.
                    AIPartiesObj.Add(AIParty.Pack(packList, packID));
                }

                pack["AIParties"] = AIPartiesObj;
            }

            if (Areas != null)
            {
                var AreasObj = new List<object>();
                foreach (var Area in Areas)
                {
                    // Areas are packed as references, each with its own entry.
                    AreasObj.Add(Area.Pack(packList, packID));
                }

                pack["Areas"] = AreasObj;
            }

            if (AreaGenerators != null)
            {
                var AreaGeneratorsObj = new List<object>();
                foreach (var AreaGenerator in AreaGenerators)
                {
                    // Area generators are packed as references.
                    AreaGeneratorsObj.Add(AreaGenerator.Pack(packList, packID));
                }

                pack["AreaGenerators"] = AreaGeneratorsObj;
            }

            if (Settings != null)
            {
                // Settings is a single reference string, not a list.
                pack["Settings"] = Settings.Pack(packList, packID);
            }

            if (Triggers != null)
            {
                var TriggersObj = new List<object>();
                foreach (var Trigger in Triggers)
                {
                    // Triggers are packed as references like the lists above.
                    TriggersObj.Add(Trigger.Pack(packList, packID));
                }

                pack["Triggers"] = TriggersObj;
            }

            // The caller receives the "TypeName#index" reference to the new entry.
            return superIns + "#" + packNum;
        }

        /// <summary>
        /// Returns null for a null or empty list or a null first entry. Otherwise it unpacks the
        /// root at index 0 with a fresh memo, so references inside this pack resolve to the same
        /// instances.
        /// </summary>
        public static HexMap UnPackObject(List<Dictionary<string, object>> packList)
        {
            if (packList != null && packList.Count > 0 && packList[0] != null)
            {
                var objList = new Dictionary<int, object>();
                return (HexMap) UnPack(packList, 0, objList);
            }

            return null;
        }

        /// <summary>
        /// Resolves one id. A value with any of the high 32 bits set is a static object ID looked
        /// up in ClassCreator.StaticObjects. Otherwise it is an index into packList. For example, 3
        /// reads packList[3], while 4294967296 goes to the static lookup, and an unregistered
        /// static ID returns null.
        /// </summary>
        public static object UnPack(List<Dictionary<string, object>> packList, long id, Dictionary<int, object> objList)
        {
            if ((id >> 32) != 0)
            {
                if (ClassCreator.StaticObjects.ContainsKey(id))
                {
                    return ClassCreator.StaticObjects[id];
                }
            }
            else
            {
                // The high bits are known to be zero here, so the unchecked cast keeps the low 32
                // bits as the index.
                var iid = unchecked((int) id);
                // An index already unpacked in this call returns the same instance, which keeps
                // shared references and cycles intact.
                if (objList.TryGetValue(iid, out var value))
                {
                    return value;
                }

                if (iid < packList.Count)
                {
                    var pack = packList[iid];
                    // The map goes into the memo before its fields are read, so a child that
                    // points back at this index gets this same object.
                    var obj = new HexMap();
                    objList[iid] = obj;
                    if (pack.TryGetValue("Pack_Num", out value))
                    {
                        // Each field is set only when its key is present, matching Pack's habit of
                        // leaving out zero values.
                        obj.Pack_Num = Convert.ToInt32(value);
                    }

                    if (pack.TryGetValue("ID", out value))
                    {
                        obj.ID = Convert.ToInt64(value);
                    }

                    if (pack.TryGetValue("SizeX", out value))
                    {
                        obj.SizeX = Convert.ToInt32(value);
                    }

                    if (pack.TryGetValue("SizeY", out value))
                    {
                        obj.SizeY = Convert.ToInt32(value);
                    }

                    if (pack.TryGetValue("s_CoordDatas", out value))
                    {
                        // The stored value is the list of reference strings written by Pack, and
                        // ClassCreator.UnPack resolves each one.
                        var s_CoordDatasObj = (List<object>) value;
                        obj.s_CoordDatas = new List<CoordData>(s_CoordDatasObj.Count);
                        foreach (var s_CoordData  in s_CoordDatasObj)
                        {
                            obj.s_CoordDatas.Add((CoordData) ClassCreator.UnPack(s_CoordData, packList, objList));
                        }
                    }

                    if (pack.TryGetValue("s_BiomeDatas", out value))
                    {
                        var s_BiomeDatasObj = (List<object>) value;
                        obj.s_BiomeDatas = new List<BiomeData>(s_BiomeDatasObj.Count);
                        foreach (var s_BiomeData  in s_BiomeDatasObj)
                        {
                            obj.s_BiomeDatas.Add((BiomeData) ClassCreator.UnPack(s_BiomeData, packList, objList));
                        }
                    }

                    if (pack.TryGetValue("PlayerParties", out value))
                    {
                        var PlayerPartiesObj = (List<object>) value;
                        obj.PlayerParties = new clList<Party>(PlayerPartiesObj.Count);
                        foreach (var PlayerParty  in PlayerPartiesObj)
                        {
                            obj.PlayerParties.Add((Party) ClassCreator.UnPack(PlayerParty, packList, objList));
                        }
                    }

                    if (pack.TryGetValue("AIParties", out value))
                    {
                        var AIPartiesObj = (List<object>) value;
                        obj.AIParties = new clList<Party>(AIPartiesObj.Count);
                        foreach (var AIParty  in AIPartiesObj)
                        {
                            obj.AIParties.Add((Party) ClassCreator.UnPack(AIParty, packList, objList));
                        }
                    }

                    if (pack.TryGetValue("Areas", out value))
                    {
                        var AreasObj = (List<object>) value;
                        obj.Areas = new clList<Area>(AreasObj.Count);
                        foreach (var areaItem  in AreasObj)
                        {
                            obj.Areas.Add((Area) ClassCreator.UnPack(areaItem, packList, objList));
                        }
                    }

                    if (pack.TryGetValue("AreaGenerators", out value))
                    {
                        var AreaGeneratorsObj = (List<object>) value;
                        obj.AreaGenerators = new List<AreaGenerator>(AreaGeneratorsObj.Count);
                        foreach (var areaGeneratorItem  in AreaGeneratorsObj)
                        {
                            obj.AreaGenerators.Add((AreaGenerator) ClassCreator.UnPack(areaGeneratorItem, packList,
                                objList));
                        }
                    }

                    if (pack.TryGetValue("Settings", out value))
                    {
                        // Settings is replaced only when the key is present. Otherwise the
                        // instance created by the constructor stays.
                        obj.Settings = (MapSettings) ClassCreator.UnPack(value, packList, objList);
                    }

                    if (pack.TryGetValue("Triggers", out value))
                    {
                        var TriggersObj = (List<object>) value;
                        obj.Triggers = new List<MapTrigger>(TriggersObj.Count);
                        foreach (var Trigger  in TriggersObj)
                        {
                            obj.Triggers.Add((MapTrigger) ClassCreator.UnPack(Trigger, packList, objList));
                        }
                    }

                    // The runtime collections are rebuilt only after every field is in place.
                    obj.OnAfterDeserialize();
                    return obj;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the positional binary form directly to disk. DeserializeFromBinFile reads it
        /// back.
        /// </summary>
        public override void SerializeToBinFile(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBin());
        }

        /// <summary>
        /// Same bytes, passed through Utils.CompressData. DeserializeFromBinFileZip undoes that.
        /// </summary>
        public override void SerializeToBinFileZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBin()));
        }

        /// <summary>
        /// Serializes into a fresh writer and returns its bytes, with the type name first.
        /// </summary>
        public override byte[] SerializeBin()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compresses the same bytes that SerializeBin would return.
        /// </summary>
        public override byte[] SerializeBinZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBin(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Positional layout: type name, ID, sizes, then eight blocks in a fixed order.
        /// DeserializeBin reads in the same order with no keys, so any change to the order or to a
        /// field's type breaks reading of bytes written before the change.
        /// </summary>
        public override void SerializeBin(GBufferWriter bw)
        {
            // The cell records are refreshed into s_CoordDatas before being written.
            OnBeforeSerialize();
            // Type name first. The byte-array readers consume it with ReadString before calling
            // DeserializeBin, which does not read it itself.
            bw.Write("HexMap");
            bw.Write(ID);
            bw.Write(SizeX);
            bw.Write(SizeY);
            // A count of -1 marks a null list, which the reader keeps apart from an empty list
            // (count 0).
            if (s_CoordDatas == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) s_CoordDatas.Count);
                for (int iADH = 0; iADH < s_CoordDatas.Count; iADH++)
                {
                    // Each element gets a tag: -1 for null, -2 followed by a 64-bit static ID, or
                    // the element's HashID followed by its content the first time this writer
                    // meets that hash.
                    if (s_CoordDatas[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (s_CoordDatas[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) s_CoordDatas[iADH].Static_ObjectID);
                    }
                    else
                    {
                        // The reader expects the element's type name right after a new hash, and
                        // an element's SerializeBin writes it first, as this class's own method
                        // does.
                        var hash = s_CoordDatas[iADH].HashID;
                        bw.Write(hash);
                        // The writer remembers saved hashes, so a record reached twice is written
                        // in full once and as a bare hash afterwards.
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            s_CoordDatas[iADH].SerializeBin(bw);
                        }
                    }
                }
            }

            // Biome data uses the same count, tag and once-only scheme.
            if (s_BiomeDatas == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) s_BiomeDatas.Count);
                for (int iADH = 0; iADH < s_BiomeDatas.Count; iADH++)
                {
                    if (s_BiomeDatas[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (s_BiomeDatas[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) s_BiomeDatas[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = s_BiomeDatas[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            s_BiomeDatas[iADH].SerializeBin(bw);
                        }
                    }
                }
            }

            // Player parties follow the same scheme, with each unsaved party writing itself in
            // full.
            if (PlayerParties == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) PlayerParties.Count);
                for (int iADH = 0; iADH < PlayerParties.Count; iADH++)
                {
                    if (PlayerParties[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (PlayerParties[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) PlayerParties[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = PlayerParties[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            PlayerParties[iADH].SerializeBin(bw);
                        }
                    }
                }
            }

            // AI parties follow the same scheme. A party shared with PlayerParties is written
            // once, in whichever list reaches it first.
            if (AIParties == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) AIParties.Count);
                for (int iADH = 0; iADH < AIParties.Count; iADH++)
                {
                    if (AIParties[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (AIParties[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) AIParties[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = AIParties[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AIParties[iADH].SerializeBin(bw);
                        }
                    }
                }
            }

            // Areas follow the same tag scheme.
            if (Areas == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) Areas.Count);
                for (int iADH = 0; iADH < Areas.Count; iADH++)
                {
                    if (Areas[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (Areas[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) Areas[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = Areas[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Areas[iADH].SerializeBin(bw);
                        }
                    }
                }
            }

            // Area generators follow the same tag scheme.
            if (AreaGenerators == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) AreaGenerators.Count);
                for (int iADH = 0; iADH < AreaGenerators.Count; iADH++)
                {
                    if (AreaGenerators[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (AreaGenerators[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) AreaGenerators[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = AreaGenerators[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AreaGenerators[iADH].SerializeBin(bw);
                        }
                    }
                }
            }

            // Settings uses the element tags with no count: -1, -2 with a static ID, or a hash
            // followed by the body the first time.
            if (Settings == null)
            {
                bw.Write((Int32) (-1));
            }
            else if (Settings.Static_ObjectID != 0)
            {
                bw.Write((Int32) (-2));
                bw.Write((Int64) Settings.Static_ObjectID);
            }
            else
            {
                var hash = Settings.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Settings.SerializeBin(bw);
                }
            }

            // Triggers form the last block, which the reader expects last.
            if (Triggers == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) Triggers.Count);
                for (int iADH = 0; iADH < Triggers.Count; iADH++)
                {
                    if (Triggers[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (Triggers[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) Triggers[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = Triggers[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Triggers[iADH].SerializeBin(bw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the keyed binary form to disk. DeserializeFromBinFileVersionSafe reads it.
        /// </summary>
        public override void SerializeToBinFileVersionSafe(string fileName)
        {
            File.WriteAllBytes(fileName, SerializeBinVersionSafe());
        }

        /// <summary>
        /// Compressed variant of the keyed form, read back by DeserializeFromBinFileVersionSafeZip.
        /// </summary>
        public override void SerializeToBinFileVersionSafeZip(string fileName)
        {
            File.WriteAllBytes(fileName, Utils.CompressData(SerializeBinVersionSafe()));
        }

        /// <summary>
        /// Serializes the keyed form into a fresh writer and returns the bytes.
        /// </summary>
        public override byte[] SerializeBinVersionSafe()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return bw.ToArray();
            }
        }

        /// <summary>
        /// Compresses the keyed bytes with Utils.CompressData.
        /// </summary>
        public override byte[] SerializeBinVersionSafeZip()
        {
            using (GBufferWriter bw = new GBufferWriter())
            {
                SerializeBinVersionSafe(bw);
                return Utils.CompressData(bw.ToArray());
            }
        }

        /// <summary>
        /// Keyed layout: type name, a field count, then one block per field, each holding two
        /// lookup keys, the end position of the block and the value. The reader finds fields by key
        /// and can jump over a field it does not recognise, so fields can be added or dropped
        /// without breaking other readers.
        /// </summary>
        public override void SerializeBinVersionSafe(GBufferWriter bw)
        {
            // The cell records are refreshed before writing, as in the positional form.
            OnBeforeSerialize();
            bw.Write("HexMap");
            // Field count. It equals the number of blocks written below (11), and the reader loops
            // exactly that many times, so adding a block means raising it.
            bw.Write(11);
            // First lookup key, which the reader tries first. The second key, written next, is
            // built from the field name and type string and serves as a fallback.
            bw.Write(Utils.GetHash(3567536618255688389, 8));
            bw.Write(Utils.GetHash("ID", "long"));
            // A placeholder int is written, then the value, and the placeholder is overwritten
            // with the end position. For example, a placeholder at 40 takes bytes 40 to 44, the
            // 8-byte ID fills 44 to 52, and 52 is written back at 40.
            int cur_pos = bw.Position;
            bw.Write((int) 0);
            bw.Write(ID);
            // The writer is moved back, the end position written, and then returned to the end so
            // the next block follows.
            int next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // SizeX block, with the same key pair and end-position patch.
            bw.Write(Utils.GetHash(7141235789828372583, 1));
            bw.Write(Utils.GetHash("SizeX", "int"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            bw.Write(SizeX);
            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // SizeY block.
            bw.Write(Utils.GetHash(6291010930152429086, 1));
            bw.Write(Utils.GetHash("SizeY", "int"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            bw.Write(SizeY);
            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Cell records block. The placeholder is patched after the whole list, so a reader
            // that skips this field jumps over every nested record.
            bw.Write(Utils.GetHash(5714550180611348298, 6853005737997025813));
            bw.Write(Utils.GetHash("s_CoordDatas", "List<CoordData>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            // Inside the block, the tags are the same as in the positional form, but nested
            // elements use their keyed serializer.
            if (s_CoordDatas == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) s_CoordDatas.Count);
                for (int iADH = 0; iADH < s_CoordDatas.Count; iADH++)
                {
                    if (s_CoordDatas[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (s_CoordDatas[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) s_CoordDatas[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = s_CoordDatas[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            s_CoordDatas[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // The end of the cell records block is patched before the next field starts.
            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Biome data block, with its end patched after the loop.
            bw.Write(Utils.GetHash(8294157959584728591, 5988314591690932417));
            bw.Write(Utils.GetHash("s_BiomeDatas", "List<BiomeData>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (s_BiomeDatas == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) s_BiomeDatas.Count);
                for (int iADH = 0; iADH < s_BiomeDatas.Count; iADH++)
                {
                    if (s_BiomeDatas[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (s_BiomeDatas[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) s_BiomeDatas[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = s_BiomeDatas[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            s_BiomeDatas[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Player parties block.
            bw.Write(Utils.GetHash(1088718226902653411, 3106272860860454435));
            bw.Write(Utils.GetHash("PlayerParties", "clList<Party>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (PlayerParties == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) PlayerParties.Count);
                for (int iADH = 0; iADH < PlayerParties.Count; iADH++)
                {
                    if (PlayerParties[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (PlayerParties[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) PlayerParties[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = PlayerParties[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            PlayerParties[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // AI parties block. Its second key shares the type string with PlayerParties, but the
            // field names differ.
            bw.Write(Utils.GetHash(224027299337903613, 3106272860860454435));
            bw.Write(Utils.GetHash("AIParties", "clList<Party>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (AIParties == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) AIParties.Count);
                for (int iADH = 0; iADH < AIParties.Count; iADH++)
                {
                    if (AIParties[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (AIParties[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) AIParties[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = AIParties[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AIParties[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Areas block.
            bw.Write(Utils.GetHash(533819728981311447, 6009944713301132909));
            bw.Write(Utils.GetHash("Areas", "clList<Area>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (Areas == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) Areas.Count);
                for (int iADH = 0; iADH < Areas.Count; iADH++)
                {
                    if (Areas[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (Areas[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) Areas[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = Areas[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Areas[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Area generators block.
            bw.Write(Utils.GetHash(8585025748535320403, 6279182589719188798));
            bw.Write(Utils.GetHash("AreaGenerators", "List<AreaGenerator>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (AreaGenerators == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) AreaGenerators.Count);
                for (int iADH = 0; iADH < AreaGenerators.Count; iADH++)
                {
                    if (AreaGenerators[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (AreaGenerators[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) AreaGenerators[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = AreaGenerators[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            AreaGenerators[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Settings block, holding one tagged value instead of a counted list.
            bw.Write(Utils.GetHash(1669109852309440761, 1092559380840331783));
            bw.Write(Utils.GetHash("Settings", "MapSettings"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (Settings == null)
            {
                bw.Write((Int32) (-1));
            }
            else if (Settings.Static_ObjectID != 0)
            {
                bw.Write((Int32) (-2));
                bw.Write((Int64) Settings.Static_ObjectID);
            }
            else
            {
                var hash = Settings.HashID;
                bw.Write(hash);
                if (!bw.ContainSavedObject(hash))
                {
                    bw.AddToSaveObject(hash);
                    Settings.SerializeBinVersionSafe(bw);
                }
            }

            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
            // Triggers block, the eleventh of the count written at the start.
            bw.Write(Utils.GetHash(813158623873240220, 3117880737840435037));
            bw.Write(Utils.GetHash("Triggers", "List<MapTrigger>"));
            cur_pos = bw.Position;
            bw.Write((int) 0);
            if (Triggers == null)
            {
                bw.Write((Int32) (-1));
            }
            else
            {
                bw.Write((Int32) Triggers.Count);
                for (int iADH = 0; iADH < Triggers.Count; iADH++)
                {
                    if (Triggers[iADH] == null)
                    {
                        bw.Write((Int32) (-1));
                    }
                    else if (Triggers[iADH].Static_ObjectID != 0)
                    {
                        bw.Write((Int32) (-2));
                        bw.Write((Int64) Triggers[iADH].Static_ObjectID);
                    }
                    else
                    {
                        var hash = Triggers[iADH].HashID;
                        bw.Write(hash);
                        if (!bw.ContainSavedObject(hash))
                        {
                            bw.AddToSaveObject(hash);
                            Triggers[iADH].SerializeBinVersionSafe(bw);
                        }
                    }
                }
            }

            // The last block's end position is patched, leaving the writer at the end of the map.
            next_pos = bw.Position;
            bw.Position = cur_pos;
            bw.Write(next_pos);
            bw.Position = next_pos;
        }

        /// <summary>
        /// A missing file is ignored, leaving the map unchanged.
        /// </summary>
        public override void DeserializeFromBinFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Same as above for the compressed file.
        /// </summary>
        public override void DeserializeFromBinFileZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBin(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Reads past the type name that SerializeBin put first, then reads the fields.
        /// </summary>
        public override void DeserializeBin(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Decompresses, then skips the type name and reads the fields.
        /// </summary>
        public override void DeserializeBinZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBin(br);
            }
        }

        /// <summary>
        /// Reads fields in exactly the order SerializeBin wrote them. The type name has already
        /// been consumed, either by the byte-array wrappers or by the parent's
        /// ClassCreator.Create(br.ReadString()).
        /// </summary>
        public override void DeserializeBin(GBufferReader br)
        {
            int tag = 0;
            int count = 0;
            ID = br.ReadInt64();
            SizeX = br.ReadInt32();
            SizeY = br.ReadInt32();
            // A count of -1 gives a null list, while 0 gives an empty one.
            count = br.ReadInt32();
            if (count == -1)
            {
                s_CoordDatas = null;
            }
            else
            {
                s_CoordDatas = new List<CoordData>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    // Element tag: -1 for null, -2 for a static reference, a hash already read for
                    // a shared element, or a new hash followed by a type name and content.
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        s_CoordDatas.Add(null);
                    }
                    else if (tag == -2)
                    {
                        // A static ID that is zero or unregistered gives a null element, but the
                        // ID bytes are still consumed.
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            s_CoordDatas.Add((CoordData) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            s_CoordDatas.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        // A hash seen earlier in this stream returns the same instance created
                        // then.
                        s_CoordDatas.Add((CoordData) br.GetReadObject(tag));
                    }
                    else
                    {
                        // The element's concrete type comes from the stored name. It is registered
                        // under its hash before its fields are read, so references back to it from
                        // inside resolve.
                        var obj = ClassCreator.Create(br.ReadString()) as CoordData;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        s_CoordDatas.Add(obj);
                    }
                }
            }

            // Biome data is read with the same tag rules.
            count = br.ReadInt32();
            if (count == -1)
            {
                s_BiomeDatas = null;
            }
            else
            {
                s_BiomeDatas = new List<BiomeData>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        s_BiomeDatas.Add(null);
                    }
                    else if (tag == -2)
                    {
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            s_BiomeDatas.Add((BiomeData) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            s_BiomeDatas.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        s_BiomeDatas.Add((BiomeData) br.GetReadObject(tag));
                    }
                    else
                    {
                        var obj = ClassCreator.Create(br.ReadString()) as BiomeData;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        s_BiomeDatas.Add(obj);
                    }
                }
            }

            // Player parties are read with the same tag rules.
            count = br.ReadInt32();
            if (count == -1)
            {
                PlayerParties = null;
            }
            else
            {
                PlayerParties = new clList<Party>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        PlayerParties.Add(null);
                    }
                    else if (tag == -2)
                    {
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            PlayerParties.Add((Party) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            PlayerParties.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        PlayerParties.Add((Party) br.GetReadObject(tag));
                    }
                    else
                    {
                        var obj = ClassCreator.Create(br.ReadString()) as Party;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        PlayerParties.Add(obj);
                    }
                }
            }

            // AI parties are read. A party shared with PlayerParties comes back as the same
            // instance through its hash.
            count = br.ReadInt32();
            if (count == -1)
            {
                AIParties = null;
            }
            else
            {
                AIParties = new clList<Party>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        AIParties.Add(null);
                    }
                    else if (tag == -2)
                    {
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            AIParties.Add((Party) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            AIParties.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        AIParties.Add((Party) br.GetReadObject(tag));
                    }
                    else
                    {
                        var obj = ClassCreator.Create(br.ReadString()) as Party;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        AIParties.Add(obj);
                    }
                }
            }

            // Areas are read with the same tag rules.
            count = br.ReadInt32();
            if (count == -1)
            {
                Areas = null;
            }
            else
            {
                Areas = new clList<Area>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        Areas.Add(null);
                    }
                    else if (tag == -2)
                    {
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            Areas.Add((Area) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            Areas.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        Areas.Add((Area) br.GetReadObject(tag));
                    }
                    else
                    {
                        var obj = ClassCreator.Create(br.ReadString()) as Area;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        Areas.Add(obj);
                    }
                }
            }

            // Area generators are read with the same tag rules.
            count = br.ReadInt32();
            if (count == -1)
            {
                AreaGenerators = null;
            }
            else
            {
                AreaGenerators = new List<AreaGenerator>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        AreaGenerators.Add(null);
                    }
                    else if (tag == -2)
                    {
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            AreaGenerators.Add((AreaGenerator) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            AreaGenerators.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        AreaGenerators.Add((AreaGenerator) br.GetReadObject(tag));
                    }
                    else
                    {
                        var obj = ClassCreator.Create(br.ReadString()) as AreaGenerator;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        AreaGenerators.Add(obj);
                    }
                }
            }

            // Settings is a single tagged value with no count, so -1 or an unknown static ID
            // leaves it null.
            tag = br.ReadInt32();
            if (tag == -1)
            {
                Settings = null;
            }
            else if (tag == -2)
            {
                Int64 sid = br.ReadInt64();
                if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                {
                    Settings = (MapSettings) ClassCreator.StaticObjects[sid];
                }
                else
                {
                    Settings = null;
                }
            }
            else if (br.ContainReadObject(tag))
            {
                Settings = (MapSettings) br.GetReadObject(tag);
            }
            else
            {
                // A new settings object is registered under its tag before its own fields are
                // read.
                Settings = ClassCreator.Create(br.ReadString()) as MapSettings;
                if (Settings != null)
                {
                    br.AddToReadObject(tag, Settings);
                    Settings.DeserializeBin(br);
                }
            }

            // Triggers are read last, matching the write order.
            count = br.ReadInt32();
            if (count == -1)
            {
                Triggers = null;
            }
            else
            {
                Triggers = new List<MapTrigger>();
                for (int iADH = 0; iADH < count; iADH++)
                {
                    tag = br.ReadInt32();
                    if (tag == -1)
                    {
                        Triggers.Add(null);
                    }
                    else if (tag == -2)
                    {
                        Int64 sid = br.ReadInt64();
                        if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                        {
                            Triggers.Add((MapTrigger) ClassCreator.StaticObjects[sid]);
                        }
                        else
                        {
                            Triggers.Add(null);
                        }
                    }
                    else if (br.ContainReadObject(tag))
                    {
                        Triggers.Add((MapTrigger) br.GetReadObject(tag));
                    }
                    else
                    {
                        var obj = ClassCreator.Create(br.ReadString()) as MapTrigger;
                        if (obj != null)
                        {
                            br.AddToReadObject(tag, obj);
                            obj.DeserializeBin(br);
                        }

                        Triggers.Add(obj);
                    }
                }
            }

            // The runtime collections are rebuilt from the lists just read.
            OnAfterDeserialize();
        }


        /// <summary>
        /// Skips the type name and returns a new map filled from the positional bytes.
        /// </summary>
        public static HexMap DeserializeObject(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObject(br);
            }
        }

        /// <summary>
        /// Builds through the parameterless constructor, which fires OnObjectCreated, then reads
        /// the fields.
        /// </summary>
        public static HexMap DeserializeObject(GBufferReader br)
        {
            var obj = new HexMap();
            obj.DeserializeBin(br);
            return obj;
        }
        /// <summary>
        /// Reads the field count and then that many keyed blocks. Any exception is caught: the
        /// message goes to Error.AddError, the method returns false, fields read so far are kept,
        /// and OnAfterDeserialize is not called.
        /// </summary>
        public override bool DeserializeBinVersionSafe(GBufferReader br)
        {
            bool deserResult = true;
            try
            {
                // Must equal the number written by SerializeBinVersionSafe. A smaller number
                // leaves later blocks unread.
                var countFields = br.ReadInt32();
                for (int ir = 0; ir < countFields; ir++)
                {
                    DeserializeFieldVersionSafe(br);
                }
                // Only reached when every block was read without an exception.
                OnAfterDeserialize();
            }
            catch (Exception e)
            {
                deserResult = false;
                Error.AddError(e.Message);
            }

            return deserResult;
        }

        /// <summary>
        /// Reads one block's two keys and its end position, then dispatches to the reader
        /// registered for the first key, falling back to the second. When neither is known, an
        /// error is logged and the reader jumps to the end position, so an unknown field costs
        /// nothing but the log entry.
        /// </summary>
        private void DeserializeFieldVersionSafe(GBufferReader br)
        {
            var hashID = br.ReadString();
            var hashName = br.ReadString();
            var nextPos = br.ReadInt32();
            if (ReadField.ContainsKey(hashID))
            {
                // A known field's reader must consume exactly the block's bytes, because the end
                // position is not used on this path.
                ReadField[hashID].Invoke(br, this);
            }
            else
            {
                Error.AddError("DeserializeBinVersionSafe: HashID HexMap." + hashName + " not found. Try load by hashName...");
                if (ReadField.ContainsKey(hashName))
                {
                    ReadField[hashName].Invoke(br, this);
                }
                else
                {
                    Error.AddError("DeserializeBinVersionSafe: HashName HexMap." + hashName + " not found. Goto next field.");
                    // Jumping to the stored end position skips the whole unknown value, nested
                    // records included.
                    br.Position = nextPos;
                }
            }
        }

        /// <summary>
        /// A missing file is ignored. Otherwise the file is decompressed and read in the keyed
        /// form.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafeZip(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(Utils.DecompressData(File.ReadAllBytes(fileName)));
            }
        }

        /// <summary>
        /// Reads an uncompressed keyed file, ignoring a missing one.
        /// </summary>
        public override void DeserializeFromBinFileVersionSafe(string fileName)
        {
            if (File.Exists(fileName))
            {
                DeserializeBinVersionSafe(File.ReadAllBytes(fileName));
            }
        }

        /// <summary>
        /// Skips the type name before the field count. The bool result of the reader is discarded
        /// here.
        /// </summary>
        public override void DeserializeBinVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Decompresses, skips the type name and reads the keyed form, discarding the result.
        /// </summary>
        public override void DeserializeBinVersionSafeZip(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(Utils.DecompressData(data)))
            {
                br.ReadString();
                DeserializeBinVersionSafe(br);
            }
        }

        /// <summary>
        /// Skips the type name and returns a map filled from the keyed bytes.
        /// </summary>
        public static HexMap DeserializeObjectVersionSafe(byte[] data)
        {
            using (GBufferReader br = new GBufferReader(data))
            {
                br.ReadString();
                return DeserializeObjectVersionSafe(br);
            }
        }

        /// <summary>
        /// The map is returned even when reading failed, holding whatever fields were read before
        /// the error.
        /// </summary>
        public static HexMap DeserializeObjectVersionSafe(GBufferReader br)
        {
            var obj = new HexMap();
            obj.DeserializeBinVersionSafe(br);
            return obj;
        }


        /// <summary>
        /// Signature of a single field reader: it consumes one value from the reader and stores it
        /// on the given map.
        /// </summary>
        private delegate void DReadHexMapField(GBufferReader br, HexMap obj);

        /// <summary>
        /// Shared table from field key to reader. Each field is registered under both of its keys.
        /// </summary>
        private static Dictionary<string, DReadHexMapField> ReadField = new Dictionary<string, DReadHexMapField>();

        /// <summary>
        /// Runs once for the type and fills ReadField before any keyed read.
        /// </summary>
        static HexMap()
        {
            // Chained assignment stores the same reader under the name key and under the first
            // key.
            ReadField[Utils.GetHash("ID", "long")] = ReadField[Utils.GetHash(3567536618255688389L, 8)] = (br, obj) =>
            {
                obj.ID = br.ReadInt64();
            };

            // SizeX reader, under both keys.
            ReadField[Utils.GetHash("SizeX", "int")] = ReadField[Utils.GetHash(7141235789828372583L, 1)] = (br, obj) =>
            {
                obj.SizeX = br.ReadInt32();
            };

            // SizeY reader, under both keys.
            ReadField[Utils.GetHash("SizeY", "int")] = ReadField[Utils.GetHash(6291010930152429086L, 1)] = (br, obj) =>
            {
                obj.SizeY = br.ReadInt32();
            };

            // Cell records reader. It mirrors the tag rules of the positional reader but calls the
            // keyed reader for new records.
            ReadField[Utils.GetHash("s_CoordDatas", "List<CoordData>")] = ReadField[Utils.GetHash(5714550180611348298L, 6853005737997025813L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                // A count of -1 leaves the list null, while 0 leaves it empty.
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.s_CoordDatas = null;
                }
                else
                {
                    obj.s_CoordDatas = new List<CoordData>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.s_CoordDatas.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.s_CoordDatas.Add((CoordData) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.s_CoordDatas.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.s_CoordDatas.Add((CoordData) br.GetReadObject(tag));
                        }
                        else
                        {
                            // The record's type is built from its stored name and registered under
                            // its tag before its own keyed fields are read.
                            var res = ClassCreator.Create(br.ReadString()) as CoordData;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.s_CoordDatas.Add(res);
                        }
                    }
                }
            };

            // Biome data reader, with the same tag rules.
            ReadField[Utils.GetHash("s_BiomeDatas", "List<BiomeData>")] = ReadField[Utils.GetHash(8294157959584728591L, 5988314591690932417L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.s_BiomeDatas = null;
                }
                else
                {
                    obj.s_BiomeDatas = new List<BiomeData>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.s_BiomeDatas.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.s_BiomeDatas.Add((BiomeData) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.s_BiomeDatas.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.s_BiomeDatas.Add((BiomeData) br.GetReadObject(tag));
                        }
                        else
                        {
                            var res = ClassCreator.Create(br.ReadString()) as BiomeData;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.s_BiomeDatas.Add(res);
                        }
                    }
                }
            };

            // Player parties reader, with the same tag rules.
            ReadField[Utils.GetHash("PlayerParties", "clList<Party>")] = ReadField[Utils.GetHash(1088718226902653411L, 3106272860860454435L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.PlayerParties = null;
                }
                else
                {
                    obj.PlayerParties = new clList<Party>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.PlayerParties.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.PlayerParties.Add((Party) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.PlayerParties.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.PlayerParties.Add((Party) br.GetReadObject(tag));
                        }
                        else
                        {
                            var res = ClassCreator.Create(br.ReadString()) as Party;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.PlayerParties.Add(res);
                        }
                    }
                }
            };

            // AI parties reader, with the same tag rules.
            ReadField[Utils.GetHash("AIParties", "clList<Party>")] = ReadField[Utils.GetHash(224027299337903613L, 3106272860860454435L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.AIParties = null;
                }
                else
                {
                    obj.AIParties = new clList<Party>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.AIParties.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.AIParties.Add((Party) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.AIParties.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.AIParties.Add((Party) br.GetReadObject(tag));
                        }
                        else
                        {
                            var res = ClassCreator.Create(br.ReadString()) as Party;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.AIParties.Add(res);
                        }
                    }
                }
            };

            // Areas reader, with the same tag rules.
            ReadField[Utils.GetHash("Areas", "clList<Area>")] = ReadField[Utils.GetHash(533819728981311447L, 6009944713301132909L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Areas = null;
                }
                else
                {
                    obj.Areas = new clList<Area>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.Areas.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.Areas.Add((Area) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.Areas.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.Areas.Add((Area) br.GetReadObject(tag));
                        }
                        else
                        {
                            var res = ClassCreator.Create(br.ReadString()) as Area;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.Areas.Add(res);
                        }
                    }
                }
            };

            // Area generators reader, with the same tag rules.
            ReadField[Utils.GetHash("AreaGenerators", "List<AreaGenerator>")] = ReadField[Utils.GetHash(8585025748535320403L, 6279182589719188798L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.AreaGenerators = null;
                }
                else
                {
                    obj.AreaGenerators = new List<AreaGenerator>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.AreaGenerators.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.AreaGenerators.Add((AreaGenerator) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.AreaGenerators.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.AreaGenerators.Add((AreaGenerator) br.GetReadObject(tag));
                        }
                        else
                        {
                            var res = ClassCreator.Create(br.ReadString()) as AreaGenerator;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.AreaGenerators.Add(res);
                        }
                    }
                }
            };

            // Settings reader, taking one tagged value instead of a list.
            ReadField[Utils.GetHash("Settings", "MapSettings")] = ReadField[Utils.GetHash(1669109852309440761L, 1092559380840331783L)] = (br, obj) =>
            {
                int tag = 0;
                tag = br.ReadInt32();
                if (tag == -1)
                {
                    obj.Settings = null;
                }
                else if (tag == -2)
                {
                    Int64 sid = br.ReadInt64();
                    if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                    {
                        obj.Settings = (MapSettings) ClassCreator.StaticObjects[sid];
                    }
                    else
                    {
                        obj.Settings = null;
                    }
                }
                else if (br.ContainReadObject(tag))
                {
                    obj.Settings = (MapSettings) br.GetReadObject(tag);
                }
                else
                {
                    var res = ClassCreator.Create(br.ReadString()) as MapSettings;
                    if (res != null)
                    {
                        br.AddToReadObject(tag, res);
                        res.DeserializeBinVersionSafe(br);
                    }

                    obj.Settings = res;
                }
            };

            // Triggers reader, with the same tag rules.
            ReadField[Utils.GetHash("Triggers", "List<MapTrigger>")] = ReadField[Utils.GetHash(813158623873240220L, 3117880737840435037L)] = (br, obj) =>
            {
                int tag = 0;
                int count = 0;
                count = br.ReadInt32();
                if (count == -1)
                {
                    obj.Triggers = null;
                }
                else
                {
                    obj.Triggers = new List<MapTrigger>();
                    for (int iADH = 0; iADH < count; iADH++)
                    {
                        tag = br.ReadInt32();
                        if (tag == -1)
                        {
                            obj.Triggers.Add(null);
                        }
                        else if (tag == -2)
                        {
                            Int64 sid = br.ReadInt64();
                            if (sid != 0 && ClassCreator.StaticObjects.ContainsKey(sid))
                            {
                                obj.Triggers.Add((MapTrigger) ClassCreator.StaticObjects[sid]);
                            }
                            else
                            {
                                obj.Triggers.Add(null);
                            }
                        }
                        else if (br.ContainReadObject(tag))
                        {
                            obj.Triggers.Add((MapTrigger) br.GetReadObject(tag));
                        }
                        else
                        {
                            var res = ClassCreator.Create(br.ReadString()) as MapTrigger;
                            if (res != null)
                            {
                                br.AddToReadObject(tag, res);
                                res.DeserializeBinVersionSafe(br);
                            }

                            obj.Triggers.Add(res);
                        }
                    }
                }
            };
        }
        #endregion BINARY

        #region XML

        #region SAVE_LOAD_XML

        /// <summary>
        /// Counts the items Save will write, so a progress display can size its bar. It follows
        /// Save's structure: one for each nonzero scalar, two for a list header, one per reference
        /// or null, recursion into objects not seen before, and one for each list end. ObjSet is
        /// shared with the children so that each object is counted once.
        /// </summary>
        public override void CalcMaxSize(ProgressCalc pc)
        {
            // The matching increment at the end counts this object's end item, so the two together
            // bracket its content.
            pc.MaxValue++;
            // Only nonzero scalars count, because Save leaves zero values out.
            if (ID != 0)
            {
                pc.IncMax(1);
            }

            if (SizeX != 0)
            {
                pc.IncMax(1);
            }

            if (SizeY != 0)
            {
                pc.IncMax(1);
            }

            // Two counts for the list's header and Count items, then one per element or the
            // element's own total.
            if (s_CoordDatas != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < s_CoordDatas.Count; iADH++)
                {
                    var item = s_CoordDatas[iADH];
                    // Null, static and already-seen elements become a single reference item in
                    // Save, so each counts one.
                    if (item == null || item.CoordData_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        // The hash is added before recursion, so a cycle back to this element
                        // counts as a reference.
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                // Counts the list's end item.
                pc.IncMax(1);
            }

            // Biome data is tallied the same way.
            if (s_BiomeDatas != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < s_BiomeDatas.Count; iADH++)
                {
                    var item = s_BiomeDatas[iADH];
                    if (item == null || item.BiomeData_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                pc.IncMax(1);
            }

            // Player parties are tallied the same way.
            if (PlayerParties != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < PlayerParties.Count; iADH++)
                {
                    var item = PlayerParties[iADH];
                    if (item == null || item.Party_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                pc.IncMax(1);
            }

            // AI parties are tallied the same way, and a party already counted under PlayerParties
            // adds only one here.
            if (AIParties != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < AIParties.Count; iADH++)
                {
                    var item = AIParties[iADH];
                    if (item == null || item.Party_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                pc.IncMax(1);
            }

            // Areas are tallied the same way.
            if (Areas != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < Areas.Count; iADH++)
                {
                    var item = Areas[iADH];
                    if (item == null || item.Area_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                pc.IncMax(1);
            }

            // Area generators are tallied the same way.
            if (AreaGenerators != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < AreaGenerators.Count; iADH++)
                {
                    var item = AreaGenerators[iADH];
                    if (item == null || item.AreaGenerator_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                pc.IncMax(1);
            }

            // Settings has no list header, so it is either one reference item or the settings' own
            // total.
            if (Settings != null)
            {
                if (Settings.MapSettings_ObjectID != 0 || pc.ObjSet.Contains(Settings.GetHashCode()))
                {
                    pc.IncMax(1);
                }
                else
                {
                    pc.ObjSet.Add(Settings.GetHashCode());
                    Settings.CalcMaxSize(pc);
                }
            }

            // Triggers are tallied the same way.
            if (Triggers != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);
                for (int iADH = 0; iADH < Triggers.Count; iADH++)
                {
                    var item = Triggers[iADH];
                    if (item == null || item.MapTrigger_ObjectID != 0 || pc.ObjSet.Contains(item.GetHashCode()))
                    {
                        pc.IncMax(1);
                    }
                    else
                    {
                        pc.ObjSet.Add(item.GetHashCode());
                        item.CalcMaxSize(pc);
                    }
                }

                pc.IncMax(1);
            }

            pc.MaxValue++;
        }

        /// <summary>
        /// Sizes the progress first when a tracker is given, writes the whole map into memory, then
        /// writes the bytes to the file in one go.
        /// </summary>
        public override void Save(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            byte[] data = null;
            using (FileStringSaver fs = new FileStringSaver(prg))
            {
                // Root call: it passes the class ID and uses this object's hash code as its
                // identity.
                Save(fs, "HexMap", "771AC418A406B5DF", ((uint) GetHashCode()).ToString(), "");
                data = fs.ToArray();
            }

            File.WriteAllBytes(fileName, data);
        }

        /// <summary>
        /// Like Save, but the saver is built on the file name and writes directly to it, with no
        /// byte array returned.
        /// </summary>
        public override void SaveStr(string fileName, ProgressCalc prg = null)
        {
            if (prg != null)
            {
                CalcMaxSize(prg);
            }

            using (FileStringSaver fs = new FileStringSaver(fileName, prg))
            {
                Save(fs, "HexMap", "771AC418A406B5DF", ((uint) GetHashCode()).ToString(), "");
            }
        }

        /// <summary>
        /// Writes a start item, one item per nonzero scalar, a block per list, the settings and an
        /// end item. Objects met again are written as hash references, and static ones as static-ID
        /// references. Load reads these items back by FieldID.
        /// </summary>
        public override void Save(FileStringSaver fs, string objName, string objID, string objHash, string key = "")
        {
            // A non-empty objID adds class and field IDs to the start item. List elements pass an
            // empty objID and get only a name, key and hash.
            if (objID != "")
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName, FieldType = "Class", ClassID = "771AC418A406B5DF", FieldID = objID, KeyValue = key,
                    Hash = objHash
                });
            }
            else
            {
                fs.Write(new FSItem('O')
                {
                    Name = objName, KeyValue = key, Hash = objHash,
                });
            }

            // Zero values are left out, so Load leaves them at whatever the map already held.
            if (ID != 0)
            {
                fs.Write(new FSItem('P') { Name = "ID", FieldType = "Long", FieldID = "31826FA7165422C5", Value = ID.ToString() });
            }

            if (SizeX != 0)
            {
                fs.Write(new FSItem('P')
                    { Name = "SizeX", FieldType = "Int", FieldID = "631AC41D6E06B867", Value = SizeX.ToString() });
            }

            if (SizeY != 0)
            {
                fs.Write(new FSItem('P')
                    { Name = "SizeY", FieldType = "Int", FieldID = "574E291C19D5D61E", Value = SizeY.ToString() });
            }

            // A list block is a start item with the list and class IDs, a Count item, one item or
            // nested object per element, and an end item with the same FieldID.
            if (s_CoordDatas != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "s_CoordDatas", FieldID = "4F4E291CBE7BD74A", ListType = "List", FieldType = "Class",
                    ClassID = "5F1AC468F106C215", Hash = ((uint) s_CoordDatas.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = s_CoordDatas.Count.ToString() });
                for (int iADH = 0; iADH < s_CoordDatas.Count; iADH++)
                {
                    if (s_CoordDatas[iADH] != null)
                    {
                        // A static record is written as a bare item with its static ID, and Load
                        // looks it up in ClassCreator.StaticObjects.
                        if (s_CoordDatas[iADH].CoordData_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "s_CoordDatas" + "[" + iADH + "]",
                                StaticID = s_CoordDatas[iADH].CoordData_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            // The first time a record is met it is written in full and remembered
                            // by hash code. Later mentions write only the hash, which Load
                            // resolves to the instance it has already built.
                            if (!fs.ObjSet.Contains((s_CoordDatas[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((s_CoordDatas[iADH]).GetHashCode());
                                s_CoordDatas[iADH].Save(fs, "s_CoordDatas" + "[" + iADH + "]", "",
                                    ((uint) s_CoordDatas[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "s_CoordDatas" + "[" + iADH + "]",
                                    Hash = ((uint) s_CoordDatas[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        // A null element is written as a bare item with Value "null". Load leaves
                        // that slot null because the item has no static ID or known hash.
                        fs.Write(new FSItem('P')
                        {
                            Name = "s_CoordDatas" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                // The end item carries the list's FieldID, which Load uses to find where the block
                // stops.
                fs.Write(new FSItem('E') { Name = "s_CoordDatas", FieldID = "4F4E291CBE7BD74A" });
            }

            // Biome data block, in the same format.
            if (s_BiomeDatas != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "s_BiomeDatas", FieldID = "731AC4B84C06C60F", ListType = "List", FieldType = "Class",
                    ClassID = "531AC464C906C0C1", Hash = ((uint) s_BiomeDatas.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = s_BiomeDatas.Count.ToString() });
                for (int iADH = 0; iADH < s_BiomeDatas.Count; iADH++)
                {
                    if (s_BiomeDatas[iADH] != null)
                    {
                        if (s_BiomeDatas[iADH].BiomeData_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "s_BiomeDatas" + "[" + iADH + "]",
                                StaticID = s_BiomeDatas[iADH].BiomeData_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains((s_BiomeDatas[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((s_BiomeDatas[iADH]).GetHashCode());
                                s_BiomeDatas[iADH].Save(fs, "s_BiomeDatas" + "[" + iADH + "]", "",
                                    ((uint) s_BiomeDatas[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "s_BiomeDatas" + "[" + iADH + "]",
                                    Hash = ((uint) s_BiomeDatas[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "s_BiomeDatas" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E') { Name = "s_BiomeDatas", FieldID = "731AC4B84C06C60F" });
            }

            // Player parties block, in the same format.
            if (PlayerParties != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "PlayerParties", FieldID = "0F1BE775870699E3", ListType = "List", FieldType = "Class",
                    ClassID = "2B1BB2B58F061623", Hash = ((uint) PlayerParties.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = PlayerParties.Count.ToString() });
                for (int iADH = 0; iADH < PlayerParties.Count; iADH++)
                {
                    if (PlayerParties[iADH] != null)
                    {
                        if (PlayerParties[iADH].Party_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "PlayerParties" + "[" + iADH + "]",
                                StaticID = PlayerParties[iADH].Party_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains((PlayerParties[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((PlayerParties[iADH]).GetHashCode());
                                PlayerParties[iADH].Save(fs, "PlayerParties" + "[" + iADH + "]", "",
                                    ((uint) PlayerParties[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "PlayerParties" + "[" + iADH + "]",
                                    Hash = ((uint) PlayerParties[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "PlayerParties" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E') { Name = "PlayerParties", FieldID = "0F1BE775870699E3" });
            }

            // AI parties block. It shares the party class ID with PlayerParties but has its own
            // FieldID.
            if (AIParties != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "AIParties", FieldID = "031BE7A44D069DFD", ListType = "List", FieldType = "Class",
                    ClassID = "2B1BB2B58F061623", Hash = ((uint) AIParties.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = AIParties.Count.ToString() });
                for (int iADH = 0; iADH < AIParties.Count; iADH++)
                {
                    if (AIParties[iADH] != null)
                    {
                        if (AIParties[iADH].Party_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "AIParties" + "[" + iADH + "]",
                                StaticID = AIParties[iADH].Party_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains((AIParties[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((AIParties[iADH]).GetHashCode());
                                AIParties[iADH].Save(fs, "AIParties" + "[" + iADH + "]", "",
                                    ((uint) AIParties[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "AIParties" + "[" + iADH + "]",
                                    Hash = ((uint) AIParties[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "AIParties" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E') { Name = "AIParties", FieldID = "031BE7A44D069DFD" });
            }

            // Areas block, in the same format.
            if (Areas != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "Areas", FieldID = "076882371806BFD7", ListType = "List", FieldType = "Class",
                    ClassID = "53679CDFEC0D066D", Hash = ((uint) Areas.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Areas.Count.ToString() });
                for (int iADH = 0; iADH < Areas.Count; iADH++)
                {
                    if (Areas[iADH] != null)
                    {
                        if (Areas[iADH].Area_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "Areas" + "[" + iADH + "]", StaticID = Areas[iADH].Area_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains((Areas[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((Areas[iADH]).GetHashCode());
                                Areas[iADH].Save(fs, "Areas" + "[" + iADH + "]", "",
                                    ((uint) Areas[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "Areas" + "[" + iADH + "]",
                                    Hash = ((uint) Areas[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "Areas" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E') { Name = "Areas", FieldID = "076882371806BFD7" });
            }

            // Area generators block, in the same format.
            if (AreaGenerators != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "AreaGenerators", FieldID = "7724236ED1079F53", ListType = "List", FieldType = "Class",
                    ClassID = "5724234BFC07953E", Hash = ((uint) AreaGenerators.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P')
                    { Name = "Count", FieldType = "Int", Value = AreaGenerators.Count.ToString() });
                for (int iADH = 0; iADH < AreaGenerators.Count; iADH++)
                {
                    if (AreaGenerators[iADH] != null)
                    {
                        if (AreaGenerators[iADH].AreaGenerator_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "AreaGenerators" + "[" + iADH + "]",
                                StaticID = AreaGenerators[iADH].AreaGenerator_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains((AreaGenerators[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((AreaGenerators[iADH]).GetHashCode());
                                AreaGenerators[iADH].Save(fs, "AreaGenerators" + "[" + iADH + "]", "",
                                    ((uint) AreaGenerators[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "AreaGenerators" + "[" + iADH + "]",
                                    Hash = ((uint) AreaGenerators[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "AreaGenerators" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E') { Name = "AreaGenerators", FieldID = "7724236ED1079F53" });
            }

            // Settings is a single object written under its FieldID: a static reference, a full
            // nested object the first time, or a hash reference afterwards.
            if (Settings != null)
            {
                if (Settings.MapSettings_ObjectID != 0)
                {
                    fs.Write(new FSItem('P')
                    {
                        Name = "Settings", ClassID = "0F298CF7DF023A07", FieldType = "Class",
                        FieldID = "1729DE913E0248F9", StaticID = Settings.MapSettings_ObjectID.ToString()
                    });
                }
                else
                {
                    // The nested Save receives the FieldID as objID, so its start item carries the
                    // class and field IDs that Load's Settings case checks.
                    if (!fs.ObjSet.Contains(Settings.GetHashCode()))
                    {
                        fs.ObjSet.Add((Settings).GetHashCode());
                        Settings.Save(fs, "Settings", "1729DE913E0248F9",
                            ((uint) Settings.GetHashCode()).ToString(), "");
                    }
                    else
                    {
                        // A repeated settings object is written as a hash reference that still
                        // carries the class and field IDs, so Load reaches the same case.
                        fs.Write(new FSItem('P')
                        {
                            Name = "Settings", Hash = ((uint) Settings.GetHashCode()).ToString(),
                            ClassID = "0F298CF7DF023A07", FieldType = "Class", FieldID = "1729DE913E0248F9"
                        });
                    }
                }
            }

            // Triggers block, the last before this object's end item.
            if (Triggers != null)
            {
                fs.Write(new FSItem('O')
                {
                    Name = "Triggers", FieldID = "0B48EB75CA028C9C", ListType = "List", FieldType = "Class",
                    ClassID = "2B44F00307030F5D", Hash = ((uint) Triggers.GetHashCode()).ToString()
                });
                fs.Write(new FSItem('P') { Name = "Count", FieldType = "Int", Value = Triggers.Count.ToString() });
                for (int iADH = 0; iADH < Triggers.Count; iADH++)
                {
                    if (Triggers[iADH] != null)
                    {
                        if (Triggers[iADH].MapTrigger_ObjectID != 0)
                        {
                            fs.Write(new FSItem('P')
                            {
                                Name = "Triggers" + "[" + iADH + "]",
                                StaticID = Triggers[iADH].MapTrigger_ObjectID.ToString()
                            });
                        }
                        else
                        {
                            if (!fs.ObjSet.Contains((Triggers[iADH]).GetHashCode()))
                            {
                                fs.ObjSet.Add((Triggers[iADH]).GetHashCode());
                                Triggers[iADH].Save(fs, "Triggers" + "[" + iADH + "]", "",
                                    ((uint) Triggers[iADH].GetHashCode()).ToString(), "");
                            }
                            else
                            {
                                fs.Write(new FSItem('P')
                                {
                                    Name = "Triggers" + "[" + iADH + "]",
                                    Hash = ((uint) Triggers[iADH].GetHashCode()).ToString()
                                });
                            }
                        }
                    }
                    else
                    {
                        fs.Write(new FSItem('P')
                        {
                            Name = "Triggers" + "[" + iADH + "]", Value = "null"
                        });
                    }
                }

                fs.Write(new FSItem('E') { Name = "Triggers", FieldID = "0B48EB75CA028C9C" });
            }

            // The end item closes this object. Load stops at the first end item it meets at this
            // level.
            fs.Write(new FSItem('E') { Name = objName, FieldID = objID });
        }

        /// <summary>
        /// Loads from the bytes of an existing file. A missing file is ignored.
        /// </summary>
        public override void Load(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(File.ReadAllBytes(fileName), prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Loads with a loader opened on the file name. A missing file is ignored.
        /// </summary>
        public override void LoadStr(string fileName, ProgressCalc prg = null)
        {
            if (File.Exists(fileName))
            {
                using (FileStringLoader sr = new FileStringLoader(fileName, prg))
                {
                    Load(sr);
                }
            }
        }

        /// <summary>
        /// Reads items until this object's end item, sending each item to a case by FieldID, then
        /// rebuilds the runtime state. An item with an unknown FieldID matches no case and is
        /// skipped. If the input ends without an end item, OnAfterDeserialize is not called.
        /// </summary>
        public override void Load(FileStringLoader sr)
        {
            while (!sr.EndFile)
            {
                var fsStruct = sr.Read();
                // Nested objects consume their own end items inside their Load, so the first end
                // item seen here belongs to this map.
                if (fsStruct.Mode == 'E')
                {
                    OnAfterDeserialize();
                    return;
                }

                switch (fsStruct.FieldID)
                {
                    // ID case. A matching type is parsed as long, and any other type makes the
                    // reader skip forward to this field's end item.
                    case "31826FA7165422C5":
                        var s31826FA7165422C5 = fsStruct;
                        if (fsStruct.FieldType == "Long")
                        {
                            if (s31826FA7165422C5.Mode == 'E' && s31826FA7165422C5.FieldID == "31826FA7165422C5")
                            {
                                break;
                            }

                            ID = s31826FA7165422C5.AsLong();
                        }
                        else
                        {
                            // When the type does not match, items are read and dropped until an
                            // end item with this FieldID or the end of input.
                            if (s31826FA7165422C5.Mode != 'E' ||
                                (s31826FA7165422C5.Mode == 'E' && s31826FA7165422C5.FieldID != "31826FA7165422C5"))
                            {
                                while (true)
                                {
                                    s31826FA7165422C5 = sr.Read();
                                    if (s31826FA7165422C5.Mode == 'E' &&
                                        s31826FA7165422C5.FieldID == "31826FA7165422C5")
                                    {
                                        break;
                                    }

                                    if (sr.EndFile)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        break;
                    // SizeX case, parsed as int when the type matches, otherwise skipped in the
                    // same way.
                    case "631AC41D6E06B867":
                        var s631AC41D6E06B867 = fsStruct;
                        if (fsStruct.FieldType == "Int")
                        {
                            if (s631AC41D6E06B867.Mode == 'E' && s631AC41D6E06B867.FieldID == "631AC41D6E06B867")
                            {
                                break;
                            }

                            SizeX = s631AC41D6E06B867.AsInt();
                        }
                        else
                        {
                            if (s631AC41D6E06B867.Mode != 'E' ||
                                (s631AC41D6E06B867.Mode == 'E' && s631AC41D6E06B867.FieldID != "631AC41D6E06B867"))
                            {
                                while (true)
                                {
                                    s631AC41D6E06B867 = sr.Read();
                                    if (s631AC41D6E06B867.Mode == 'E' &&
                                        s631AC41D6E06B867.FieldID == "631AC41D6E06B867")
                                    {
                                        break;
                                    }

                                    if (sr.EndFile)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        break;
                    // SizeY case, with the same handling.
                    case "574E291C19D5D61E":
                        var s574E291C19D5D61E = fsStruct;
                        if (fsStruct.FieldType == "Int")
                        {
                            if (s574E291C19D5D61E.Mode == 'E' && s574E291C19D5D61E.FieldID == "574E291C19D5D61E")
                            {
                                break;
                            }

                            SizeY = s574E291C19D5D61E.AsInt();
                        }
                        else
                        {
                            if (s574E291C19D5D61E.Mode != 'E' ||
                                (s574E291C19D5D61E.Mode == 'E' && s574E291C19D5D61E.FieldID != "574E291C19D5D61E"))
                            {
                                while (true)
                                {
                                    s574E291C19D5D61E = sr.Read();
                                    if (s574E291C19D5D61E.Mode == 'E' &&
                                        s574E291C19D5D61E.FieldID == "574E291C19D5D61E")
                                    {
                                        break;
                                    }

                                    if (sr.EndFile)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        break;
                    // Cell records case. A header that matches reads the Count item and then the
                    // elements. A mismatched header just skips to the list's end item.
                    case "4F4E291CBE7BD74A":
                        var s4F4E291CBE7BD74A = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "5F1AC468F106C215")
                        {
                            // The item after the header is the Count written by Save.
                            s4F4E291CBE7BD74A = sr.Read();
                            int CountlJM;
                            // A Count that does not parse leaves 0 and produces an empty list.
                            int.TryParse(s4F4E291CBE7BD74A.Value, out CountlJM);
                            // The list is created full of nulls so that elements can be assigned
                            // by index. An early end item leaves the remaining slots null.
                            s_CoordDatas = new List<CoordData>(new CoordData[CountlJM]);
                            for (int iADH = 0; iADH < CountlJM; iADH++)
                            {
                                s4F4E291CBE7BD74A = sr.Read();
                                // An end item for this list before Count elements means the list
                                // was shorter, and reading stops here.
                                if (s4F4E291CBE7BD74A.Mode == 'E' && s4F4E291CBE7BD74A.FieldID == "4F4E291CBE7BD74A")
                                {
                                    break;
                                }

                                Int64 IDs4F4E291CBE7BD74A = 0;
                                var hs4F4E291CBE7BD74A = ((UInt32) 0);
                                var res4F4E291CBE7BD74A = (CoordData) null;
                                // A nonzero static ID is resolved through the static registry.
                                // When that fails, the hash is tried.
                                if (!string.IsNullOrEmpty(s4F4E291CBE7BD74A.StaticID) && s4F4E291CBE7BD74A.StaticID != "0")
                                {
                                    Int64.TryParse(s4F4E291CBE7BD74A.StaticID, out IDs4F4E291CBE7BD74A);
                                }

                                // An unregistered static ID falls through to the hash check, and
                                // then to null for a bare item.
                                if (IDs4F4E291CBE7BD74A != 0 && ClassCreator.StaticObjects.ContainsKey(IDs4F4E291CBE7BD74A))
                                {
                                    res4F4E291CBE7BD74A = (CoordData) ClassCreator.StaticObjects[IDs4F4E291CBE7BD74A];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s4F4E291CBE7BD74A.Hash) &&
                                        s4F4E291CBE7BD74A.Hash != "0")
                                    {
                                        UInt32.TryParse(s4F4E291CBE7BD74A.Hash, out hs4F4E291CBE7BD74A);
                                    }

                                    // A hash already in the loader's table returns the same
                                    // instance, keeping shared records shared.
                                    if (hs4F4E291CBE7BD74A != 0 && sr.Exists(hs4F4E291CBE7BD74A))
                                    {
                                        res4F4E291CBE7BD74A = (CoordData) (sr.Objects[hs4F4E291CBE7BD74A]);
                                    }
                                    else
                                    {
                                        // Only a start item carries content. A bare item whose
                                        // hash is unknown, or whose Value is "null", leaves the
                                        // slot null.
                                        if (s4F4E291CBE7BD74A.Mode != 'P')
                                        {
                                            res4F4E291CBE7BD74A = new CoordData();
                                            if (hs4F4E291CBE7BD74A != 0)
                                            {
                                                // The new record is registered under its hash before
                                                // its Load runs, so references back to it from
                                                // inside resolve to it.
                                                sr.Objects[hs4F4E291CBE7BD74A] = res4F4E291CBE7BD74A;
                                            }

                                            res4F4E291CBE7BD74A.Load(sr);
                                        }
                                    }
                                }

                                // The slot gets the resolved record, or null.
                                s_CoordDatas[iADH] = res4F4E291CBE7BD74A;
                            }
                        }

                        // Reads forward through the list's end item. Normally the next item read
                        // is that end item, but leftover items are dropped until it appears or
                        // input runs out.
                        if (s4F4E291CBE7BD74A.Mode != 'E' ||
                            (s4F4E291CBE7BD74A.Mode == 'E' && s4F4E291CBE7BD74A.FieldID != "4F4E291CBE7BD74A"))
                        {
                            while (true)
                            {
                                s4F4E291CBE7BD74A = sr.Read();
                                if (s4F4E291CBE7BD74A.Mode == 'E' && s4F4E291CBE7BD74A.FieldID == "4F4E291CBE7BD74A")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    // Biome data case, with the same header, count, element and skip handling.
                    case "731AC4B84C06C60F":
                        var s731AC4B84C06C60F = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "531AC464C906C0C1")
                        {
                            s731AC4B84C06C60F = sr.Read();
                            int CountMIN;
                            int.TryParse(s731AC4B84C06C60F.Value, out CountMIN);
                            s_BiomeDatas = new List<BiomeData>(new BiomeData[CountMIN]);
                            for (int iADH = 0; iADH < CountMIN; iADH++)
                            {
                                s731AC4B84C06C60F = sr.Read();
                                if (s731AC4B84C06C60F.Mode == 'E' && s731AC4B84C06C60F.FieldID == "731AC4B84C06C60F")
                                {
                                    break;
                                }

                                Int64 IDs731AC4B84C06C60F = 0;
                                var hs731AC4B84C06C60F = ((UInt32) 0);
                                var res731AC4B84C06C60F = (BiomeData) null;
                                if (!string.IsNullOrEmpty(s731AC4B84C06C60F.StaticID) &&
                                    s731AC4B84C06C60F.StaticID != "0")
                                {
                                    Int64.TryParse(s731AC4B84C06C60F.StaticID, out IDs731AC4B84C06C60F);
                                }

                                if (IDs731AC4B84C06C60F != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(IDs731AC4B84C06C60F))
                                {
                                    res731AC4B84C06C60F = (BiomeData) ClassCreator.StaticObjects[IDs731AC4B84C06C60F];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s731AC4B84C06C60F.Hash) &&
                                        s731AC4B84C06C60F.Hash != "0")
                                    {
                                        UInt32.TryParse(s731AC4B84C06C60F.Hash, out hs731AC4B84C06C60F);
                                    }

                                    if (hs731AC4B84C06C60F != 0 && sr.Exists(hs731AC4B84C06C60F))
                                    {
                                        res731AC4B84C06C60F = (BiomeData) (sr.Objects[hs731AC4B84C06C60F]);
                                    }
                                    else
                                    {
                                        if (s731AC4B84C06C60F.Mode != 'P')
                                        {
                                            res731AC4B84C06C60F = new BiomeData();
                                            if (hs731AC4B84C06C60F != 0)
                                            {
                                                sr.Objects[hs731AC4B84C06C60F] = res731AC4B84C06C60F;
                                            }

                                            res731AC4B84C06C60F.Load(sr);
                                        }
                                    }
                                }

                                s_BiomeDatas[iADH] = res731AC4B84C06C60F;
                            }
                        }

                        if (s731AC4B84C06C60F.Mode != 'E' ||
                            (s731AC4B84C06C60F.Mode == 'E' && s731AC4B84C06C60F.FieldID != "731AC4B84C06C60F"))
                        {
                            while (true)
                            {
                                s731AC4B84C06C60F = sr.Read();
                                if (s731AC4B84C06C60F.Mode == 'E' && s731AC4B84C06C60F.FieldID == "731AC4B84C06C60F")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    // Player parties case. New entries are built as Party and loaded from their
                    // nested items.
                    case "0F1BE775870699E3":
                        var s0F1BE775870699E3 = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "2B1BB2B58F061623")
                        {
                            s0F1BE775870699E3 = sr.Read();
                            int CountRTM;
                            int.TryParse(s0F1BE775870699E3.Value, out CountRTM);
                            PlayerParties = new clList<Party>(new Party[CountRTM]);
                            for (int iADH = 0; iADH < CountRTM; iADH++)
                            {
                                s0F1BE775870699E3 = sr.Read();
                                if (s0F1BE775870699E3.Mode == 'E' && s0F1BE775870699E3.FieldID == "0F1BE775870699E3")
                                {
                                    break;
                                }

                                Int64 IDs0F1BE775870699E3 = 0;
                                var hs0F1BE775870699E3 = ((UInt32) 0);
                                var res0F1BE775870699E3 = (Party) null;
                                if (!string.IsNullOrEmpty(s0F1BE775870699E3.StaticID) &&
                                    s0F1BE775870699E3.StaticID != "0")
                                {
                                    Int64.TryParse(s0F1BE775870699E3.StaticID, out IDs0F1BE775870699E3);
                                }

                                if (IDs0F1BE775870699E3 != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(IDs0F1BE775870699E3))
                                {
                                    res0F1BE775870699E3 = (Party) ClassCreator.StaticObjects[IDs0F1BE775870699E3];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s0F1BE775870699E3.Hash) &&
                                        s0F1BE775870699E3.Hash != "0")
                                    {
                                        UInt32.TryParse(s0F1BE775870699E3.Hash, out hs0F1BE775870699E3);
                                    }

                                    if (hs0F1BE775870699E3 != 0 && sr.Exists(hs0F1BE775870699E3))
                                    {
                                        res0F1BE775870699E3 = (Party) (sr.Objects[hs0F1BE775870699E3]);
                                    }
                                    else
                                    {
                                        if (s0F1BE775870699E3.Mode != 'P')
                                        {
                                            res0F1BE775870699E3 = new Party();
                                            if (hs0F1BE775870699E3 != 0)
                                            {
                                                sr.Objects[hs0F1BE775870699E3] = res0F1BE775870699E3;
                                            }

                                            res0F1BE775870699E3.Load(sr);
                                        }
                                    }
                                }

                                PlayerParties[iADH] = res0F1BE775870699E3;
                            }
                        }

                        if (s0F1BE775870699E3.Mode != 'E' ||
                            (s0F1BE775870699E3.Mode == 'E' && s0F1BE775870699E3.FieldID != "0F1BE775870699E3"))
                        {
                            while (true)
                            {
                                s0F1BE775870699E3 = sr.Read();
                                if (s0F1BE775870699E3.Mode == 'E' && s0F1BE775870699E3.FieldID == "0F1BE775870699E3")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    // AI parties case. A hash already loaded under PlayerParties returns that same
                    // party.
                    case "031BE7A44D069DFD":
                        var s031BE7A44D069DFD = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "2B1BB2B58F061623")
                        {
                            s031BE7A44D069DFD = sr.Read();
                            int CountIQG;
                            int.TryParse(s031BE7A44D069DFD.Value, out CountIQG);
                            AIParties = new clList<Party>(new Party[CountIQG]);
                            for (int iADH = 0; iADH < CountIQG; iADH++)
                            {
                                s031BE7A44D069DFD = sr.Read();
                                if (s031BE7A44D069DFD.Mode == 'E' && s031BE7A44D069DFD.FieldID == "031BE7A44D069DFD")
                                {
                                    break;
                                }

                                Int64 IDs031BE7A44D069DFD = 0;
                                var hs031BE7A44D069DFD = ((UInt32) 0);
                                var res031BE7A44D069DFD = (Party) null;
                                if (!string.IsNullOrEmpty(s031BE7A44D069DFD.StaticID) &&
                                    s031BE7A44D069DFD.StaticID != "0")
                                {
                                    Int64.TryParse(s031BE7A44D069DFD.StaticID, out IDs031BE7A44D069DFD);
                                }

                                if (IDs031BE7A44D069DFD != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(IDs031BE7A44D069DFD))
                                {
                                    res031BE7A44D069DFD = (Party) ClassCreator.StaticObjects[IDs031BE7A44D069DFD];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s031BE7A44D069DFD.Hash) &&
                                        s031BE7A44D069DFD.Hash != "0")
                                    {
                                        UInt32.TryParse(s031BE7A44D069DFD.Hash, out hs031BE7A44D069DFD);
                                    }

                                    if (hs031BE7A44D069DFD != 0 && sr.Exists(hs031BE7A44D069DFD))
                                    {
                                        res031BE7A44D069DFD = (Party) (sr.Objects[hs031BE7A44D069DFD]);
                                    }
                                    else
                                    {
                                        if (s031BE7A44D069DFD.Mode != 'P')
                                        {
                                            res031BE7A44D069DFD = new Party();
                                            if (hs031BE7A44D069DFD != 0)
                                            {
                                                sr.Objects[hs031BE7A44D069DFD] = res031BE7A44D069DFD;
                                            }

                                            res031BE7A44D069DFD.Load(sr);
                                        }
                                    }
                                }

                                AIParties[iADH] = res031BE7A44D069DFD;
                            }
                        }

                        if (s031BE7A44D069DFD.Mode != 'E' ||
                            (s031BE7A44D069DFD.Mode == 'E' && s031BE7A44D069DFD.FieldID != "031BE7A44D069DFD"))
                        {
                            while (true)
                            {
                                s031BE7A44D069DFD = sr.Read();
                                if (s031BE7A44D069DFD.Mode == 'E' && s031BE7A44D069DFD.FieldID == "031BE7A44D069DFD")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    // Areas case, with the same handling.
                    case "076882371806BFD7":
                        var s076882371806BFD7 = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "53679CDFEC0D066D")
                        {
                            s076882371806BFD7 = sr.Read();
                            int CountMZU;
                            int.TryParse(s076882371806BFD7.Value, out CountMZU);
                            Areas = new clList<Area>(new Area[CountMZU]);
                            for (int iADH = 0; iADH < CountMZU; iADH++)
                            {
                                s076882371806BFD7 = sr.Read();
                                if (s076882371806BFD7.Mode == 'E' && s076882371806BFD7.FieldID == "076882371806BFD7")
                                {
                                    break;
                                }

                                Int64 IDs076882371806BFD7 = 0;
                                var hs076882371806BFD7 = ((UInt32) 0);
                                var res076882371806BFD7 = (Area) null;
                                if (!string.IsNullOrEmpty(s076882371806BFD7.StaticID) &&
                                    s076882371806BFD7.StaticID != "0")
                                {
                                    Int64.TryParse(s076882371806BFD7.StaticID, out IDs076882371806BFD7);
                                }

                                if (IDs076882371806BFD7 != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(IDs076882371806BFD7))
                                {
                                    res076882371806BFD7 = (Area) ClassCreator.StaticObjects[IDs076882371806BFD7];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s076882371806BFD7.Hash) &&
                                        s076882371806BFD7.Hash != "0")
                                    {
                                        UInt32.TryParse(s076882371806BFD7.Hash, out hs076882371806BFD7);
                                    }

                                    if (hs076882371806BFD7 != 0 && sr.Exists(hs076882371806BFD7))
                                    {
                                        res076882371806BFD7 = (Area) (sr.Objects[hs076882371806BFD7]);
                                    }
                                    else
                                    {
                                        if (s076882371806BFD7.Mode != 'P')
                                        {
                                            res076882371806BFD7 = new Area();
                                            if (hs076882371806BFD7 != 0)
                                            {
                                                sr.Objects[hs076882371806BFD7] = res076882371806BFD7;
                                            }

                                            res076882371806BFD7.Load(sr);
                                        }
                                    }
                                }

                                Areas[iADH] = res076882371806BFD7;
                            }
                        }

                        if (s076882371806BFD7.Mode != 'E' ||
                            (s076882371806BFD7.Mode == 'E' && s076882371806BFD7.FieldID != "076882371806BFD7"))
                        {
                            while (true)
                            {
                                s076882371806BFD7 = sr.Read();
                                if (s076882371806BFD7.Mode == 'E' && s076882371806BFD7.FieldID == "076882371806BFD7")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    // Area generators case, with the same handling.
                    case "7724236ED1079F53":
                        var s7724236ED1079F53 = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "5724234BFC07953E")
                        {
                            s7724236ED1079F53 = sr.Read();
                            int CountVKW;
                            int.TryParse(s7724236ED1079F53.Value, out CountVKW);
                            AreaGenerators = new List<AreaGenerator>(new AreaGenerator[CountVKW]);
                            for (int iADH = 0; iADH < CountVKW; iADH++)
                            {
                                s7724236ED1079F53 = sr.Read();
                                if (s7724236ED1079F53.Mode == 'E' && s7724236ED1079F53.FieldID == "7724236ED1079F53")
                                {
                                    break;
                                }

                                Int64 IDs7724236ED1079F53 = 0;
                                var hs7724236ED1079F53 = ((UInt32) 0);
                                var res7724236ED1079F53 = (AreaGenerator) null;
                                if (!string.IsNullOrEmpty(s7724236ED1079F53.StaticID) &&
                                    s7724236ED1079F53.StaticID != "0")
                                {
                                    Int64.TryParse(s7724236ED1079F53.StaticID, out IDs7724236ED1079F53);
                                }

                                if (IDs7724236ED1079F53 != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(IDs7724236ED1079F53))
                                {
                                    res7724236ED1079F53 = (AreaGenerator) ClassCreator.StaticObjects[IDs7724236ED1079F53];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s7724236ED1079F53.Hash) &&
                                        s7724236ED1079F53.Hash != "0")
                                    {
                                        UInt32.TryParse(s7724236ED1079F53.Hash, out hs7724236ED1079F53);
                                    }

                                    if (hs7724236ED1079F53 != 0 && sr.Exists(hs7724236ED1079F53))
                                    {
                                        res7724236ED1079F53 = (AreaGenerator) (sr.Objects[hs7724236ED1079F53]);
                                    }
                                    else
                                    {
                                        if (s7724236ED1079F53.Mode != 'P')
                                        {
                                            res7724236ED1079F53 = new AreaGenerator();
                                            if (hs7724236ED1079F53 != 0)
                                            {
                                                sr.Objects[hs7724236ED1079F53] = res7724236ED1079F53;
                                            }

                                            res7724236ED1079F53.Load(sr);
                                        }
                                    }
                                }

                                AreaGenerators[iADH] = res7724236ED1079F53;
                            }
                        }

                        if (s7724236ED1079F53.Mode != 'E' ||
                            (s7724236ED1079F53.Mode == 'E' && s7724236ED1079F53.FieldID != "7724236ED1079F53"))
                        {
                            while (true)
                            {
                                s7724236ED1079F53 = sr.Read();
                                if (s7724236ED1079F53.Mode == 'E' && s7724236ED1079F53.FieldID == "7724236ED1079F53")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                    // Settings case. When the class ID matches, the item itself is a static
                    // reference, a known hash or the start of a nested settings object. Otherwise
                    // the reader skips to the end item for this FieldID.
                    case "1729DE913E0248F9":
                        var s1729DE913E0248F9 = fsStruct;
                        if (fsStruct.FieldType == "Class" && fsStruct.ClassID == "0F298CF7DF023A07")
                        {
                            if (s1729DE913E0248F9.Mode == 'E' && s1729DE913E0248F9.FieldID == "1729DE913E0248F9")
                            {
                                break;
                            }

                            Int64 ID1729DE913E0248F9 = 0;
                            var h1729DE913E0248F9 = ((UInt32) 0);
                            var res1729DE913E0248F9 = (MapSettings) null;
                            if (!string.IsNullOrEmpty(s1729DE913E0248F9.StaticID) && s1729DE913E0248F9.StaticID != "0")
                            {
                                Int64.TryParse(s1729DE913E0248F9.StaticID, out ID1729DE913E0248F9);
                            }

                            if (ID1729DE913E0248F9 != 0 &&
                                ClassCreator.StaticObjects.ContainsKey(ID1729DE913E0248F9))
                            {
                                res1729DE913E0248F9 = (MapSettings) ClassCreator.StaticObjects[ID1729DE913E0248F9];
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(s1729DE913E0248F9.Hash) && s1729DE913E0248F9.Hash != "0")
                                {
                                    UInt32.TryParse(s1729DE913E0248F9.Hash, out h1729DE913E0248F9);
                                }

                                if (h1729DE913E0248F9 != 0 && sr.Exists(h1729DE913E0248F9))
                                {
                                    res1729DE913E0248F9 = (MapSettings) (sr.Objects[h1729DE913E0248F9]);
                                }
                                else
                                {
                                    // A start item means the content follows, and MapSettings.Load
                                    // reads it through its own end item, so no skip is needed
                                    // afterwards.
                                    if (s1729DE913E0248F9.Mode != 'P')
                                    {
                                        res1729DE913E0248F9 = new MapSettings();
                                        if (h1729DE913E0248F9 != 0)
                                        {
                                            sr.Objects[h1729DE913E0248F9] = res1729DE913E0248F9;
                                        }

                                        res1729DE913E0248F9.Load(sr);
                                    }
                                }
                            }

                            // Settings ends up null when the item was a bare reference that could
                            // not be resolved.
                            Settings = res1729DE913E0248F9;
                        }
                        else
                        {
                            if (s1729DE913E0248F9.Mode != 'E' ||
                                (s1729DE913E0248F9.Mode == 'E' && s1729DE913E0248F9.FieldID != "1729DE913E0248F9"))
                            {
                                while (true)
                                {
                                    s1729DE913E0248F9 = sr.Read();
                                    if (s1729DE913E0248F9.Mode == 'E' &&
                                        s1729DE913E0248F9.FieldID == "1729DE913E0248F9")
                                    {
                                        break;
                                    }

                                    if (sr.EndFile)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        break;
                    // Triggers case, the last list written by Save.
                    case "0B48EB75CA028C9C":
                        var s0B48EB75CA028C9C = fsStruct;
                        if (fsStruct.ListType == "List" && fsStruct.FieldType == "Class" &&
                            fsStruct.ClassID == "2B44F00307030F5D")
                        {
                            s0B48EB75CA028C9C = sr.Read();
                            int Count1C6;
                            int.TryParse(s0B48EB75CA028C9C.Value, out Count1C6);
                            Triggers = new List<MapTrigger>(new MapTrigger[Count1C6]);
                            for (int iADH = 0; iADH < Count1C6; iADH++)
                            {
                                s0B48EB75CA028C9C = sr.Read();
                                if (s0B48EB75CA028C9C.Mode == 'E' && s0B48EB75CA028C9C.FieldID == "0B48EB75CA028C9C")
                                {
                                    break;
                                }

                                Int64 ID0B48EB75CA028C9C = 0;
                                var h0B48EB75CA028C9C = ((UInt32) 0);
                                var res0B48EB75CA028C9C = (MapTrigger) null;
                                if (!string.IsNullOrEmpty(s0B48EB75CA028C9C.StaticID) &&
                                    s0B48EB75CA028C9C.StaticID != "0")
                                {
                                    Int64.TryParse(s0B48EB75CA028C9C.StaticID, out ID0B48EB75CA028C9C);
                                }

                                if (ID0B48EB75CA028C9C != 0 &&
                                    ClassCreator.StaticObjects.ContainsKey(ID0B48EB75CA028C9C))
                                {
                                    res0B48EB75CA028C9C = (MapTrigger) ClassCreator.StaticObjects[ID0B48EB75CA028C9C];
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(s0B48EB75CA028C9C.Hash) &&
                                        s0B48EB75CA028C9C.Hash != "0")
                                    {
                                        UInt32.TryParse(s0B48EB75CA028C9C.Hash, out h0B48EB75CA028C9C);
                                    }

                                    if (h0B48EB75CA028C9C != 0 && sr.Exists(h0B48EB75CA028C9C))
                                    {
                                        res0B48EB75CA028C9C = (MapTrigger) (sr.Objects[h0B48EB75CA028C9C]);
                                    }
                                    else
                                    {
                                        if (s0B48EB75CA028C9C.Mode != 'P')
                                        {
                                            res0B48EB75CA028C9C = new MapTrigger();
                                            if (h0B48EB75CA028C9C != 0)
                                            {
                                                sr.Objects[h0B48EB75CA028C9C] = res0B48EB75CA028C9C;
                                            }

                                            res0B48EB75CA028C9C.Load(sr);
                                        }
                                    }
                                }

                                Triggers[iADH] = res0B48EB75CA028C9C;
                            }
                        }

                        if (s0B48EB75CA028C9C.Mode != 'E' ||
                            (s0B48EB75CA028C9C.Mode == 'E' && s0B48EB75CA028C9C.FieldID != "0B48EB75CA028C9C"))
                        {
                            while (true)
                            {
                                s0B48EB75CA028C9C = sr.Read();
                                if (s0B48EB75CA028C9C.Mode == 'E' && s0B48EB75CA028C9C.FieldID == "0B48EB75CA028C9C")
                                {
                                    break;
                                }

                                if (sr.EndFile)
                                {
                                    break;
                                }
                            }
                        }

                        break;
                }
            }
        }

        #endregion SAVE_LOAD_XML

        #region MODS
        /// <summary>
        /// Applies a mod string. The "HexMap" object is read from its root and patched only if it
        /// has fields. The root is freed in finally, whether or not patching throws.
        /// </summary>
        public override void LoadMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var readItem=sr.RootObject.ReadObject("HexMap");
                    try
                    {
                        // An absent or empty HexMap block leaves the map unchanged.
                        if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
                        {
                            LoadMod(readItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Patches the map from a mod block. Scalars are set only when present. List entries are
        /// matched to existing elements by StaticObjectID and patched in place, and unmatched ones
        /// are appended as new elements and registered as static objects. Entries without a nonzero
        /// StaticObjectID are ignored.
        /// </summary>
        public override void LoadMod(ReadItem sr)
        {
            if (sr is null)
            {
                return;
            }

            Int64 valueID = 0;
            ReadItem o = null;
            ReadItem f = null;
            // Each scalar changes only when its key exists in the mod.
            if (sr.Exists("ID"))
            {
                ID = sr.ReadInt64("ID");
            }

            if (sr.Exists("SizeX"))
            {
                SizeX = sr.ReadInt32("SizeX");
            }

            if (sr.Exists("SizeY"))
            {
                SizeY = sr.ReadInt32("SizeY");
            }

            // Cell records block: each field in it is one entry to match or add.
            f = sr.ReadObject("s_CoordDatas");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    // A zero or missing StaticObjectID skips the entry entirely.
                    if (ID1 != 0)
                    {
                        CoordData f1 = null;
                        // The first existing record with the same static ID is the one patched.
                        foreach (var c in s_CoordDatas)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        // A matched record is patched in place, so every holder of that instance
                        // sees the change.
                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("s_CoordDatas"))
                        {
                            // An unmatched entry becomes a new record appended to the list and is
                            // patched from the entry.
                            f1 = new CoordData();
                            f1.LoadMod(item.Value);
                            s_CoordDatas.Add(f1);
                            // The new record is registered in both static registries under its ID,
                            // so later references by that ID find it.
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.CoordData_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.CoordData_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.CoordData_ObjectID] = f1;
                            }
                        }
                    }
                }
            }

            // Biome data entries are matched, patched or added the same way.
            f = sr.ReadObject("s_BiomeDatas");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        BiomeData f1 = null;
                        foreach (var c in s_BiomeDatas)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("s_BiomeDatas"))
                        {
                            f1 = new BiomeData();
                            f1.LoadMod(item.Value);
                            s_BiomeDatas.Add(f1);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.BiomeData_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.BiomeData_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.BiomeData_ObjectID] = f1;
                            }
                        }
                    }
                }
            }

            // Player party entries are matched, patched or added as new Party objects.
            f = sr.ReadObject("PlayerParties");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        Party f1 = null;
                        foreach (var c in PlayerParties)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("PlayerParties"))
                        {
                            f1 = new Party();
                            f1.LoadMod(item.Value);
                            PlayerParties.Add(f1);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.Party_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.Party_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.Party_ObjectID] = f1;
                            }
                        }
                    }
                }
            }

            // AI party entries are matched, patched or added the same way.
            f = sr.ReadObject("AIParties");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        Party f1 = null;
                        foreach (var c in AIParties)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("AIParties"))
                        {
                            f1 = new Party();
                            f1.LoadMod(item.Value);
                            AIParties.Add(f1);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.Party_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.Party_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.Party_ObjectID] = f1;
                            }
                        }
                    }
                }
            }

            // Area entries are matched, patched or added the same way.
            f = sr.ReadObject("Areas");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        Area f1 = null;
                        foreach (var c in Areas)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("Areas"))
                        {
                            f1 = new Area();
                            f1.LoadMod(item.Value);
                            Areas.Add(f1);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.Area_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.Area_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.Area_ObjectID] = f1;
                            }
                        }
                    }
                }
            }

            // Area generator entries are matched, patched or added the same way.
            f = sr.ReadObject("AreaGenerators");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        AreaGenerator f1 = null;
                        foreach (var c in AreaGenerators)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("AreaGenerators"))
                        {
                            f1 = new AreaGenerator();
                            f1.LoadMod(item.Value);
                            AreaGenerators.Add(f1);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.AreaGenerator_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.AreaGenerator_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.AreaGenerator_ObjectID] = f1;
                            }
                        }
                    }
                }
            }

            if (sr.Exists("Settings"))
            {
                o = sr.ReadObject("Settings");
                if (o != null)
                {
                    // ValueID swaps in a registered settings object; otherwise the settings are
                    // patched in place from their own block.
                    if (o.Exists("ValueID"))
                    {
                        valueID = o.ReadInt64("ValueID");
                        // A ValueID of zero, or one not in the registry, leaves Settings
                        // unchanged.
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            Settings = (MapSettings) ClassCreator.AllStaticObjects[valueID];
                        }
                    }
                    else if (Settings != null) Settings.LoadMod(o);
                }
            }

            // Trigger entries are matched, patched or added. New triggers have not been through
            // CacheTriggers yet.
            f = sr.ReadObject("Triggers");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        MapTrigger f1 = null;
                        foreach (var c in Triggers)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.LoadMod(item.Value);
                        }
                        else if (sr.Exists("Triggers"))
                        {
                            f1 = new MapTrigger();
                            f1.LoadMod(item.Value);
                            Triggers.Add(f1);
                            if (item.Value.Exists("StaticObjectID"))
                            {
                                f1.MapTrigger_ObjectID = item.Value.ReadInt64("StaticObjectID");
                                ClassCreator.StaticObjects[f1.MapTrigger_ObjectID] = f1;
                                ClassCreator.AllStaticObjects[f1.MapTrigger_ObjectID] = f1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the init step of a mod string on the "HexMap" block, freeing the root in finally.
        /// </summary>
        public override void InitMod(string data)
        {
            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var readItem=sr.RootObject.ReadObject("HexMap");
                    try
                    {
                        if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
                        {
                            InitMod(readItem);
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }
        }

        /// <summary>
        /// Init pass over a mod block. Only existing elements matched by StaticObjectID get
        /// InitMod. Nothing is added or registered, scalars are not read, and Settings changes only
        /// by a ValueID swap.
        /// </summary>
        public override void InitMod(ReadItem sr)
        {
            if (sr is null)
            {
                return;
            }

            Int64 valueID = 0;
            ReadItem o = null;
            ReadItem f = null;
            // Cell record entries are applied only to records that are already present.
            f = sr.ReadObject("s_CoordDatas");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        CoordData f1 = null;
                        foreach (var c in s_CoordDatas)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        // Unmatched entries are ignored here, unlike LoadMod, which would add
                        // them.
                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }

            // Biome data entries are initialised only when matched.
            f = sr.ReadObject("s_BiomeDatas");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        BiomeData f1 = null;
                        foreach (var c in s_BiomeDatas)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }

            // Player party entries are initialised only when matched.
            f = sr.ReadObject("PlayerParties");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        Party f1 = null;
                        foreach (var c in PlayerParties)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }

            // AI party entries are initialised only when matched.
            f = sr.ReadObject("AIParties");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        Party f1 = null;
                        foreach (var c in AIParties)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }

            // Area entries are initialised only when matched.
            f = sr.ReadObject("Areas");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        Area f1 = null;
                        foreach (var c in Areas)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }

            // Area generator entries are initialised only when matched.
            f = sr.ReadObject("AreaGenerators");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        AreaGenerator f1 = null;
                        foreach (var c in AreaGenerators)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }

            // No in-place settings patch exists here. Only a registered ValueID replaces Settings.
            if (sr.Exists("Settings"))
            {
                o = sr.ReadObject("Settings");
                if (o != null)
                {
                    if (o.Exists("ValueID"))
                    {
                        valueID = o.ReadInt64("ValueID");
                        if (valueID != 0 && ClassCreator.AllStaticObjects.ContainsKey(valueID))
                        {
                            Settings = (MapSettings) ClassCreator.AllStaticObjects[valueID];
                        }
                    }
                }
            }

            // Trigger entries are initialised only when matched.
            f = sr.ReadObject("Triggers");
            if (f != null)
            {
                foreach (var item in f.Fields)
                {
                    Int64 ID1 = 0;
                    if (item.Value.Exists("StaticObjectID"))
                    {
                        ID1 = item.Value.ReadInt64("StaticObjectID");
                    }

                    if (ID1 != 0)
                    {
                        MapTrigger f1 = null;
                        foreach (var c in Triggers)
                        {
                            if (c.Static_ObjectID == ID1)
                            {
                                f1 = c;
                                break;
                            }
                        }

                        if (f1 != null)
                        {
                            f1.InitMod(item.Value);
                        }
                    }
                }
            }
        }
        #endregion MODS

        #region STRING

        /// <summary>
        /// Serializes to a string under the given tag, or under "HexMap" when the tag is empty.
        /// </summary>
        public override string Serialize(string tag_name)
        {
            if (tag_name == "")
            {
                tag_name = "HexMap";
            }

            using (GStringWriter sw = new GStringWriter())
            {
                this.Serialize(sw, tag_name);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Writes an object block with a class ID, the scalars, the lists and the settings. Each
        /// element is written as an ObjectID reference, or as a hash field plus the full object the
        /// first time the writer meets that hash. Deserialize reads these names back.
        /// </summary>
        public override void Serialize(GStringWriter sw, string tag_name)
        {
            // The cell records are refreshed before writing.
            OnBeforeSerialize();
            if (tag_name == "")
            {
                tag_name = "HexMap";
            }

            if (sw == null)
            {
                sw = new GStringWriter();
            }

            sw.WriteObject(tag_name);
            // Deserialize fills the map only when this exact ClassID is present. Otherwise it
            // returns an empty map.
            sw.WriteField("ClassID", 8582387650018063839L);
            sw.WriteField("ID", ID);
            sw.WriteField("SizeX", SizeX);
            sw.WriteField("SizeY", SizeY);
            // Null elements write nothing, so Deserialize leaves their slots null. Count still
            // includes them.
            if (s_CoordDatas != null)
            {
                sw.WriteObject("s_CoordDatas");
                sw.WriteField("Count", s_CoordDatas.Count);
                for (int iADH = 0; iADH < s_CoordDatas.Count; iADH++)
                {
                    if (s_CoordDatas[iADH] != null)
                    {
                        // A static record is written as "name[i].ObjectID" and resolved through
                        // the static registry on read.
                        if (s_CoordDatas[iADH].CoordData_ObjectID != 0)
                        {
                            sw.WriteField("s_CoordDatas" + "[" + iADH + "]" + ".ObjectID",
                                s_CoordDatas[iADH].CoordData_ObjectID);
                        }
                        else
                        {
                            // The hash field is written for every occurrence, while the nested
                            // object is written only the first time, and the hash is added to
                            // ObjSet after the nested write.
                            sw.WriteField("s_CoordDatas" + "[" + iADH + "]" + ".Hash",
                                (s_CoordDatas[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((s_CoordDatas[iADH]).GetHashCode()))
                            {
                                s_CoordDatas[iADH].Serialize(sw, "s_CoordDatas" + "[" + iADH + "]");
                                sw.ObjSet.Add((s_CoordDatas[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("s_CoordDatas");
            }

            // Biome data uses the same naming scheme.
            if (s_BiomeDatas != null)
            {
                sw.WriteObject("s_BiomeDatas");
                sw.WriteField("Count", s_BiomeDatas.Count);
                for (int iADH = 0; iADH < s_BiomeDatas.Count; iADH++)
                {
                    if (s_BiomeDatas[iADH] != null)
                    {
                        if (s_BiomeDatas[iADH].BiomeData_ObjectID != 0)
                        {
                            sw.WriteField("s_BiomeDatas" + "[" + iADH + "]" + ".ObjectID",
                                s_BiomeDatas[iADH].BiomeData_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("s_BiomeDatas" + "[" + iADH + "]" + ".Hash",
                                (s_BiomeDatas[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((s_BiomeDatas[iADH]).GetHashCode()))
                            {
                                s_BiomeDatas[iADH].Serialize(sw, "s_BiomeDatas" + "[" + iADH + "]");
                                sw.ObjSet.Add((s_BiomeDatas[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("s_BiomeDatas");
            }

            // Player parties use the same naming scheme.
            if (PlayerParties != null)
            {
                sw.WriteObject("PlayerParties");
                sw.WriteField("Count", PlayerParties.Count);
                for (int iADH = 0; iADH < PlayerParties.Count; iADH++)
                {
                    if (PlayerParties[iADH] != null)
                    {
                        if (PlayerParties[iADH].Party_ObjectID != 0)
                        {
                            sw.WriteField("PlayerParties" + "[" + iADH + "]" + ".ObjectID",
                                PlayerParties[iADH].Party_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("PlayerParties" + "[" + iADH + "]" + ".Hash",
                                (PlayerParties[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((PlayerParties[iADH]).GetHashCode()))
                            {
                                PlayerParties[iADH].Serialize(sw, "PlayerParties" + "[" + iADH + "]");
                                sw.ObjSet.Add((PlayerParties[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("PlayerParties");
            }

            // AI parties use the same naming scheme. A party shared with PlayerParties gets only a
            // hash field here.
            if (AIParties != null)
            {
                sw.WriteObject("AIParties");
                sw.WriteField("Count", AIParties.Count);
                for (int iADH = 0; iADH < AIParties.Count; iADH++)
                {
                    if (AIParties[iADH] != null)
                    {
                        if (AIParties[iADH].Party_ObjectID != 0)
                        {
                            sw.WriteField("AIParties" + "[" + iADH + "]" + ".ObjectID",
                                AIParties[iADH].Party_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AIParties" + "[" + iADH + "]" + ".Hash", (AIParties[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((AIParties[iADH]).GetHashCode()))
                            {
                                AIParties[iADH].Serialize(sw, "AIParties" + "[" + iADH + "]");
                                sw.ObjSet.Add((AIParties[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("AIParties");
            }

            // Areas use the same naming scheme.
            if (Areas != null)
            {
                sw.WriteObject("Areas");
                sw.WriteField("Count", Areas.Count);
                for (int iADH = 0; iADH < Areas.Count; iADH++)
                {
                    if (Areas[iADH] != null)
                    {
                        if (Areas[iADH].Area_ObjectID != 0)
                        {
                            sw.WriteField("Areas" + "[" + iADH + "]" + ".ObjectID", Areas[iADH].Area_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Areas" + "[" + iADH + "]" + ".Hash", (Areas[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((Areas[iADH]).GetHashCode()))
                            {
                                Areas[iADH].Serialize(sw, "Areas" + "[" + iADH + "]");
                                sw.ObjSet.Add((Areas[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("Areas");
            }

            // Area generators use the same naming scheme.
            if (AreaGenerators != null)
            {
                sw.WriteObject("AreaGenerators");
                sw.WriteField("Count", AreaGenerators.Count);
                for (int iADH = 0; iADH < AreaGenerators.Count; iADH++)
                {
                    if (AreaGenerators[iADH] != null)
                    {
                        if (AreaGenerators[iADH].AreaGenerator_ObjectID != 0)
                        {
                            sw.WriteField("AreaGenerators" + "[" + iADH + "]" + ".ObjectID",
                                AreaGenerators[iADH].AreaGenerator_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("AreaGenerators" + "[" + iADH + "]" + ".Hash",
                                (AreaGenerators[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((AreaGenerators[iADH]).GetHashCode()))
                            {
                                AreaGenerators[iADH].Serialize(sw, "AreaGenerators" + "[" + iADH + "]");
                                sw.ObjSet.Add((AreaGenerators[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("AreaGenerators");
            }

            // Settings is written as "Settings.ObjectID", or as "Settings.Hash" plus a nested
            // "Settings" object the first time.
            if (Settings != null)
            {
                if (Settings.MapSettings_ObjectID != 0)
                {
                    sw.WriteField("Settings.ObjectID", Settings.MapSettings_ObjectID);
                }
                else
                {
                    sw.WriteField("Settings.Hash", (Settings).GetHashCode());
                    if (!sw.ObjSet.Contains((Settings).GetHashCode()))
                    {
                        Settings.Serialize(sw, "Settings");
                        sw.ObjSet.Add((Settings).GetHashCode());
                    }
                }
            }

            // Triggers use the same naming scheme.
            if (Triggers != null)
            {
                sw.WriteObject("Triggers");
                sw.WriteField("Count", Triggers.Count);
                for (int iADH = 0; iADH < Triggers.Count; iADH++)
                {
                    if (Triggers[iADH] != null)
                    {
                        if (Triggers[iADH].MapTrigger_ObjectID != 0)
                        {
                            sw.WriteField("Triggers" + "[" + iADH + "]" + ".ObjectID",
                                Triggers[iADH].MapTrigger_ObjectID);
                        }
                        else
                        {
                            sw.WriteField("Triggers" + "[" + iADH + "]" + ".Hash", (Triggers[iADH]).GetHashCode());
                            if (!sw.ObjSet.Contains((Triggers[iADH]).GetHashCode()))
                            {
                                Triggers[iADH].Serialize(sw, "Triggers" + "[" + iADH + "]");
                                sw.ObjSet.Add((Triggers[iADH]).GetHashCode());
                            }
                        }
                    }
                }

                sw.WriteEndObject("Triggers");
            }

            // Closes the block under the same tag it was opened with.
            sw.WriteEndObject(tag_name);
        }

        /// <summary>
        /// Parses a string and returns a new map from the named block. It returns null when the
        /// root or the block is missing or empty, and an unfilled map when ClassID does not match.
        /// The root is freed in finally.
        /// </summary>
        public static HexMap Deserialize(string data, string tag_name, bool isStatic = false)
        {
            if (tag_name == "")
            {
                tag_name = "HexMap";
            }

            using (GStringReader sr = new GStringReader(data))
            {
                if (sr.RootObject != null)
                {
                    var readItem=sr.RootObject.ReadObject(tag_name);
                    try
                    {
                        if (readItem != null && readItem.Fields != null && readItem.Fields.Count > 0)
                        {
                            var obj = new HexMap();
                            // With a mismatched ClassID the new map is returned unfilled, and
                            // OnAfterDeserialize is not called on it.
                            if (readItem.ReadInt64("ClassID") == 8582387650018063839L)
                            {
                                obj.Deserialize(readItem,isStatic);
                            }
                            return obj;
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        sr.RootObject.Free();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Fills the map from a string block. Every list and Settings is reset first, so absent
        /// blocks end empty rather than null. Each element is resolved by static ID or hash or read
        /// in full, and the runtime state is rebuilt at the end.
        /// </summary>
        public override void Deserialize(ReadItem sr, bool isStatic = false)
        {
            // Resetting here means a missing list key gives an empty list, unlike the binary
            // readers, which can leave lists null.
            s_CoordDatas = new List<CoordData>();
            s_BiomeDatas = new List<BiomeData>();
            PlayerParties = new clList<Party>();
            AIParties = new clList<Party>();
            Areas = new clList<Area>();
            AreaGenerators = new List<AreaGenerator>();
            Settings = new MapSettings();
            Triggers = new List<MapTrigger>();
            // A null block still rebuilds the runtime state, from empty lists.
            if (sr is null)
            {
                OnAfterDeserialize();
                return;
            }

            Int32 hs = 0;
            Int64 IDs = 0;
            ReadItem f = null;
            // With isStatic, the map registers itself under its static ID. If that ID is already
            // registered, the existing entry is kept.
            if (sr.Exists("StaticObjectID") && isStatic)
            {
                HexMap_ObjectID = sr.ReadInt64("StaticObjectID");
                if (HexMap_ObjectID != 0 && !ClassCreator.AllStaticObjects.ContainsKey(HexMap_ObjectID))
                {
                    ClassCreator.AllStaticObjects[HexMap_ObjectID] = this;
                }
            }

            ID = sr.ReadInt64("ID");
            SizeX = sr.ReadInt32("SizeX");
            SizeY = sr.ReadInt32("SizeY");
            f = sr.ReadObject("s_CoordDatas");
            if (f != null)
            {
                int iADH;
                // The list is sized from Count and filled with nulls, and elements not found by
                // name stay null.
                var ic = f.ReadInt32("Count");
                s_CoordDatas = new List<CoordData>(new CoordData[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    // An ObjectID entry resolves to the registered static record. An unregistered
                    // ID leaves the slot null.
                    if (f.Exists("s_CoordDatas" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("s_CoordDatas" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            s_CoordDatas[iADH] = (CoordData) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("s_CoordDatas" + "[" + iADH + "]") ||
                             f.Exists("s_CoordDatas" + "[" + iADH + "]" + ".Hash"))
                    {
                        // The hash decides sharing: a hash already in the reader's table returns
                        // that instance, and otherwise the nested block is read.
                        hs = f.ReadInt32("s_CoordDatas" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            s_CoordDatas[iADH] = (CoordData) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            // The new record is read first and registered under its hash
                            // afterwards, so later entries with the same hash reuse it.
                            s_CoordDatas[iADH] = new CoordData();
                            var o = f.ReadObject("s_CoordDatas" + "[" + iADH + "]");
                            s_CoordDatas[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = s_CoordDatas[iADH];
                            }
                        }
                    }
                }
            }

            // Biome data is read with the same rules.
            f = sr.ReadObject("s_BiomeDatas");
            if (f != null)
            {
                int iADH;
                var ic = f.ReadInt32("Count");
                s_BiomeDatas = new List<BiomeData>(new BiomeData[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    if (f.Exists("s_BiomeDatas" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("s_BiomeDatas" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            s_BiomeDatas[iADH] = (BiomeData) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("s_BiomeDatas" + "[" + iADH + "]") ||
                             f.Exists("s_BiomeDatas" + "[" + iADH + "]" + ".Hash"))
                    {
                        hs = f.ReadInt32("s_BiomeDatas" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            s_BiomeDatas[iADH] = (BiomeData) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            s_BiomeDatas[iADH] = new BiomeData();
                            var o = f.ReadObject("s_BiomeDatas" + "[" + iADH + "]");
                            s_BiomeDatas[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = s_BiomeDatas[iADH];
                            }
                        }
                    }
                }
            }

            // Player parties are read with the same rules.
            f = sr.ReadObject("PlayerParties");
            if (f != null)
            {
                int iADH;
                var ic = f.ReadInt32("Count");
                PlayerParties = new clList<Party>(new Party[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    if (f.Exists("PlayerParties" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("PlayerParties" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            PlayerParties[iADH] = (Party) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("PlayerParties" + "[" + iADH + "]") ||
                             f.Exists("PlayerParties" + "[" + iADH + "]" + ".Hash"))
                    {
                        hs = f.ReadInt32("PlayerParties" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            PlayerParties[iADH] = (Party) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            PlayerParties[iADH] = new Party();
                            var o = f.ReadObject("PlayerParties" + "[" + iADH + "]");
                            PlayerParties[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = PlayerParties[iADH];
                            }
                        }
                    }
                }
            }

            // AI parties are read with the same rules. A party shared with PlayerParties comes
            // back as one instance through its hash.
            f = sr.ReadObject("AIParties");
            if (f != null)
            {
                int iADH;
                var ic = f.ReadInt32("Count");
                AIParties = new clList<Party>(new Party[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    if (f.Exists("AIParties" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("AIParties" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            AIParties[iADH] = (Party) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("AIParties" + "[" + iADH + "]") ||
                             f.Exists("AIParties" + "[" + iADH + "]" + ".Hash"))
                    {
                        hs = f.ReadInt32("AIParties" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            AIParties[iADH] = (Party) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            AIParties[iADH] = new Party();
                            var o = f.ReadObject("AIParties" + "[" + iADH + "]");
                            AIParties[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = AIParties[iADH];
                            }
                        }
                    }
                }
            }

            // Areas are read with the same rules.
            f = sr.ReadObject("Areas");
            if (f != null)
            {
                int iADH;
                var ic = f.ReadInt32("Count");
                Areas = new clList<Area>(new Area[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    if (f.Exists("Areas" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("Areas" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            Areas[iADH] = (Area) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("Areas" + "[" + iADH + "]") || f.Exists("Areas" + "[" + iADH + "]" + ".Hash"))
                    {
                        hs = f.ReadInt32("Areas" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            Areas[iADH] = (Area) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            Areas[iADH] = new Area();
                            var o = f.ReadObject("Areas" + "[" + iADH + "]");
                            Areas[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = Areas[iADH];
                            }
                        }
                    }
                }
            }

            // Area generators are read with the same rules.
            f = sr.ReadObject("AreaGenerators");
            if (f != null)
            {
                int iADH;
                var ic = f.ReadInt32("Count");
                AreaGenerators = new List<AreaGenerator>(new AreaGenerator[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    if (f.Exists("AreaGenerators" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("AreaGenerators" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            AreaGenerators[iADH] = (AreaGenerator) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("AreaGenerators" + "[" + iADH + "]") ||
                             f.Exists("AreaGenerators" + "[" + iADH + "]" + ".Hash"))
                    {
                        hs = f.ReadInt32("AreaGenerators" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            AreaGenerators[iADH] = (AreaGenerator) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            AreaGenerators[iADH] = new AreaGenerator();
                            var o = f.ReadObject("AreaGenerators" + "[" + iADH + "]");
                            AreaGenerators[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = AreaGenerators[iADH];
                            }
                        }
                    }
                }
            }

            // Settings is taken from the static registry, from a known hash, or from its nested
            // block. When none of these keys exists, the fresh MapSettings from the reset stays.
            if (sr.Exists("Settings.ObjectID"))
            {
                IDs = sr.ReadInt64("Settings.ObjectID");
                if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                {
                    Settings = (MapSettings) ClassCreator.StaticObjects[IDs];
                }
            }
            else if (sr.Exists("Settings") || sr.Exists("Settings.Hash"))
            {
                hs = sr.ReadInt32("Settings.Hash");
                if (hs != 0 && sr.StringReader.Exists(hs))
                {
                    Settings = (MapSettings) sr.StringReader.Objects[hs];
                }
                else
                {
                    Settings = new MapSettings();
                    var o = sr.ReadObject("Settings");
                    Settings.Deserialize(o,isStatic);
                    if (hs != 0)
                    {
                        sr.StringReader.Objects[hs] = Settings;
                    }
                }
            }

            // Triggers are read last, with the same rules.
            f = sr.ReadObject("Triggers");
            if (f != null)
            {
                int iADH;
                var ic = f.ReadInt32("Count");
                Triggers = new List<MapTrigger>(new MapTrigger[ic]);
                for (iADH = 0; iADH < ic; ++iADH)
                {
                    if (f.Exists("Triggers" + "[" + iADH + "]" + ".ObjectID"))
                    {
                        IDs = f.ReadInt64("Triggers" + "[" + iADH + "]" + ".ObjectID");
                        if (IDs != 0 && ClassCreator.StaticObjects.ContainsKey(IDs))
                        {
                            Triggers[iADH] = (MapTrigger) ClassCreator.StaticObjects[IDs];
                        }
                    }
                    else if (f.Exists("Triggers" + "[" + iADH + "]") || f.Exists("Triggers" + "[" + iADH + "]" + ".Hash"))
                    {
                        hs = f.ReadInt32("Triggers" + "[" + iADH + "]" + ".Hash");
                        if (hs != 0 && f.StringReader.Exists(hs))
                        {
                            Triggers[iADH] = (MapTrigger) f.StringReader.Objects[hs];
                        }
                        else
                        {
                            Triggers[iADH] = new MapTrigger();
                            var o = f.ReadObject("Triggers" + "[" + iADH + "]");
                            Triggers[iADH].Deserialize(o,isStatic);
                            if (hs != 0)
                            {
                                f.StringReader.Objects[hs] = Triggers[iADH];
                            }
                        }
                    }
                }
            }

            // Rebuilds Coords, Locations, the cell records and the caches from the lists just
            // read.
            OnAfterDeserialize();
        }
        #endregion STRING

        #endregion XML
    }
}
