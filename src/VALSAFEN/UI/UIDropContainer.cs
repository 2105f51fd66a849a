/*
 * Drop target that passes each drop on it, together with itself, to the drag-and-drop manager, and
 * exposes Data and DataList for it.
 */
using UnityEngine.EventSystems;

namespace VALSAFEN.UI {
    public class UIDropContainer : UISelectableElement, IDropHandler {
        public IData Data;
        public IDataList DataList;

        public void OnDrop(PointerEventData eventData) {
            GM.DragNDropManager.OnDrop(eventData, this);
        }
    }
}
