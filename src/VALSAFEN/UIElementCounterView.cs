/*
 * Shows an element with its current and maximum counters, passing each value to a
 * UIObservableIntView.
 */
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN
{
    public class UIElementCounterView : UIBaseDataView<ElementCounter>
    {
        public UIElementView ElementView;
        public UIObservableIntView CurrentValue;
        public UIObservableIntView MaxValue;

        public override void InitData()
        {
            base.InitData();
            ElementView?.SetData(Data.Element, true);
            CurrentValue?.SetData(Data.CurrentVal);
            MaxValue?.SetData(Data.MaxVal);
        }
    }
}
