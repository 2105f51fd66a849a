using UnityEngine.EventSystems;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Opens the tooltip while the pointer is over the object; a disabled target shows none.
    /// </summary>
    public class UITooltipTarget : UIBaseTooltipTarget, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!enabled)
            {
                return;
            }

            ShowTooltip();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            HideTooltip();
        }
    }
}
