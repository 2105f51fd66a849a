/*
 * A serializable record of a discoverable asset and the entries shown for it. Only the ID, name,
 * type string, flags and entry list are stored. The asset itself is found again through Source.
 * Each entry is keyed by asset ID. The Discovered and IsShown flags track reveal and viewing
 * state, and changes set DiscoveryManager.IsDirty.
 */
using System;
using System.Collections.Generic;
using LogicEngine;

namespace VALSAFEN
{
    [Serializable]
    public class DiscoveryCard
    {
        public long ID;
        public string Name;
        public string Type;
        public bool Discovered;
        public bool IsShown;

        /// <summary>
        /// The asset passed to the constructor is excluded from serialization.
        /// </summary>
        [NonSerialized]
        private object _source;
        public List<DiscoveryEntry> DiscoveryEntries = new List<DiscoveryEntry>();
        /// <summary>
        /// Builds a new object on each access. Entries are matched by its ID of -1, not by
        /// reference.
        /// </summary>
        public static IAsset Lore => new DiscoverableObject("Lore", -1);

        public override string ToString()
        {
            return "Discovery Card - " + Name;
        }

        /// <summary>
        /// Searches the lists in a fixed order: creatures, biomes, location types, dangers,
        /// condition tokens, then items. The first list holding the ID wins. Subclasses narrow the
        /// search to one list.
        /// </summary>
        public virtual IAsset Source
        {
            get
            {
                IAsset asset = null;
                asset ??= GameData.Creatures.Find(type => type.ID == ID);
                asset ??= GameData.Biomes.Find(type => type.ID == ID);
                asset ??= GameData.LocationTypes.Find(type => type.ID == ID);
                asset ??= GameData.Dangers.Find(type => type.ID == ID);
                asset ??= GameData.ConditionTokens.Find(type => type.ID == ID);
                asset ??= GameData.Items.Find(type => type.ID == ID);

                return asset;
            }
        }

        /// <summary>
        /// The identity fields are set before Init, so overridden CreateEntries methods can already
        /// resolve Source by ID.
        /// </summary>
        public DiscoveryCard(IAsset data)
        {
            ID = data.GetID();
            Name = data.GetEditorName();
            Type = data.GetType().ToString();
            _source = data;

            Init();
        }

        /// <summary>
        /// If the asset has no entry, null is passed to the discovery manager.
        /// </summary>
        public void RevealEntry(IAsset asset)
        {
            var entry = GetEntry(asset);
            GM.DiscoveryManager.RevealEntry(this, entry);
        }

        public List<DiscoveryEntry> GetEntries(IAsset asset)
        {
            return GetEntries(asset.GetID());
        }

        public List<DiscoveryEntry> GetEntries(long id)
        {
            return DiscoveryEntries.FindAll(entry => entry.ID == id);
        }

        public DiscoveryEntry GetEntry(long id)
        {
            return DiscoveryEntries.Find(entry => entry.ID == id);
        }

        /// <summary>
        /// Returns null, and adds nothing, for a null asset or an ID already present. A non-null
        /// result means a new entry was added.
        /// </summary>
        public DiscoveryEntry AddEntry(IAsset asset)
        {
            if (asset == null)
            {
                return null;
            }

            if (GetEntry(asset) != null)
            {
                return null;
            }

            var entry = new DiscoveryEntry(asset);
            DiscoveryEntries.Add(entry);
            return entry;
        }

        /// <summary>
        /// True when at least one entry is discovered but not yet shown to the user.
        /// </summary>
        public bool HasNewEntries => DiscoveryEntries?.Find(entry => entry.Discovered && !entry.IsShown) != null;

        public void UserSeenCard()
        {
            IsShown = true;
            DiscoveryManager.IsDirty = true;
        }

        /// <summary>
        /// Only discovered entries are marked shown. Undiscovered ones stay new for later.
        /// </summary>
        public void UserSawAllEntries()
        {
            foreach(var entry in DiscoveryEntries)
            {
                if(entry.Discovered && !entry.IsShown)
                {
                    entry.IsShown = true;
                }
            }

            DiscoveryManager.IsDirty = true;
        }

        public DiscoveryEntry GetEntry(IAsset asset)
        {
            return GetEntry(asset.GetID());
        }

        public void RevealEntry(DiscoveryEntry entry)
        {
            GM.DiscoveryManager.RevealEntry(this, entry);
        }

        public virtual void Init()
        {
            CreateEntries();
        }

        public virtual void CreateEntries()
        {

        }
    }
}
