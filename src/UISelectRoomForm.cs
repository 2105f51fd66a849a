/*
 * Form that lists room types and hands the clicked one to the callback from the latest Show call,
 * then hides. The click handler is wired once in Awake.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LogicEngine;
using System;
using VALSAFEN;

public class UISelectRoomForm : UIForm
{
    public UIRoomTypeGroup RoomTypeGroup;
    Action<RoomType> _onComplete;

    public override void Awake()
    {
        base.Awake();

        RoomTypeGroup.OnClickItem += OnClickItem;
    }

    void OnClickItem(RoomType roomType)
    {
        _onComplete?.Invoke(roomType);
        Hide();
    }

    public void Show(List<RoomType> roomTypes, Action<RoomType> OnComplete)
    {
        Show();
        RoomTypeGroup?.CreateGroup(roomTypes);
        // The callback is stored after the group is built; a click is only expected once the form
        // is shown.
        _onComplete = OnComplete;
    }
}
