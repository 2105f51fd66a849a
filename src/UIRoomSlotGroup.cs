/*
 * Group view specialised for RoomSlot items; all behaviour comes from UIBaseGroupView.
 */
using VALSAFEN.UI;

public class UIRoomSlotGroup : UIBaseGroupView<RoomSlot>
{

}
