/*
 * Picks a prefab at random with each variation weighted by its Weight. totalWeight is recomputed
 * in OnValidate and serialized, so edits must go through validation before GetObject sees them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapObjectVariation
{
    public GameObject Prefab;
    public float Weight = 0.5f;
}
public class MapObjectVariationGroup : ScriptableObject
{
    public List<MapObjectVariation> ObjectVariations = new List<MapObjectVariation>();

    [SerializeField]
    private float totalWeight;

    void OnValidate()
    {
        totalWeight = 0f;
        foreach (var objVariation in ObjectVariations)
        {
            totalWeight += objVariation.Weight;
        }
    }

    public GameObject GetObject()
    {
        // The roll walks the list, subtracting each weight until it falls below one. With weights
        // 0.5, 0.25, 0.25, a roll of 0.6 skips the first, leaves 0.1, and returns the second.
        float rnd = UnityEngine.Random.Range(0f, totalWeight);
        foreach (var objVariation in ObjectVariations)
        {
            if (rnd < objVariation.Weight)
            {
                return objVariation.Prefab;
            }

            rnd -= objVariation.Weight;
        }

        // This is reached when the list is empty or the roll is not below any remaining weight.
        return null;
    }
}
