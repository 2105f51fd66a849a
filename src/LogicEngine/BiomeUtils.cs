/*
 * Filters biome lists through extension methods, each returning a new list and leaving the input
 * unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace LogicEngine
{
    public static class BiomeUtils
    {



        public static List<Biome> ByType(this List<Biome> biomes,List<clBiomeType> allowedBiomeTypes)
        {
            // An empty allowedBiomeTypes yields an empty list.
            return biomes.FindAll(l => allowedBiomeTypes.Contains(l.Type));
        }

        
        public static List<Biome> ByDangerLevel(this List<Biome> biomes, int min, int max)
        {
            return biomes.FindAll(l => true);
        }
    }
}
