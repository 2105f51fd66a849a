/*
 * Announces a room type with a button that closes the notification and opens that room's form,
 * which is looked up through UISpireForm.RoomFormsDict. The button listener is added in Init and
 * removed in Destroy, and the form is registered with DelayController.instance from Show until
 * Hide removes it.
 */
using LogicEngine;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.Events;

public class UINewRoomNotificationForm : UIForm
{
    public UIRoomTypeView RoomTypeView;
    public UIButton GoToRoomButton;

    private RoomType RoomType;

    public override void Init()
    {
        base.Init();

        if (GoToRoomButton)
        {
            GoToRoomButton.onClick.AddListener(GotoRoom);
        }
    }

    public override void Destroy()
    {
        if (GoToRoomButton)
        {
            GoToRoomButton.onClick.RemoveListener(GotoRoom);
        }

        base.Destroy();
    }

    public void Show(RoomType roomType)
    {
        RoomType = roomType;
        base.Show();

        RoomTypeView?.SetData(RoomType);
        DelayController.instance.AddDelay(this);
    }

    public override void Hide()
    {
        base.Hide();

        DelayController.instance.RemoveDelay(this);
    }

    private void GotoRoom()
    {
        Hide();
        GM.UIManager.CreateForm(UISpireForm.RoomFormsDict[RoomType])?.Show();
    }
}
