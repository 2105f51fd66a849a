/*
 * Serializable record pairing an area's bounding box with the game objects assigned to it,
 * starting with none.
 */
using System.Collections.Generic;
using DeInspektor.Attributes;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.Map
{
    [System.Serializable]
    public class MapAreaData
    {
        public Bounds Bounds;
        public List<GameObject> Objects = new List<GameObject>();

        public MapAreaData(Bounds bounds)
        {
            Bounds = bounds;
        }
    }
}
