/*
 * A serializable category that groups discovery cards under an icon and a visibility flag.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN
{
    [Serializable]
    public class DiscoveryCategory
    {
        public EDiscoveryCategory Category;
        public long TagID;
        public Sprite Icon;
        public bool Visible = false;

        /// <summary>
        /// Asks the discovery manager again on each access. The result is not cached.
        /// </summary>
        public List<DiscoveryCard> GetCards => GM.DiscoveryManager.GetCardsByCategory(this);

        public override string ToString()
        {
            return Category.ToString() ?? "";
        }
    }
}
