/*
 * Stores an item-group ID picked in the inspector and finds the matching group by ID in
 * GameData.ItemGroups; IDs() supplies the dropdown choices.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using Sirenix.OdinInspector;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    [Serializable]
    public class ItemGroupInspector
    {
        public long ID;
        public clItemGroup Data => GameData.ItemGroups.Find(data => data.ID == ID);
        public IList<ValueDropdownItem<long>> IDs()
        {
            ValueDropdownList<long> list = new ValueDropdownList<long>();
            // The item filters read -1 as everything except books and 0 as everything.
            list.Add("EVERYTHING EXEPT BOOKS", -1);
            list.Add("EVERYTHING", 0);
            foreach (var item in GameData.ItemGroups)
            {
                list.Add(item.EditorObjectName, item.ID);
            }
            return list;
        }
    }
}
