/*
 * Serializable record pairing a display name and active flag with an ID hidden from the inspector.
 */
using UnityEngine;
using System;

namespace VALSAFEN.UI
{
    [Serializable]
    public class FilterData
    {
        public bool Active;
        public string Name;
        [HideInInspector]
        public long ID;

        public FilterData(long id, string name)
        {
            ID = id;
            Name = name;
        }
    }
}
