/*
 * Hides a panel when the left or right mouse button is clicked outside it. Awake subscribes to the
 * input manager's click event, each click runs a hit test, and OnDestroy unsubscribes. Hiding goes
 * through the attached UIBaseElement if there is one; otherwise the GameObject is deactivated.
 */
namespace VALSAFEN.UI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class UIHideIfClickOutside : MonoBehaviour
    {
        public bool Enabled = true;
        public UIBaseElement UIElement;
        /// <summary>
        /// In the editor, fills an empty UIElement from the same GameObject.
        /// </summary>
        private void OnValidate()
        {
            if (UIElement == null)
            {
                UIElement = GetComponent<UIBaseElement>();
            }
        }

        void Awake()
        {
            if (Enabled)
            {
                GM.InputManager.OnMouseClick += OnMouseClick;
            }
        }

        private void OnMouseClick(KeyCode keyCode)
        {
            if (!Enabled)
                return;

            if (keyCode == KeyCode.Mouse0 || keyCode == KeyCode.Mouse1)
            {
                CheckHide();
            }
        }

        private void CheckHide()
        {
            if (!Enabled)
                return;
            RectTransform panelRectTransform = GetComponent<RectTransform>();
            GameObject obj = GM.InputManager?.CurrentInput?.GameObjectUnderPointer();
            // If the pointer is over a UI object, the click counts as inside only when that object
            // is this panel or one of its descendants. Otherwise the mouse position is tested
            // against this panel's rectangle using the main camera.
            if ((EventSystem.current?.IsPointerOverGameObject() ?? false) && obj != null)
            {
                if (!obj.transform.IsChildOf(this.gameObject.transform))
                {
                    Hide();
                }
            }
            else if (panelRectTransform != null && !RectTransformUtility.RectangleContainsScreenPoint(panelRectTransform, Input.mousePosition, Camera.main))
            {
                Hide();
            }
        }

        private void Hide()
        {
            if(UIElement != null)
            {
                UIElement.Hide();
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            GM.InputManager.OnMouseClick -= OnMouseClick;
        }
    }
}
