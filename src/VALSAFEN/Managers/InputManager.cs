using System;
using System.Linq;
using LogicEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using VALSAFEN.Map;
using VALSAFEN.UI;
using Object = UnityEngine.Object;

namespace VALSAFEN.Managers
{
    /// <summary>
    /// Reads Unity's Input once a frame (on GM.EventManager.OnUpdate) and passes it on as events:
    /// keys (mouse buttons included) pressed and released, mouse buttons pressed, held and
    /// released, the map hex under the cursor and the UI object the pointer enters. The event
    /// system with its input module is made here and survives scene loads.
    /// </summary>
    public class InputManager
    {
        public Action<KeyCode> OnKeyPress;
        public Action<KeyCode> OnKeyRelease;
        /// <summary>
        /// A mouse button went down (KeyCode.Mouse0 to Mouse2).
        /// </summary>
        public Action<KeyCode> OnMouseClick;
        /// <summary>
        /// A mouse button is down this frame.
        /// </summary>
        public Action<KeyCode> OnMouseHold;
        /// <summary>
        /// A mouse button came up, ending a click.
        /// </summary>
        public Action<KeyCode> OnPointerClick;
        public Action<HexCoord> OnEnterCoord;
        public Action<HexCoord> OnExitCoord;
        public Action<GameObject> OnEnterUI;
        public Action OnUpdate;

        public CursorController Cursor { get; set; }
        public CursorAdditionalInfo CursorAdditionalInfo { get; set; }

        /// <summary>
        /// Map hex under the cursor, as of the last frame with a map view.
        /// </summary>
        public HexCoord CurrentCoord { get; private set; }

        private static readonly KeyCode[] KeyCodes = ((KeyCode[])Enum.GetValues(typeof(KeyCode)))
            .Where(keyCode => keyCode != KeyCode.None).Distinct().ToArray();

        private static readonly KeyCode[] MouseButtons = { KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.Mouse2 };

        private StandaloneInputModuleV2 _inputModule;
        private bool _hasCoord;

        public InputManager()
        {
            GM.EventManager.OnUpdate += Update;
        }

        public StandaloneInputModuleV2 CurrentInput
        {
            get
            {
                if (_inputModule == null)
                {
                    var eventSystemObject = new GameObject("EventSystem");
                    Object.DontDestroyOnLoad(eventSystemObject);
                    eventSystemObject.AddComponent<EventSystem>();
                    _inputModule = eventSystemObject.AddComponent<StandaloneInputModuleV2>();
                    _inputModule.OnPointerEnter += gameObject => OnEnterUI?.Invoke(gameObject);
                }

                return _inputModule;
            }
        }

        public bool IsOverUI => EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();

        /// <summary>
        /// The UI object under the pointer, or null.
        /// </summary>
        public GameObject IsOverGameObject => CurrentInput.GameObjectUnderPointer();

        /// <summary>
        /// True when the object under the pointer belongs to a form of this type.
        /// </summary>
        public bool IsOverForm(Type formType)
        {
            var overObject = IsOverGameObject;
            if (overObject == null)
            {
                return false;
            }

            for (var current = overObject.transform; current != null; current = current.parent)
            {
                if (current.GetComponent(formType) != null)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsHolding(KeyCode keyCode)
        {
            return Input.GetKey(keyCode);
        }

        /// <summary>
        /// The mouse position in the local space of the UI canvas.
        /// </summary>
        public Vector2 UIMousePos
        {
            get
            {
                var canvas = GM.UIManager.Canvas;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition,
                    canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, out var position);
                return position;
            }
        }

        private void Update()
        {
            // Made on the first frame, so the pointer events reach OnEnterUI from then on.
            _ = CurrentInput;

            OnUpdate?.Invoke();

            foreach (var keyCode in KeyCodes)
            {
                if (Input.GetKeyDown(keyCode))
                {
                    OnKeyPress?.Invoke(keyCode);
                }

                if (Input.GetKeyUp(keyCode))
                {
                    OnKeyRelease?.Invoke(keyCode);
                }
            }

            for (int button = 0; button < MouseButtons.Length; button++)
            {
                if (Input.GetMouseButtonDown(button))
                {
                    OnMouseClick?.Invoke(MouseButtons[button]);
                }

                if (Input.GetMouseButton(button))
                {
                    OnMouseHold?.Invoke(MouseButtons[button]);
                }

                if (Input.GetMouseButtonUp(button))
                {
                    OnPointerClick?.Invoke(MouseButtons[button]);
                }
            }

            UpdateCoord();
        }

        /// <summary>
        /// The hex under the cursor needs a map view and its UI map camera; without them no hex
        /// events are raised.
        /// </summary>
        private void UpdateCoord()
        {
            if (GM.MapManager == null || GM.MapManager.HexMapView == null || MapCameraManager.UIMapCamera == null)
            {
                return;
            }

            var coord = GM.MapManager.CursorMapPos;
            if (_hasCoord && coord.Equals(CurrentCoord))
            {
                return;
            }

            if (_hasCoord)
            {
                OnExitCoord?.Invoke(CurrentCoord);
            }

            CurrentCoord = coord;
            _hasCoord = true;
            OnEnterCoord?.Invoke(coord);
        }
    }
}
