/*
 * Swallows pointer input on its object. Each of the five handlers (click, down, enter, exit, up)
 * marks its event as used, so later handlers that check PointerEventData.used can ignore it, and
 * the class does nothing else.
 */
using UnityEngine.EventSystems;
public class UIBlockEvents : UnityEngine.MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler {
    public void OnPointerClick(PointerEventData eventData) {
        eventData.Use();
    }

    public void OnPointerDown(PointerEventData eventData) {
        eventData.Use();
    }

    public void OnPointerEnter(PointerEventData eventData) {
        eventData.Use();
    }

    public void OnPointerExit(PointerEventData eventData) {
        eventData.Use();
    }

    public void OnPointerUp(PointerEventData eventData) {
        eventData.Use();
    }
    
}
