/*
 * Modal confirmation dialog that shows the RoomType about to be built through its nested
 * RoomTypeView.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using LogicEngine;

public class UIRoomTypeBuildConfirmationForm : UIModalDialogForm
{
    public UIRoomTypeView RoomTypeView;

    public void SetData(RoomType data)
    {
        RoomTypeView?.SetData(data);
    }
}
