/*
 * Group view specialised for BaseRoom items; all behaviour comes from UIBaseGroupView.
 */
using LogicEngine;
using VALSAFEN.UI;

public class UIRoomGroup : UIBaseGroupView<BaseRoom>
{

}
