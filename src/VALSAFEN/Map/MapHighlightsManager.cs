/*
 * Places and clears pooled highlight objects on the hex map. ShowAreaHighlight replaces any
 * current area highlight with one pooled object per coordinate at that hex's world position. The
 * Hide methods return tracked objects to the pool and empty their lists.
 */
using LogicEngine;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.Map
{
    public class MapHighlightsManager
    {
        /// <summary>
        /// Each access looks the prefab up by name again, and the result is not cached.
        /// </summary>
        private GameObject _areaBorderPrefab => PrefabManager.GetPrefab("Map_Hex_Area_Highlight_Visible");
        private GameObject _singleHighlightPrefab => PrefabManager.GetPrefab("Map_Hex_Selection");
        private GameObject _areaHighlightPrefab => PrefabManager.GetPrefab("Map_Hex_MultyHighlight_Visible");

        private List<AreaBorderView> _areaBorders = new List<AreaBorderView>();
        private List<GameObject> _highlights = new List<GameObject>();

        public void HideRadius()
        {
            foreach (var border in _areaBorders)
            {
                border.Hide();

                PoolController.ReturnObject(border.gameObject);
            }

            _areaBorders.Clear();
        }

        public void ShowAreaHighlight(List<HexCoord> coords)
        {
            // Clearing first makes a new area replace the old one instead of adding to it.
            HideAreaHighlight();
            foreach (var coord in coords)
            {
                AddHighlight(coord, _areaHighlightPrefab);
            }
        }

        public void HideAreaHighlight()
        {
            foreach (var highlight in _highlights)
                PoolController.ReturnObject(highlight);

            _highlights.Clear();
        }

        private void AddHighlight(HexCoord coord, GameObject prefab)
        {
            Vector2 pos = GM.MapManager.HexMapView.GetWorldPosition(coord);
            var obj = PoolController.GetObject(prefab);
            // A Vector2 assigned here converts to a Vector3 with z set to 0.
            obj.transform.position = pos;
            _highlights.Add(obj);
        }
    }
}
