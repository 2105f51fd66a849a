/*
 * Group view whose entries are UIItemSlot records, with no behaviour beyond the base group.
 */
namespace VALSAFEN.UI {
    public class UIItemSlotGroup : UIBaseGroupView<UIItemSlot> {
    }
}
