/*
 * Shows a speech line's text from its Male_TagID tag; InitData expects Data to be set.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UISpeechLineView : UIBaseDataView<SpeechLine>
{
    [AutoReference] public UITextView Text;

    public override void InitData()
    {
        base.InitData();

        Text?.SetID(Data.Male_TagID);
    }
}
