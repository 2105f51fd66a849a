/*
 * Persistent component that relays Unity lifecycle callbacks to the game's event manager. Start is
 * relayed after a one-second delay and update every frame. Resolution changes are found by
 * comparing screen size each frame. Focus and pause both become one pause signal, and quit fires
 * on both application quit and destruction.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace VALSAFEN
{
    public class ApplicationEvents : MonoBehaviour
    {
        Vector2 prevScreenSize;

        private void Awake()
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            DOVirtual.DelayedCall(1f, () => { GM.EventManager.OnApplicationStart?.Invoke(); });
        }

        private void Update()
        {
            GM.EventManager.OnUpdate?.Invoke();

            Vector2 screen = new Vector2(Screen.width, Screen.height);
            // prevScreenSize starts at zero, so the first Update with a non-zero screen reports a
            // resolution change.
            if (prevScreenSize != screen)
            {
                prevScreenSize = screen;
                GM.UserConfigManager.OnResolutionChange?.Invoke();
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            // Losing focus is reported as pause true.
            GM.EventManager?.OnApplicationPause?.Invoke(!focus);
        }

        private void OnApplicationPause(bool pause)
        {
            GM.EventManager?.OnApplicationPause?.Invoke(pause);
        }

        private void OnApplicationQuit()
        {
            GM.EventManager?.OnApplicationQuit?.Invoke();
        }

        private void OnDestroy()
        {
            GM.EventManager?.OnApplicationQuit?.Invoke();
        }
    }
}
