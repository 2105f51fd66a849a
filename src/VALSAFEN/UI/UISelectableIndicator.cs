/*
 * Indicator that registers with a UISelectableElement and shows or hides its Indicator and any
 * extra indicator elements to reflect selection. Init sets the starting state immediately from
 * Selectable.Selected, while SetSelected applies later changes without the immediate flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UISelectableIndicator : UIBaseElement
    {
        public UISelectableElement Selectable;
        public UIBaseElement Indicator;
        public List<UIBaseElement> AdditionalIndicators = new List<UIBaseElement>();

        public override void OnValidate()
        {
            base.OnValidate();
            // Drops empty list slots left in the inspector before the ForEach calls walk the list.
            AdditionalIndicators.RemoveAll(element => element == null);
        }
        public override void Init()
        {
            base.Init();
            if (Selectable != null)
            {
                Selectable?.AddIndicator(this);
                Indicator?.SetVisible(Selectable.Selected, true);
                AdditionalIndicators?.ForEach(element => element.SetVisible(Selectable.Selected, true));
            }
        }
        public void SetSelected(bool selected)
        {
            // A disabled component always turns its main indicator off, whatever state is passed
            // in.
            if (!enabled) selected = false;
            
            Indicator?.SetVisible(selected, false);
            AdditionalIndicators?.ForEach(element => element.SetVisible(Selectable.Selected, false));
        }
    }
}
