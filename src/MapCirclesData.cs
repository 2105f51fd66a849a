/*
 * Asset holding circle prefabs and placed circles. On validation the prefab list loses nulls and
 * duplicates and is sorted by radius, largest first. The GetPrefab overloads pick a prefab at
 * random by radius: at most a given radius, matching the largest radius that fits, or within a
 * min–max range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

public class MapCirclesData : SerializedScriptableObject
{
    [NonSerialized, OdinSerialize]
    public List<CircleObject> CircleObjectsPrefabs = new List<CircleObject>();

    [ReadOnly] 
    public int X;
    [ReadOnly] 
    public int Y;
    [ReadOnly] 
    public Rect Rect;
    
    [NonSerialized, OdinSerialize] public List<MapCircleObject> CircleObjects = new List<MapCircleObject>();

    void OnValidate()
    {
        //Remove nulls
        CircleObjectsPrefabs.RemoveAll(o => o == null);
        //Remove copies
        //Order 
        CircleObjectsPrefabs = CircleObjectsPrefabs.Distinct().OrderByDescending(o => o.Radius).ToList();

    }
    
    /// <summary>
    /// A fixed seed of 0 means the non-range overloads repeat the same choice sequence for each new
    /// instance.
    /// </summary>
    private System.Random _random = new System.Random(0);

    public CircleObject GetPrefab(MapCircleObject circleObject, bool randomCircle = false)
    {
        return GetPrefab(circleObject.Radius, randomCircle);
    }
    public CircleObject GetPrefab(float radius, bool randomCircle = false)
    {
        var circlesWithRadius = new List<CircleObject>();

        if (randomCircle)
        {
            // Random mode accepts any prefab no larger than the requested radius.
            circlesWithRadius = CircleObjectsPrefabs.FindAll(o => o.Radius <= radius);
        }
        else
        {
            // If no prefab fits, nearestRadius stays 0 and only prefabs with a radius within 0.01
            // of 0 qualify. For radii 3, 2, 2, 1 and a request of 2.5, the nearest radius is 2 and
            // one of the two radius-2 prefabs is picked.
            var nearestRadius = 0f;
            foreach (var circlePrefab in CircleObjectsPrefabs)
            {
                if (circlePrefab.Radius <= radius)
                {
                    nearestRadius = circlePrefab.Radius;
                    break;
                }
            }

            circlesWithRadius = CircleObjectsPrefabs.FindAll(o => Math.Abs(o.Radius - nearestRadius) < 0.01f);

        }
        
        if (circlesWithRadius.IsNullOrEmpty())
            return null;
        
        return circlesWithRadius[_random.Next(0, circlesWithRadius.Count)];

    }
    
    public CircleObject GetPrefab(float radiusMin, float radiusMax)
    {
        // The range is inclusive at both ends. This overload uses UnityEngine.Random rather than
        // the seeded generator.
        var circlesWithRadius = CircleObjectsPrefabs.FindAll(c => c.Radius >= radiusMin && c.Radius <= radiusMax);
        if (!circlesWithRadius.IsNullOrEmpty())
        {
            return circlesWithRadius[UnityEngine.Random.Range(0, circlesWithRadius.Count)];
        }

        return null;
    }
}
