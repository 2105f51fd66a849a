/*
 * Data view bound to a clItem that adds a durability-level setter to the base view.
 */
using LogicEngine;

namespace VALSAFEN.UI {
    public class UIDurabilityView : UIBaseDataView<clItem> {
        public void SetDurabilityLevel(long durabilityLevel) {
        }
    }
}
