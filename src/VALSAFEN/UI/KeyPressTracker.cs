/*
 * Relays global key press and release events to inspector-assigned UnityEvents, firing them only
 * for the single KeyCode configured on this element.
 */
using UnityEngine;
using UnityEngine.Events;

namespace VALSAFEN.UI
{
    public class KeyPressTracker : UIBaseElement
    {
        public KeyCode KeyCode;

        public UnityEvent KeyPressAction;
        public UnityEvent KeyReleaseAction;

        public override void Init()
        {
            base.Init();
            // These subscriptions are removed in Destroy, and each Init call adds another handler
            // pair, so Init and Destroy have to stay paired.
            GM.InputManager.OnKeyPress += OnKeyPress;
            GM.InputManager.OnKeyRelease += OnKeyRelease;
        }

        private void OnKeyRelease(KeyCode keyCode)
        {
            if (KeyCode == keyCode)
                KeyReleaseAction?.Invoke();
        }
        private void OnKeyPress(KeyCode keyCode)
        {
            if (KeyCode == keyCode)
                KeyPressAction?.Invoke();
        }

        public override void Destroy()
        {
            base.Destroy();
            GM.InputManager.OnKeyPress -= OnKeyPress;
            GM.InputManager.OnKeyRelease -= OnKeyRelease;
        }
    }
}
