/*
 * Shows one discovery entry and toggles its parts by whether the entry is discovered. The cover
 * and the show-list appear for undiscovered entries, and the hide-list appears for discovered
 * ones. Each update hides the first-time indicator.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN
{
    using VALSAFEN.UI;

    public class UIDiscoveryEntryView : UIBaseDataView<DiscoveryEntry>
    {
        public UIBaseElement NotDiscoveredCover;
        public List<GameObject> HideIfNotDiscoveredList = new List<GameObject>();
        public List<GameObject> ShowIfNotDiscoveredList = new List<GameObject>();

        public UIBaseElement FirstTimeShowIndicator;

        public override void InitData()
        {
            base.InitData();
            // With no entry, nothing is toggled, so the previous state remains.
            if (Data == null)
            {
                return;
            }

            NotDiscoveredCover?.SetVisible(!Data.Discovered, false);
            FirstTimeShowIndicator?.Hide();

            HideIfNotDiscoveredList?.ForEach(o => o.SetVisible(Data.Discovered));
            ShowIfNotDiscoveredList?.ForEach(o => o.SetVisible(!Data.Discovered));
        }
    }
}
