/*
 * Lists item instances and narrows them to the group selected in a linked UIItemGroupTypesGroup.
 * Choosing a group stores it in FilterGroup and rebuilds the list from a copy of the current data.
 * IsItemVisible then checks each item's type groups against that group.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    public class UIInventoryItemsGroup : UIBaseGroupView<clItem>
    {
        public UIItemGroupTypesGroup ItemsFilter;
        public clItemGroup FilterGroup;

        public override void Init()
        {
            base.Init();
            if (ItemsFilter != null)
            {
                ItemsFilter.OnSelectItem += OnSelectItemGroup;
            }
        }

        public override void SortItems()
        {
            // Orders views by the item type's index in GameData.Items, then by durability from
            // highest to lowest, and reorders the transforms to match.
            ViewsList = ViewsList.OrderBy(v => GameData.Items.IndexOf(v.Data.ItemType)).ThenByDescending(v => v.Data.Durability).ToList();
            foreach (var view in ViewsList)
            {
                view.transform.SetAsLastSibling();
            }
        }

        public override void CreateGroup(List<clItem> dataList)
        {
            // Takes the filter's current selection, so a rebuild started from elsewhere still
            // applies it.
            FilterGroup = ItemsFilter?.SelectedData;
            base.CreateGroup(dataList);
        }

        private void OnSelectItemGroup(clItemGroup itemGroup)
        {
            if (DataList.IsNullOrEmpty())
                return;
            FilterGroup = itemGroup;
            CreateGroup(new List<clItem>(DataList));
        }

        public override bool IsItemVisible(clItem data)
        {
            if (!base.IsItemVisible(data))
                return false;
            if (ItemsFilter != null && FilterGroup != null)
            {
                // ID 0 shows all items and -1 shows all items outside the Books group. Any other
                // ID shows only items whose type lists that group.
                if (FilterGroup.ID == 0)
                    return true;
                if (FilterGroup.ID == -1)
                {
                    if (data.ItemType.Groups.Contains(GameData.ItemGroups_Obj.Books))
                        return false;
                    return true;
                }
                else
                {
                    if (!data.ItemType.Groups.Contains(FilterGroup))
                        return false;
                }
            }
            return true;
        }
    }
}
