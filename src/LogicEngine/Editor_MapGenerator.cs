/*
 * Turns editor data into the live map. Generate takes the map from MapEditorData, hides every
 * coordinate, attaches the campaign map to its settings and publishes it as MapLogic.Map, then
 * runs each coordinate's tags through GM.MapTagsManager and places the party. Tags run only after
 * MapLogic.Map is set, so the shared map is already in place while they execute. Any exception is
 * logged and rethrown, so the callback is called with true only when every step succeeds.
 */
using System;
using System.Linq;
using VALSAFEN;
using ValsaFen.Map.Editor;
using UnityEngine;

namespace LogicEngine
{
    internal class Editor_MapGenerator : BaseMapGenerator
    {
        public MapEditorData MapEditorData;


        private string START_COORD = "START_COORD";

        public Editor_MapGenerator(MapEditorData mapEditorData) 
        {
            MapEditorData = mapEditorData;
        }

        /// <summary>
        /// MapEditorData stays unset here and must be assigned before Generate is called.
        /// </summary>
        public Editor_MapGenerator()
        {
        }

        /// <summary>
        /// The editor data is looked up from the campaign map, so it comes from GM.MapEditorManager
        /// rather than from the caller.
        /// </summary>
        public Editor_MapGenerator(CampaignMap campaignMap)
        {
            this.CampaignMap = campaignMap;
            MapEditorData = GM.MapEditorManager.GetEditorMap(campaignMap);
        }
        
        public Editor_MapGenerator(MapEditorData mapEditorData, CampaignMap campaignMap)
        {
            MapEditorData = mapEditorData;
            this.CampaignMap = campaignMap;
        }
        
        public override void Generate(Action<bool> callback = null)
        {
            try
            {
                _map = MapEditorData.GetMap();
                // Every coordinate starts hidden, whatever its earlier visibility.
                _map.SetCoordsVisibility(_map.Coords, eVisibility.Hidden);
                _map.Settings.CampaignMap = this.CampaignMap;

                MapLogic.Map = _map;

                ProcessTags();
                
                PlaceParty();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                throw;
            }

            if (callback != null) callback(true);
        }

        private void ProcessTags()
        {
            // Coordinates with null or empty tag lists are skipped, and the filtered set is put
            // into a list before any tag runs.
            foreach (var data in MapEditorData.Coords.Where(data => !data.Tags.IsNullOrEmpty()).ToList())
            {
                ProcessTags(data);
            }
        }
        private void ProcessTags(CoordEditorData data)
        {
            foreach (var tag in data.Tags)
            {
                ProcessTag(data, tag);
            }
        }
        private void ProcessTag(CoordEditorData data, string tag)
        {
            GM.MapTagsManager.RunTag(data, tag);
        }
    }
}
