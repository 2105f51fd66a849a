/*
 * Groups element costs and keeps them in the order of GameData.Elements. The comparison is
 * installed when the group is created, and the items are sorted again after each add and each
 * remove.
 */
using System;
using System.Collections.Generic;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIElementCostGroup : UIBaseGroupView<ElementCost>
    {
        public override void CreateGroup(List<ElementCost> dataList)
        {
            base.CreateGroup(dataList);
            SortingComparison = GetSortingComparison;
            SortItems();
        }

        public override UIBaseDataView<ElementCost> AddItem(ElementCost data)
        {
            var view = base.AddItem(data);
            SortItems();
            return view;
        }

        public override bool RemoveItem(ElementCost data)
        {
            var success =  base.RemoveItem(data);
            SortItems();
            return success;
        }

        /// <summary>
        /// Orders by position in GameData.Elements; for example, indexes 3 and 1 give 2, which
        /// places the first cost after the second.
        /// </summary>
        private int GetSortingComparison(ElementCost x, ElementCost y)
        {
            var xIndex = GameData.Elements.IndexOf(x.Element);
            var yIndex = GameData.Elements.IndexOf(y.Element);
            return xIndex - yIndex;
        }

        public override void SortItems()
        {
            base.SortItems();
        }
    }
}
