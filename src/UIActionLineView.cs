/*
 * Displays one action line as localized text looked up from its line ID.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

public class UIActionLineView : UIBaseDataView<ActionLine>
{
    [AutoReference]
    public UITextView Text;

    public override void SetData(object data)
    {
        // Any argument that is not an ActionLine, including null, hides the view instead of
        // setting data.
        if(data is ActionLine actionLine)
        {
            SetData(actionLine);
            return;
        }

        Hide();
    }

    public override void InitData()
    {
        base.InitData();

        Text.SetID(Data.GetLineID());
    }
}
