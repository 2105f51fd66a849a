using System;
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;

public class UIInterestPointActivationForm : UIForm
{
    [AutoReference]
    public UITextView Header;
    [AutoReference]
    public UITextView Description;
    [AutoReference]
    public UIImageView Illustration;
    [AutoReference]
    public UIButton OkButton;
    
    InterestPoint _data;

    /// <summary>
    /// Each Show adds another OK listener, so after two shows one click adds the command twice.
    /// </summary>
    public void Show(InterestPoint data)
    {
        Show();
        _data = data;
        OkButton.onClick.AddListener(OnOkClick);
        Header?.SetID(_data.GetNameTagID());
        Illustration?.SetID(_data.Type.ID);
        Description?.SetID(_data.Type.EngageMessage_TagID);
    }

    void OnOkClick()
    {
        SM.GameLogic.AddCommand(new StartInterestPointCommand(_data));
        Hide();
    }
}
