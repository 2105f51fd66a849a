/*
 * Builds the item-group filter buttons and selects a starting group. CreateDefaultGroup turns the
 * configured ItemGroups entries into clItemGroup data, creates the views, selects
 * SelectedGroupInspector's ID and appends AllGroupTypeView. Other lists follow the selection
 * through OnSelectItem.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using Sirenix.OdinInspector;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    public class UIItemGroupTypesGroup : UIBaseGroupView<clItemGroup>
    {
        public List<ItemGroupInspector> ItemGroups = new List<ItemGroupInspector>();
        public ItemGroupInspector SelectedGroupInspector;
        public UIItemGroupTypeView AllGroupTypeView;

        public override void CreateDefaultGroup()
        {
            base.CreateDefaultGroup();
            List<clItemGroup> list = new List<clItemGroup>();
            if (ItemGroups != null)
            {
                foreach (var itemGroup in ItemGroups)
                {
                    // An ID that is not found in GameData.ItemGroups gets a placeholder group that
                    // carries only that ID and a fixed name tag, so every configured entry still
                    // gets a button.
                    clItemGroup item = GameData.ItemGroups.Find(r => r.ID == itemGroup.ID);
                    if (item == null)
                        item = new clItemGroup {ID = itemGroup.ID, Name_TagID = 7196811725886006663L};
                    if (item != null)
                        list.Add(item);
                }
            }
            else
            {
                list = new List<clItemGroup>(GameData.ItemGroups);  
            }
            CreateGroup(list);
            Select(SelectedGroupInspector.ID);
            if (AllGroupTypeView != null)
                ViewsList.Add(AllGroupTypeView);
        }

        public override void SortItems()
        {
            // Groups follow the order of filterIDs; an ID missing from that list has index -1 and
            // sorts first.
            DataList = DataList.OrderBy(v => filterIDs.IndexOf(v.ID)).ToList();
            base.SortItems();
        }

        public override bool IsItemVisible(clItemGroup data)
        {
            if (!base.IsItemVisible(data))
                return false;
            FilterData filter = Filters.Find(f => f.ID == data?.ID);
            // A group that has a filter entry is shown only while that filter is active; groups
            // without an entry stay visible.
            if (filter != null && !filter.Active)
                return false;
            return true;
        }

        public void Select(long ID)
        {
            clItemGroup data = DataList.Find(g => g.ID == ID);
            if (data != null)
            {
                Select(data);
            }
        }
    }
}
