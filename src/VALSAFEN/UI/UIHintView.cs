/*
 * Defines a serializable name and description pair, plus a view that passes both strings straight
 * to its two text views.
 */
using UnityEngine;

namespace VALSAFEN.UI
{   
    [System.Serializable]
    public class HintData
    {
        public string Name;
        public string Description;
    }

    public class UIHintView : UIBaseDataView<HintData>
    {
        public UITextView Name;
        public UITextView Description;

        public override void InitData()
        {
            base.InitData();

            Name?.SetValue(Data.Name);
            Description?.SetValue(Data.Description);
        }
    }
}
