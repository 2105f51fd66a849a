/*
 * Replaces the system cursor with a custom one. It registers itself with the input manager, hides
 * the OS cursor on start, focus change and pause, plays a click effect on left or right presses,
 * and shows the OS cursor again on quit.
 */
using UnityEngine;

namespace VALSAFEN.UI
{
    public class CursorController : MonoBehaviour
    {
        public ParticleSystem ClickFX;

        private void Awake()
        {
            GM.InputManager.Cursor = this;
            Cursor.visible = false;
        }

        void Update()
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                OnMouseClick();
            }
        }

        void OnMouseClick()
        {
            ClickFX?.Play();
        }


        void OnApplicationFocus(bool focus)
        {
            Cursor.visible = false;
        }

        void OnApplicationQuit()
        {
            Cursor.visible = true;
        }

        private void OnApplicationPause(bool pause)
        {
            Cursor.visible = false;
        }


    }
}
