/*
 * Shows TargetObject only while the pointer is over this object; Awake hides it so it starts
 * hidden.
 */
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIShowOnEnter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UIBaseElement TargetObject;

    private void Awake()
    {
        TargetObject?.Hide();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        TargetObject?.Show();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TargetObject?.Hide();        
    }
}
