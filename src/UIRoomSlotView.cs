/*
 * Displays one spire room slot. When UsePos is set, Awake builds the slot's RoomSlot from the room
 * at the inspector-given Pos and binds it. InitData then shows either the built room's type or,
 * for an empty slot, the floor's build cost and the build button. Affordability comes from
 * SM.Game.Spire.
 */
using LogicEngine;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.UI;
using VALSAFEN;

public class UIRoomSlotView : UIBaseDataView<RoomSlot>
{
    public bool UsePos = true;
    public Vector2Int Pos;
    public UIRoomTypeView RoomTypeView;
    public UIButton BuildButton;
    public UIIntValueView Cost;
    public UIBaseElement CanNotPay;

    /// <summary>
    /// Converts the Unity grid position into the DoubleInt that Spire lookups take.
    /// </summary>
    DoubleInt _pos => new DoubleInt(Pos.x, Pos.y);

    public override void Awake()
    {
        base.Awake();

        if(UsePos)
        {
            // GetRoom may return a room or nothing; RoomSlot receives either, and InitData uses
            // RoomType == null to mean an empty slot.
            var data = new RoomSlot(SM.Game.Spire.GetRoom(_pos), _pos); 
            SetData(data, true);
        }    
    }

    public override void InitData()
    {
        base.InitData();

        if (Data is null)
            return;

        RoomTypeView?.SetData(Data.RoomType);
        RoomTypeView?.SetVisible(Data.RoomType != null);

        // Cost depends on the slot's floor, not on a room type, so it is computed even when a room
        // is already built.
        var cost = SM.Game.Spire.GetFloorCost(Data.Floor);

        Cost?.SetData(cost);
        // The cost and build button appear only for an empty slot; a built slot shows its
        // RoomTypeView instead.
        Cost?.SetVisible(Data.RoomType == null);
        BuildButton?.SetVisible(Data.RoomType == null);

        // The warning shows whenever the floor cost cannot be paid, whether or not the slot is
        // empty.
        CanNotPay?.SetVisible(SM.Game.Spire.CanPay(cost) == false);
    }
}
