/*
 * Asks the player to engage an interest point. Show fills the header, illustration and engage
 * message from the point and its type, and OK queues a start command for that point and closes the
 * form.
 */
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
    /// Each Show keeps a single OK listener, so one click adds the command once.
    /// </summary>
    public void Show(InterestPoint data)
    {
        Show();
        _data = data;
        OkButton.onClick.RemoveListener(OnOkClick);
        OkButton.onClick.AddListener(OnOkClick);
        Header?.SetID(_data.GetNameTagID());
        Illustration?.SetID(_data.Type.ID);
        Description?.SetID(_data.Type.EngageMessage_TagID);
    }

    void OnOkClick()
    {
        // Uses the point stored by the latest Show.
        SM.GameLogic.AddCommand(new StartInterestPointCommand(_data));
        Hide();
    }
}
