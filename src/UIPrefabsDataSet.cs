/*
 * Odin-serialized list of UI prefabs that drops null entries on inspector changes and can be
 * sorted by name or deduplicated.
 */
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

public class UIPrefabsDataSet : SerializedScriptableObject
{
    public List<GameObject> Prefabs;

    private void OnValidate()
    {
        Prefabs.RemoveAll(o => o == null);
    }

    public void Sort()
    {
        Prefabs = Prefabs.OrderBy(o => o.name).ToList();
    }

    public void Removeduplicates()
    {
        Prefabs = Prefabs.Distinct().ToList();
    }
}
