/*
 * Item list that keeps its views ordered by each item type's index in GameData.Items.
 */
namespace VALSAFEN.UI
{
    using LogicEngine;
    using System;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    public class UIItemsGroup : UIBaseGroupView<clItem>
    {
        public UIItemGroupTypesGroup ItemsFilter;

        public override void SortItems()
        {
            ViewsList = ViewsList.OrderBy(v => GameData.Items.IndexOf(v.Data.ItemType)).ToList();
            foreach (var view in ViewsList)
            {
                // Moving each view to the end in turn makes the hierarchy order match ViewsList.
                view.transform.SetAsLastSibling();
            }
        }
    }
}
