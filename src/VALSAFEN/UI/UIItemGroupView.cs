/*
 * Item group view that adds no behavior to the generic data view.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIItemGroupView : UIBaseDataView<clItemGroup>
    {
        public override void InitData()
        {
            base.InitData();
        }
    }
}
