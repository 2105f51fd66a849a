// Stand-in for PathologicalGames' PoolManager: named SpawnPools that reuse despawned instances of their prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every SpawnPool in the scene, by pool name.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict : Dictionary<string, SpawnPool>
    {
    }

    /// <summary>Instances of one prefab kept by a SpawnPool.</summary>
    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        internal SpawnPool spawnPool;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        internal Transform NewInstance()
        {
            var instance = Object.Instantiate(prefab, spawnPool.group);
            instance.name = prefab.name;
            return instance;
        }
    }

    /// <summary>A pool registered in PoolManager.Pools under poolName (default: the object's name without "Pool").</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        /// <summary>The parent of the pooled instances.</summary>
        public Transform group { get { return transform; } }

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("Pool", "").Trim();
            PoolManager.Pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool registered;
            if (PoolManager.Pools.TryGetValue(poolName, out registered) && ReferenceEquals(registered, this)) PoolManager.Pools.Remove(poolName);
        }

        /// <summary>Registers the prefab pool and creates its preloadAmount instances, inactive.</summary>
        public void CreatePrefabPool(PrefabPool prefabPool)
        {
            if (GetPrefabPool(prefabPool.prefab) != null) return;
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            for (int i = 0; i < prefabPool.preloadAmount; i++)
            {
                var instance = prefabPool.NewInstance();
                instance.gameObject.SetActive(false);
                prefabPool.despawned.Add(instance);
            }
        }

        /// <summary>Reactivates a despawned instance of the prefab, or makes a new one.</summary>
        public Transform Spawn(Transform prefab)
        {
            var prefabPool = GetPrefabPool(prefab);
            if (prefabPool == null)
            {
                prefabPool = new PrefabPool(prefab) { preloadAmount = 0 };
                CreatePrefabPool(prefabPool);
            }
            prefabPool.despawned.RemoveAll(t => t == null);
            Transform instance;
            if (prefabPool.despawned.Count > 0)
            {
                instance = prefabPool.despawned[0];
                prefabPool.despawned.RemoveAt(0);
            }
            else
            {
                instance = prefabPool.NewInstance();
            }
            prefabPool.spawned.Add(instance);
            // Unlike PoolManager, which sends OnSpawned to a spawned instance's scripts, this stub
            // only activates the instance and sends no message.
            instance.gameObject.SetActive(true);
            return instance;
        }

        /// <summary>Deactivates a spawned instance and keeps it for reuse.</summary>
        public void Despawn(Transform instance)
        {
            foreach (var prefabPool in prefabPools)
            {
                if (!prefabPool.spawned.Remove(instance)) continue;
                // Unlike PoolManager, which sends OnDespawned to the instance's scripts, this stub
                // only deactivates it and sends no message.
                instance.gameObject.SetActive(false);
                prefabPool.despawned.Add(instance);
                return;
            }
            Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
        }

        /// <summary>Despawns every spawned instance.</summary>
        public void Reset()
        {
            foreach (var prefabPool in prefabPools)
            {
                foreach (var instance in prefabPool.spawned.ToArray())
                {
                    if (instance != null) Despawn(instance);
                }
                prefabPool.spawned.Clear();
            }
        }

        PrefabPool GetPrefabPool(Transform prefab)
        {
            foreach (var prefabPool in prefabPools)
            {
                if (prefabPool.prefab == prefab) return prefabPool;
            }
            return null;
        }
    }
}
