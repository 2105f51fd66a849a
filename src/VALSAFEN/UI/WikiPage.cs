/*
 * Serializable wiki entry with a name, category, tag and nested sub-pages; the constructor leaves
 * SubCategories null.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class WikiPage
    {
        public string Name;
        public ECategory Category;
        public string Tag;
        /// <summary>
        /// Child pages of this page, which form a tree.
        /// </summary>
        public List<WikiPage> SubCategories;
        public WikiPage(string name, ECategory category, string tag)
        {
            Name = name;
            Category = category;
            Tag = tag;
        }
    }
}
