/*
 * Displays a built BaseRoom by forwarding its Type to a nested UIRoomTypeView. Disabling the room
 * hides that nested view's cost.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using VALSAFEN;

public class UIRoomView : UIBaseDataView<BaseRoom>
{
    [AutoReference] public UIRoomTypeView RoomTypeView;
    bool _isDisabled;

    public override void InitData()
    {
        base.InitData();

        if (Data is null)
            return;

        RoomTypeView?.SetData(Data.Type);
    }

    /// <summary>
    /// Like UIRoomTypeView.SetRoomDisabled, false only records the flag; nothing is re-shown.
    /// </summary>
    public void SetRoomDisabled(bool disabled)
    {
        _isDisabled = disabled;
        if (_isDisabled)
        {
            // Both links are null-checked, so a missing RoomTypeView or Cost is skipped.
            RoomTypeView?.Cost?.Hide();
        }
    }
}
