/*
 * Shows a highlight element while the pointer is over this object. The element is hidden on Awake,
 * shown on pointer enter and hidden again on exit, and each step is skipped when no element is
 * set.
 */
using DeInspektor.Attributes;
using VALSAFEN;
using VALSAFEN.UI;
using UnityEngine;
using UnityEngine.EventSystems;


public class UIHighlightController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public UIBaseElement HighlightElement;

    void Awake()
    {
        HighlightElement?.Hide();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        HighlightElement?.Show();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HighlightElement?.Hide();
    }
}
