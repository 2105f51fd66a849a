/*
 * Displays one story line's speech text, looked up from the line's own line ID.
 */
using LogicEngine;
using VALSAFEN.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStoryLineView : UIBaseDataView<StoryLine>
{
    [AutoReference]
    public UITextView Speech;

    public override void SetData(object data)
    {
        if (data is StoryLine sl)
        {
            SetData(sl, true);
        }
        else
        {
            // Any data that is not a StoryLine hides the view instead of binding it.
            Hide();
        }
    }

    public override void InitData()
    {
        base.InitData();
        Speech.SetID(Data.GetLineID());
    }
}
