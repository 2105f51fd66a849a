/*
 * Turns a right click on this object into a click of the assigned button by invoking its onClick
 * listeners; left and middle clicks do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerRightClick : MonoBehaviour, IPointerClickHandler
{
    public Button Button;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left) { }
        else if (eventData.button == PointerEventData.InputButton.Middle) { }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            Button?.onClick?.Invoke();
        }
    }
}
