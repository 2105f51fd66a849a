/*
 * Forwards the begin, move and end events of non-right-button drags on this object to the global
 * drag-and-drop manager. Right-button drags are dropped at every stage, so the manager never
 * receives them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VALSAFEN.UI {
    public class UIDraggable : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
        public void OnBeginDrag(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Right) {
                return;
            }
            GM.DragNDropManager.OnBeginDrag(eventData);
        }

        public void OnDrag(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Right) {
                return;
            }
            GM.DragNDropManager.OnDrag(eventData);
        }

        public void OnEndDrag(PointerEventData eventData) {
            if (eventData.button == PointerEventData.InputButton.Right) {
                return;
            }
            GM.DragNDropManager.OnEndDrag(eventData);
        }
    }
}
