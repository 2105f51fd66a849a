/*
 * Static lookup from prefab names to prefabs held in a UIPrefabsDataSet, which is loaded from
 * Resources before the first scene loads. Create spawns the found prefab from the Map pool through
 * PoolController, and Return hands it back. PoolItemData pairs a prefab with an amount.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace VALSAFEN
{
    [Serializable]
    public class PoolItemData
    {
        public GameObject Prefab;
        public int Amount;
    }
    
    public static class PrefabManager
    {
        #region Variables

        private static UIPrefabsDataSet PrefabsDataSet;
        #endregion

        #region Public

        #endregion

        #region Engine methods

        /// <summary>
        /// Unity calls this once at startup, before any scene loads, so the data set is in place
        /// for the first Create.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Init()
        {
            var sw = new Stopwatch();
            sw.Start();
            PrefabsDataSet = Resources.Load<UIPrefabsDataSet>("Data/Prefabs_DataSet");
            sw.Stop();
            Debug.Log($"PrefabManager loaded - {sw.ElapsedMilliseconds / 1000f}s");
        }
        #endregion

        public static GameObject Create(string name)
        {
            // Takes the first prefab whose name matches exactly; an unknown name makes Create
            // return null instead of throwing.
            var prefab = PrefabsDataSet.Prefabs.Find(x => x.name == name);
            if (prefab != null)
            {
                // The instance comes from the pool, so it goes back through Return instead of
                // being destroyed.
                return PoolController.GetObject(prefab);
            }

            return null;
        }

        public static GameObject Create(GameObject prefab)
        {
            if (prefab != null)
            {
                return PoolController.GetObject(prefab);
            }

            return null;
        }

        public static void Return(GameObject gameObject)
        {
            PoolController.ReturnObject(gameObject);
        }

        public static GameObject GetPrefab(string name)
        {
            // Unlike Create, this returns the prefab asset itself and gives null when the data set
            // or its list is missing.
            return PrefabsDataSet?.Prefabs?.Find((GameObject o) => o.name == name);
        }
    }
    
}
