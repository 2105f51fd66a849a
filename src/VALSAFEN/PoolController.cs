/*
 * Scene component that wraps the PoolManager pool named "Map". Its static GetObject spawns an
 * instance of a prefab, and ReturnObject despawns an object and puts it back under the pool's
 * group. Start stores the instance and subscribes to game data unloading, which resets every pool.
 */
using PathologicalGames;
using UnityEngine;

namespace VALSAFEN
{
    public class PoolController : MonoBehaviour
    {
        #region Variables

        #endregion

        #region Public

        public static PoolController instance;
        public int PrewarmCount = 20;
        
        #endregion

        #region Engine methods

        #endregion
        
        void Start()
        {
            // The static instance is set in Start, so it stays null until this component has
            // started.
            instance = this;
            GM.EventManager.OnGameDataUnloaded += OnGameUnloaded;
        }

        private void OnGameUnloaded()
        {
            foreach (var pool in PoolManager.Pools)
            {
                // All pools are reset, not only the Map pool used by GetObject and ReturnObject.
                pool.Value.Reset();
            }
        }
        
        private void OnDestroy()
        {
            GM.EventManager.OnGameDataUnloaded -= OnGameUnloaded;
        }
        
        private const string mapPool = "Map";
        public static GameObject GetObject(GameObject prefab)
        {
            return PoolManager.Pools[mapPool].Spawn(prefab.transform).gameObject;
        }

        public static void ReturnObject(GameObject gameObject)
        {
            if (gameObject == null)
            {
                // A null object is ignored, so callers can return references that are already
                // gone.
                return;
            }
            PoolManager.Pools[mapPool].Despawn(gameObject.transform);
            // After despawning, the object is reparented to the pool's group so it sits with the
            // pool's other objects in the hierarchy.
            gameObject.transform.SetParent(PoolManager.Pools[mapPool].group);
        }
    }
}
