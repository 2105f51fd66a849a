/*
 * Declares a group view over Orangerie slots that adds nothing to its base.
 */
using VALSAFEN.UI;

public class UIOrangerieSlotGroup : UIBaseGroupView<OrangerieSlot>
{
}
