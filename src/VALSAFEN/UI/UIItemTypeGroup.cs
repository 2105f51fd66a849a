/*
 * Lists every item type in GameData.Items, narrowed by the group selected in a linked
 * UIItemGroupTypesGroup. Selecting a group stores it and rebuilds the list from a copy of the
 * current data. IsItemVisible compares each type's Groups with that group.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    public class UIItemTypeGroup : UIBaseGroupView<clItemType>
    {
        public UIItemGroupTypesGroup ItemsFilter;
        public clItemGroup FilterGroup;
        private List<clItemGroup> itemGroupsAllowed = new List<clItemGroup>();

        public override void CreateDefaultGroup()
        {
            base.CreateDefaultGroup();
            // By default the list holds the whole item-type table.
            CreateGroup(GameData.Items);
        }

        public override void Init()
        {
            base.Init();
            if (ItemsFilter != null)
            {
                ItemsFilter.OnSelectItem += OnSelectItemGroup;
            }
            // Looks up each filter's ID among the item groups; an ID with no group adds null to
            // itemGroupsAllowed.
            foreach (var filter in Filters)
            {
                clItemGroup allowedGroup = GameData.ItemGroups.Find(group => group.ID == filter.ID);
                itemGroupsAllowed.Add(allowedGroup);
            }
        }

        private void OnSelectItemGroup(clItemGroup itemGroup)
        {
            // Does nothing until the list holds data.
            if (DataList.IsNullOrEmpty())
                return;
            FilterGroup = itemGroup;
            CreateGroup(new List<clItemType>(DataList));
        }

        public override bool IsItemVisible(clItemType data)
        {
            if (!base.IsItemVisible(data))
                return false;
            if (ItemsFilter != null && FilterGroup != null)
            {
                // 0 lets every type through, -1 every type outside the Books group, and any other
                // ID only the types that list that group.
                if (FilterGroup.ID == 0)
                    return true;
                if (FilterGroup.ID == -1)
                {
                    if (data.Groups.Contains(GameData.ItemGroups_Obj.Books))
                        return false;
                    return true;
                }
                else
                {
                    if (!data.Groups.Contains(FilterGroup))
                        return false;
                }
            }
            return true;
        }
    }
}
