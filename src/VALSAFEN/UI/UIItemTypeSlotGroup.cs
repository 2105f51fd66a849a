/*
 * Group view whose entries are UIItemTypeSlot records, adding nothing to the base group.
 */
namespace VALSAFEN.UI {
    public class UIItemTypeSlotGroup : UIBaseGroupView<UIItemTypeSlot> {
    }
}
