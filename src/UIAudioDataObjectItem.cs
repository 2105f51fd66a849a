/*
 * Shows an audio data object's name in the Name text, when Name is assigned.
 */
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIAudioDataObjectItem : UIBaseDataView<AudioDataObject>
{
    public UITextView Name;

    public override void InitData()
    {
        base.InitData();

        Name?.SetValue(Data.Name);
    }
}
