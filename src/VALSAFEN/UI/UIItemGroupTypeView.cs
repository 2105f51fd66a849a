/*
 * Shows an item group's icon, name and description, and builds a tooltip headed by its name. From
 * a list, it can pick the first group that has a sprite in the icon's texture set.
 */
using LogicEngine;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIItemGroupTypeView : UIBaseDataView<clItemGroup>
    {
        public UIImageView Icon;
        public UIBaseView Name;
        public UIBaseView Description;

        public override void InitData()
        {
            base.InitData();

            if (Data == null)
                return;

            Icon?.SetID(Data.ID);
            Name?.SetValue(Data?.Name);
            Description?.SetValue(Data?.Description);
        }

        /// <summary>
        /// Walks the list in order and displays the first group whose ID has a sprite. If none
        /// does, or no Icon is assigned, the view is hidden.
        /// </summary>
        public void SetData(List<clItemGroup> dataList)
        {
            if (Icon != null)
            {
                foreach (var data in dataList)
                {
                    if (Icon.GetTexturesSet().GetSprite(data.ID))
                    {
                        SetData(data, true);
                        Show();
                        return;
                    }
                }
            }

            Hide();
        }

        public override void OnTooltipShow(UIBaseTooltipTarget t)
        {
            base.OnTooltipShow(t);

            if (Data == null)
                return;

            Tooltip.SetData(new TextTooltip
            {
                HeaderID = Data.Name_TagID
            });
        }
    }
}
