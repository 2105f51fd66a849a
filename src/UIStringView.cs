/*
 * Data view that passes its string to an optional text view when its data is initialized.
 */
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStringView : UIBaseDataView<string>
{
    public UITextView TextView;

    public override void InitData()
    {
        base.InitData();
        TextView?.SetData(Data);
    }
}
