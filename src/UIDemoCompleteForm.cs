/*
 * Form whose Hide also creates and shows a feedback form, so closing it leads straight to
 * feedback.
 */
using VALSAFEN;
using VALSAFEN.UI;

public class UIDemoCompleteForm : UIForm
{
    public override void Hide()
    {
        base.Hide();

        GM.UIManager.CreateForm<UIFeedbackForm>(null).Show();
    }
}
