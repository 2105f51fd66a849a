/*
 * A serializable record of one item of a discovery card, kept by the asset's ID.
 */
using LogicEngine;
using System;

namespace VALSAFEN
{
    [Serializable]
    public class DiscoveryEntry
    {
        public long ID;
        public string Name;
        public string Type;
        public bool Discovered;
        public bool IsShown;
        [System.NonSerialized] private object _source;

        public override string ToString()
        {
            return "Discovery - " + Name;
        }

        public DiscoveryEntry()
        {

        }

        /// <summary>
        /// Name comes from ToString, unlike the card, which uses GetEditorName. Discovered and
        /// IsShown start false.
        /// </summary>
        public DiscoveryEntry(IAsset data)
        {
            ID = data.GetID();
            Name = data.ToString();
            Type = data.GetType().ToString();
            _source = data;
        }
    }
}
