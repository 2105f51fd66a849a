/*
 * Keeps a shared static list with one editor-driven generator per chapter map, and finds the
 * generator bound to a given campaign map.
 */
using System.Collections.Generic;
using System;

namespace LogicEngine
{
    public static class CampaignMaps
    {
        public static List<BaseMapGenerator> MapGenerators = new List<BaseMapGenerator>
        {
            new Editor_MapGenerator(GameData.CampaignMaps_Obj.Chapter1),
            new Editor_MapGenerator(GameData.CampaignMaps_Obj.Chapter2),
            new Editor_MapGenerator(GameData.CampaignMaps_Obj.Chapter3),
            new Editor_MapGenerator(GameData.CampaignMaps_Obj.Chapter4)
        };

        public static BaseMapGenerator GetGenerator(CampaignMap map)
        {
            // Find yields the first generator whose CampaignMap equals map, or null if none does;
            // that null is turned into an exception naming the map instead of being returned.
            var generator = MapGenerators.Find(generator => generator.CampaignMap == map);

            #region comment
            if (generator == null)
            {
                throw new Exception(map.Name + " - generator not found");
            }
            #endregion

            return generator;
        }
    }
}
