using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;

/// <summary>
/// Intro popup for a moral story. OK opens the choice form for the same story.
/// </summary>
public class UIMoralStoryActivationForm : UIForm
{
    [AutoReference] public UITextView Header;
    [AutoReference] public UITextView Description;
    [AutoReference] public UIImageView Illustration;
    [AutoReference] public UIButton OkButton;

    MoralStory _data;


    public void Show(MoralStory data)
    {
        Show();

        _data = data;
        // The listener is removed before it is added, so reusing one form instance keeps a single
        // handler.
        OkButton.onClick.RemoveListener(OnOkClick);
        OkButton.onClick.AddListener(OnOkClick);
        Header?.SetID(_data.GetNameTagID());
        Illustration?.SetID(_data.Type.ID );
    }

    void OnOkClick()
    {
        var moralStoryForm = VALSAFEN.GM.UIManager.CreateForm<UIMoralStoryForm>();
        moralStoryForm.Show(_data);
        // The choice form is created before this one hides, so the two forms overlap for a moment.
        Hide();
    }


}
