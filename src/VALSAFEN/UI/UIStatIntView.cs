/*
 * Shows an integer stat as its stat type, displayed by a nested type view, beside its numeric
 * value.
 */
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIStatIntView : UIBaseDataView<StatInt>
    {
        public UIStatTypeView StatTypeView;
        public UITextView ValueView;

        public override void InitData()
        {
            base.InitData();
            
            StatTypeView?.SetData(Data.Type, true);
            ValueView?.SetValue(Data.Value);
        }
    }
}
