/*
 * Shows a poison trait through a nested trait view, plus its default duration. The duration panel
 * is hidden when that duration is zero.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIPoisonTraitView : UIBaseDataView<PoisonTrait>
    {
        public UITraitView TraitView;
        public GameObject DurationPanel;
        public UITextView Duration;

        public override void InitData()
        {
            base.InitData();

            TraitView?.SetData(Data, true);
            DurationPanel?.SetVisible(Data.DefaultDuration != 0);
            Duration?.SetValue(Data.DefaultDuration);
        }
    }
}
