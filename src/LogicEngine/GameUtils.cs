/*
 * Collects helpers for game logic: list shuffling and random picks, summing and filtering
 * modifiers, intersecting creature biomes, hex-grid geometry and map lookups. The hex helpers work
 * in axial coordinates (q, r) and use HexCoord.Z as the third cube coordinate. Lines come from
 * lerping in cube space and rounding back, while circles, donuts and clouds are built from GetRing
 * or from neighbor expansion. stVector2Int carries (x, y) positions that the Corrected and XY
 * helpers convert to and from HexCoord. GetDistributed spreads its picks apart using DistanceCost
 * entries accumulated per candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.Serialization.Utilities;
using DeInspektor.Attributes;
using VALSAFEN;

namespace LogicEngine
{
public static class GameUtils
{
    /// <summary>
    /// One shared generator serves every Shuffle call; GetRandom and GetRandomAndRemove draw their
    /// index from DM.RandomOut instead.
    /// </summary>
    private static System.Random rng = new System.Random();

    /// <summary>
    /// Fisher–Yates in place: walking n down from Count-1, each slot n swaps with a random index in
    /// [0, n], so for three items slot 2 swaps first, then slot 1. The same list instance is
    /// returned, so calls can be chained.
    /// </summary>
    public static List<T> Shuffle<T>(this List<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
        return list;
    }

    public static T GetRandom<T>(List<T> objList) where T : class
    {
        // An empty list yields null rather than throwing, which is why T must be a reference type.
        if (objList.Count > 0)
        {
            int n = DM.RandomOut(objList.Count);
            return objList[n];
        }
        return null;
    }

    public static T GetRandomAndRemove<T>(List<T> objList) where T : class
    {
        if (objList.Count > 0)
        {
            int n = DM.RandomOut(objList.Count);
            T res = objList[n];
            objList.Remove(res);
            return res;
        }
        return null;
    }

    /// <summary>
    /// A plain sum of each container's Modifier.Value; an empty list gives 0.
    /// </summary>
    public static int GetValueFromModifierChecks(this List<ModifierContainer> list)
    {
        var res = 0;
        foreach (var item in list) res += item.Modifier.Value;
        return res;
    }

    /// <summary>
    /// Because this is an extension method, a null specialist reaches the guard below and yields an
    /// empty list instead of throwing. A match needs both the same condition and the same object,
    /// compared with ==.
    /// </summary>
    public static List<ModifierContainer> FilterModifiers(this IHasModifiers specialist, eModifierCondition condition, Asset check)
    {
        var res = new List<ModifierContainer>();
        if (specialist == null) return res;
        foreach (var modifierContainer in specialist.GetModifiers)
        {
            // A modifier tied to another season is skipped, and the scan goes on with the rest.
            if (modifierContainer.Modifier.Season != null && SM.Game.CurrentSeason.Season != modifierContainer.Modifier.Season) continue;
            if (modifierContainer.Modifier.Condition == condition && modifierContainer.Modifier.Object == check)
                res.Add(modifierContainer);
        }
        return res;
    }

    public static List<ICommand> CreateCommandsForModifiers(this IHasModifiers specialist, eModifierCondition condition, Asset check)
    {
        var res = new List<ICommand>();
        // Each matching container contributes all the commands it creates, in modifier order.
        foreach (var modifierContainer in specialist.FilterModifiers(condition, check))
        {
            res.AddRange(modifierContainer.CreateCommands());
        }
        return res;
    }

    /// <summary>
    /// Returns the biomes common to every creature that lists any, ignoring creatures with null or
    /// empty lists; e.g. [A,B,C], [] and [B,C,D] give [B,C]. If no creature lists biomes, the first
    /// creature's own list is returned as is, possibly null or empty.
    /// </summary>
    public static List<clBiomeType> GetBiomes(this List<CreatureType> creatures)
    {
        if (creatures.Count == 0) return new List<clBiomeType>();
        var first = creatures.FindIndex(c => !c.Biomes.IsNullOrEmpty());
        if (first < 0) return creatures[0].Biomes;
        // res starts as the first contributor's own list, so with a single contributor the caller
        // gets that list object; each Intersect builds a new list without duplicates.
        var res = creatures[first].Biomes;
        for (var cIdx = first + 1; cIdx < creatures.Count; cIdx++)
        {
            if (!creatures[cIdx].Biomes.IsNullOrEmpty())
                res = res.Intersect(creatures[cIdx].Biomes).ToList();
        }
        return res;
    }


} // GameUtils

public static class HexUtils
{
    /// <summary>
    /// Integer division truncates toward zero, e.g. x = 5, y = 3 gives 4; GetCorrected applies the
    /// reverse, q + r / 2.
    /// </summary>
    public static int GetCorrectedHexX(int x, int y)
    {
        //Correcting for hexagon offset
        return (x - (y / 2));
    }

    public static stVector2Int GetCorrected(HexCoord coord)
    {
        return new stVector2Int(coord.q + coord.r / 2, coord.r);
    }

    /// <summary>
    /// Samples distance + 1 evenly spaced points from a to b inclusive and rounds each to a cell.
    /// When a equals b the single sample is a itself, and the t guard avoids dividing by zero.
    /// </summary>
    public static List<HexCoord> GetLine(HexCoord a, HexCoord b)
    {
        var res = new List<HexCoord>();
        var distance = HexCoord.Distance(a, b);
        for (int i = 0; i < distance + 1; i++)
        {
            float t = distance == 0 ? 0f : 1.0f / distance * i;
            res.Add(HexRound(HexCubeLerp(a, b, t)));
        }
        return res;
    }

    static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    private static Tuple<float, float, float> HexCubeLerp(HexCoord a, HexCoord b, float t)
    {
        return new Tuple<float, float, float>(
            Lerp(a.q, b.q, t),
            Lerp(a.r, b.r, t),
            Lerp(a.Z, b.Z, t));
    }

    /// <summary>
    /// Cube coordinates must sum to zero, so the component with the largest rounding error is
    /// rebuilt from the other two. E.g. (0.4, 0.4, -0.8) first rounds to (0, 0, -1); x and y tie,
    /// so y is rebuilt as 1, giving (0, 1, -1).
    /// </summary>
    private static HexCoord HexRound(Tuple<float, float, float> cube)
    {
        var q = cube.Item1;
        var r = cube.Item2;
        var s = cube.Item3;

        int rx = (int)Math.Round(q);
        int ry = (int)Math.Round(r);
        int rz = (int)Math.Round(s);

        float x_diff = Math.Abs(rx - q);
        float y_diff = Math.Abs(ry - r);
        float z_diff = Math.Abs(rz - s);

        /// rounding normalization
        if (x_diff > y_diff && x_diff > z_diff)
        {
            rx = -ry - rz;
        }
        else if (y_diff > z_diff)
        {
            ry = -rx - rz;
        }
        else
        {
            rz = -rx - ry;
        }

        return new HexCoord(rx, ry);
    }

    /// <summary>
    /// Center first, then rings 1 to radius in order, giving 1 + 3r(r+1) cells, e.g. 19 for radius
    /// 2; a negative radius leaves only the center.
    /// </summary>
    public static List<HexCoord> GetCircle(HexCoord coord, int radius)
    {
        var coords = new List<HexCoord>();
        coords.Add(coord);
        if (radius == 0) return coords;
        for (int i = 1; i <= radius; i++)
        {
            coords.AddRange(GetRing(coord, i));
        }
        return coords;
    }

    /// <summary>
    /// Grows a random blob of count cells around coord, layer by layer. Each round gathers the
    /// unvisited neighbors of the previous layer, shuffles them and takes them until count is
    /// reached. A count of 1 or less returns only coord.
    /// </summary>
    public static List<HexCoord> GetCloud(HexCoord coord, int count)
    {
        var res = new List<HexCoord>();
        res.Add(coord);
        if (count <= 1) return res;
        int iter = 1;
        var prevIter = new List<HexCoord> {coord};
        while (iter < count)
        {
            var curIter = new List<HexCoord>();
            foreach (var cell in prevIter)
            {
                foreach (var neighbor in cell.Neighbors())
                {
                    if (!curIter.Contains(neighbor) && !res.Contains(neighbor))
                        curIter.Add(neighbor);
                }
            }
            // The whole layer is kept as the next frontier before shuffling, even when only part
            // of it is taken into res.
            prevIter = curIter.ToList();
            curIter.Shuffle();
            foreach (var cell in curIter)
            {
                res.Add(cell);
                iter++;
                if (iter >= count) break;
            }
        }
        return res;
    }

    /// <summary>
    /// minRadius is inclusive and maxRadius exclusive, so 1 and 3 give rings 1 and 2 (18 cells); a
    /// minRadius of 0 adds the center through GetRing.
    /// </summary>
    public static List<HexCoord> GetDonut(HexCoord coord, int minRadius, int maxRadius)
    {
        var coords = new List<HexCoord>();
        for (int i = minRadius; i < maxRadius; i++)
        {
            coords.AddRange(GetRing(coord, i));
        }
        return coords;
    }

    /// <summary>
    /// Starts radius steps out along direction 4, then walks radius steps along each of the six
    /// directions in turn, giving 6 × radius cells.
    /// </summary>
    public static List<HexCoord> GetRing(HexCoord coord, int radius)
    {
        var res = new List<HexCoord>();
        if (radius == 0)
        {
            res.Add(coord);
            return res;
        }
        var cursor = coord + HexCoord.NeighborVector(4).Scale(radius);
        for (int i = 0; i < 6; i++)
        {
            for (int k = 0; k < radius; k++)
            {
                res.Add(cursor);
                cursor = cursor.Neighbor(i);
            }
        }
        return res;
    }
    
    
    /// <summary>
    /// Picks quantity well-spread cells: a random start, then repeatedly the candidate with the
    /// highest summed distance to all picks so far, with ties broken at random. A list no longer
    /// than quantity comes back as the same instance. Otherwise the input list is reordered in
    /// place and loses the start cell.
    /// </summary>
    public static List<HexCoord> GetDistributed(this List<HexCoord> coords, int quantity)
    {
        if (coords.Count <= quantity)
            return coords;

        if (quantity == 1)
        {
            return new List<HexCoord>{coords.PickRandom()};
        }
        
        List<HexCoord> result = new List<HexCoord>();
        
        coords.Sort((c1, c2) => HexCoord.Distance(c1, HexCoord.origin).CompareTo(HexCoord.Distance(c2, HexCoord.origin)));
        // Cap for a single distance term: half the distance between the cells nearest to and
        // farthest from origin, e.g. 3 when those two are 7 apart. Capping keeps one far outlier
        // from dominating the sums.
        var maxDistanceBetweenCoords = HexCoord.Distance(coords[0], coords[coords.Count - 1]) / 2;
       
        HexCoord start = coords.PickRandom();
        result.Add(start);
        coords.Remove(start);
        var distanceCosts = new List<DistanceCost>();
        for (int i = 0; i < coords.Count; i++)
        {
            distanceCosts.Add(new DistanceCost(coords[i],0));
        }

        // A quantity of zero or less still returns the random start, since this loop then does not
        // run.
        for (int i = 1; i < quantity; i++)
        {
            for (int j = 0; j < distanceCosts.Count; j++)
            {
                int distance = HexCoord.Distance(start, distanceCosts[j].Coord);
                if (distance > maxDistanceBetweenCoords)
                    distance = maxDistanceBetweenCoords;
                // DistanceCost is a struct, so the list indexer yields a copy that must be written
                // back for the new cost to stick.
                var costs = distanceCosts[j];
                costs.Cost += distance;
                distanceCosts[j] = costs;
            }
            int max = distanceCosts[0].Cost;
            List<DistanceCost> farthest = new List<DistanceCost>();
            foreach (DistanceCost cost in distanceCosts) 
            {
                if (cost.Cost > max) 
                {
                    max = cost.Cost;
                    farthest.Clear();
                    farthest.Add(cost);
                }     
                else if (cost.Cost == max)
                {
                    farthest.Add(cost);
                }
            }

            DistanceCost item = farthest.PickRandom();
            start = item.Coord;
            result.Add(start);
            distanceCosts.Remove(item);
        }
        return result;
    }

    public static stVector2Int GetXYFromCoord(HexCoord coord)
    {
        // Unlike GetCorrected, this adds |r| / 2, so for r = -3 the x is q + 1 rather than q - 1.
        return new stVector2Int(coord.q + Math.Abs(coord.r) / 2, coord.r);
    }

    public static HexCoord GetCoordFromXY(int x, int y)
    {
        return new HexCoord(GetCorrectedHexX(x, y), y);
    }

    /// <summary>
    /// Filters the list in place rather than returning one. It removes every coord that has no
    /// data, an impassable biome, a location, a party or any danger, or that lies on the map edge.
    /// </summary>
    public static void GetEmptyCoords(this List<HexCoord> coords, HexMap map)
    {
        coords.RemoveAll(coord =>
        {
            var data = map.GetCoordData(coord);
            return data == null || data.BiomeType.Impassable || data.Location != null || data.Party != null ||
                   data.Dangers.Count > 0 || map.GetMapEdges().Contains(coord);
        });
    }
}

/// <summary>
/// Candidate cell and its running sum of capped distances to the cells GetDistributed has already
/// chosen.
/// </summary>
struct DistanceCost
{
    public HexCoord Coord;
    public int Cost;

    public DistanceCost(HexCoord coord, int distance)
    {
        Coord = coord;
        Cost = distance;
    }
}

/// <summary>
/// Integer pair for (x, y) grid positions; equality compares x and y, and the == and != operators
/// reuse it.
/// </summary>
[Serializable]
public struct stVector2Int
{
    public int x, y;

    public stVector2Int(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static bool operator ==(stVector2Int c1, stVector2Int c2)
    {
        return c1.Equals(c2);
    }

    public static bool operator !=(stVector2Int c1, stVector2Int c2)
    {
        return !c1.Equals(c2);
    }

    public bool Equals(stVector2Int other)
    {
        return x == other.x && y == other.y;
    }

    public override bool Equals(object obj)
    {
        if (obj is stVector2Int a) return Equals(a);
        return false;
    }
}

public static class MapUtils
{
    /// <summary>
    /// Looks the cell up in the first available map: the logic map, then the current game's map,
    /// then the editor map while the editor is active. Returns null when none exists.
    /// </summary>
    public static CoordData CoordData(this HexCoord coord)
    {
        //Дуром только в редакторе попался
        if (MapLogic.Map != null)
            return MapLogic.Map.GetCoordData(coord);
        if (SM.Game?.Map != null)
            return SM.Game.Map.GetCoordData(coord);
        if (VALSAFEN.GM.MapEditorManager.IsActive && VALSAFEN.GM.MapEditorManager.Map != null)
            return VALSAFEN.GM.MapEditorManager.Map.GetCoordData(coord);
        return null;
    }

}
}
