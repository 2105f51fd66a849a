/*
 * A tab page that can be shown or hidden and raises ShowEvent or HideEvent on each call.
 */
using UnityEngine;
using UnityEngine.Events;

namespace VALSAFEN.UI
{
    public class UITab : UIBaseElement
    {
        public CanvasGroup CanvasGroup;
        public UnityEvent ShowEvent;
        public UnityEvent HideEvent;
        public override void Show()
        {
            // With a CanvasGroup, the tab stays active and is hidden by zero alpha, no interaction
            // and zero scale. Without one, the base Show/Hide is used.
            if (CanvasGroup != null)
            {
                CanvasGroup.alpha = 1;
                CanvasGroup.interactable = true;
                CanvasGroup.transform.localScale = Vector3.one;
            }
            else
            {
                base.Show();
            }
            ShowEvent?.Invoke();
        }

        public override void Hide()
        {
            if (CanvasGroup != null)
            {
                CanvasGroup.alpha = 0;
                CanvasGroup.interactable = false;
                CanvasGroup.transform.localScale = Vector3.zero;
            }
            else
            {
                base.Hide();
            }
            HideEvent?.Invoke();
        }
    }
}
