/*
 * Group view specialised for RoomType items; all behaviour comes from UIBaseGroupView.
 */
using VALSAFEN.UI;
using LogicEngine;
using UnityEngine;
using VALSAFEN;

public class UIRoomTypeGroup : UIBaseGroupView<RoomType>
{
}
