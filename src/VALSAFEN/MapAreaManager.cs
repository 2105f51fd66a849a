/*
 * Builds a pooled danger object in the scene for each danger in each area of the loaded map. It
 * also follows later changes through the add events of the area and danger collections. Each
 * object is registered with the map area found at its world position. The danger's Destroyed
 * callback destroys that game object. When the map unloads, the danger event handlers are
 * detached.
 */
using System.Collections.Generic;
using VALSAFEN.Map;
using UnityEngine;
using LogicEngine;

namespace VALSAFEN
{
    public class MapAreaManager
    {
        #region Public

        public HexMap Map;

        #endregion

        #region Engine methods
        
        /// <summary>
        /// Holds every danger object made by CreateDanger.
        /// </summary>
        List<MapDangerObject> _dangerObjects = new List<MapDangerObject>();
        public MapAreaManager()
        {
            GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
            GM.EventManager.OnMapDataUnloaded += OnMapDataUnloaded;
        }

        #endregion

        #region Private

        private void OnMapDataLoaded(HexMap map)
        {
            Map = map;
            CreateAreas();
            
            // These events only report areas added after this point, because CreateAreas has
            // already built the existing ones.
            Map.Areas.OnAddItem += OnAddArea;
            Map.Areas.OnRemoveItem += OnRemoveArea;
        }

        private void OnRemoveArea(Area item)
        {

        }

        private void OnAddArea(Area area)
        {
            CreateArea(area);
        }

        private void CreateAreas()
        {
            foreach (Area area in Map.Areas)
            {
                CreateArea(area);
            }
        }

        private void CreateArea(Area area)
        {
            foreach (var danger in area.Dangers)
            {
                CreateDanger(danger);
            }

            // Hooked after the existing dangers are built, so dangers added later get their
            // objects through OnAddDanger.
            area.Dangers.OnAddItem += OnAddDanger;
            area.Dangers.OnRemoveItem += OnRemoveDanger;
        }

        private void OnAddDanger(Danger danger)
        {
            CreateDanger(danger);
        }

        private void OnRemoveDanger(Danger danger)
        {
            
        }

        private void CreateDanger(Danger danger)
        {
            if (danger == null)
            {
                return;
            }

            // Objects come from the Map pool through PrefabManager, looked up by prefab name.
            var dangerObject = PrefabManager.Create("Map_Danger_Object").GetComponent<MapDangerObject>();
            _dangerObjects.Add(dangerObject);
            dangerObject.Init(danger);
            // The area is looked up from the object's position as it stands after Init, so the
            // object is listed under the area it occupies.
            GM.MapManager.GetMapArea(dangerObject.gameObject.transform.position).Objects.Add(dangerObject.gameObject);
            // Plain assignment, so this replaces any Destroyed callback the danger already had
            // instead of adding to it.
            danger.Destroyed = () =>
            {
                MonoBehaviour.Destroy(dangerObject.gameObject);
            };
        }

        private void OnMapDataUnloaded()
        {
            // Detaches only when the game still has a map with areas; the loop walks the Map
            // stored at load time.
            if (SM.Game?.Map?.Areas != null)
            {
                foreach (Area area in Map.Areas)
                {
                    area.Dangers.OnAddItem -= OnAddDanger;
                    area.Dangers.OnRemoveItem -= OnRemoveDanger;
                }
            }
        }

        #endregion
    }
}
