/*
 * In Awake, registers every prefab in PrefabsToPool with the assigned SpawnPool. Each prefab gets
 * its own pool built from its transform.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

//주의 : 스팰 풀 시스템은 PrefabsToPool 에 있는 리스트들을 복제해서 사용합니다
public class SpawnPoolController : MonoBehaviour
{
    public PathologicalGames.SpawnPool SpawnPool;
    public List<GameObject> PrefabsToPool;
    
    private void Awake()
    {
        foreach (GameObject prefab in PrefabsToPool)
        {
            PathologicalGames.PrefabPool prefabPool = new PrefabPool(prefab.transform);
            
            // The same preload count of 20 applies to every listed prefab.
            prefabPool.preloadAmount = 20;
            
            SpawnPool.CreatePrefabPool(prefabPool);
        }
    }
}
