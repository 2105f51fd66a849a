/*
 * Displays a RoomType's name, description, icon and cost. It also sets a visual state and an
 * in-development marker. InitData fills these from the bound data and hides the cost once the type
 * is built. Tooltips use a MultiTextTooltip built from the type's tag IDs. SetRoomDisabled is
 * called by owners such as UIRoomView to suppress the cost display.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using VALSAFEN;

public class UIRoomTypeView : UIBaseDataView<RoomType>
{
    [AutoReference]
    public UITextView Name;

    [AutoReference]
    public UITextView Description;

    [AutoReference]
    public UIImageView Icon;

    [AutoReference]
    public UIIntValueView Cost;

    public UIBaseElement CanNotPay;
    [AutoReference]
    public UIVisualStateController VisualStateController;
    public UIBaseElement InDevelopment;

    bool _isDisabled;

    public override void InitData()
    {
        base.InitData();

        if (Data is null)
            return;

        // The icon is looked up by the room type's ID, while the texts use its tag IDs.
        Name?.SetID(Data.Name_TagID);
        Description?.SetID(Data.Description_TagID);
        Icon?.SetID(Data.ID);
        Cost?.SetData(Data.RoomCost);
        Cost?.SetVisible(Data.IsBuilt() == false);

        VisualStateController?.SetState(GetVisualState());
        // The marker shows when this room type is in the static disabled set held by UISpireForm.
        InDevelopment?.SetVisible(UISpireForm._disabledRooms.Contains(Data));
    }

    /// <summary>
    /// Maps built state to a state name that VisualStateController must know: built gives
    /// "Unlocked", anything else gives "Can be Unlocked".
    /// </summary>
    private string GetVisualState()
    {
        if (Data.IsBuilt())
            return "Unlocked";

        return "Can be Unlocked";
    }

    public override void OnTooltipShow(UIBaseTooltipTarget t)
    {
        base.OnTooltipShow(t);

        if (Data is null)
            return;

        Tooltip.SetData(new MultiTextTooltip
        {
            HeaderID = Data.Name_TagID,
            DescriptionID = Data.Description_TagID,
            ShiftID = Data.TooltipDescription_TagID,
        });
    }

    /// <summary>
    /// Disabling hides the cost; passing false only records the flag and does not show the cost
    /// again.
    /// </summary>
    public void SetRoomDisabled(bool disabled)
    {
        _isDisabled = disabled;
        if(_isDisabled)
        {
            Cost?.Hide();
        }
    }
}
