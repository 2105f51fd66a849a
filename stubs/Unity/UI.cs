// Stands in for Unity UI (UnityEngine.UI and the canvas types in UnityEngine): components that keep their state and raise their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public bool pixelPerfect { get; set; }

        // No layout pass runs here, so there is nothing to bring up to date.
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        Material[] m_Materials = new Material[1];
        public Mesh mesh { get; private set; }
        public void SetAlpha(float alpha) => m_Color.a = alpha;
        public void SetMaterial(Material material, int index) { if (index >= m_Materials.Length) Array.Resize(ref m_Materials, index + 1); m_Materials[index] = material; }
        /// <summary>
        /// The texture argument is ignored, and only the material goes into slot 0. Unity's
        /// renderer also takes the texture.
        /// </summary>
        public void SetMaterial(Material material, Texture texture) => SetMaterial(material, 0);
        public void SetMesh(Mesh mesh) => this.mesh = mesh;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [Flags]
    public enum DrivenTransformProperties { AnchoredPosition = 1, Anchors = 2, Pivot = 4 }

    // Records which properties a layout drives; the stand-in only keeps the list.
    public struct DrivenRectTransformTracker
    {
        List<(Object driver, RectTransform rect, DrivenTransformProperties props)> m_Tracked;

        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
        {
            if (m_Tracked == null) m_Tracked = new List<(Object, RectTransform, DrivenTransformProperties)>();
            m_Tracked.Add((driver, rectTransform, drivenProperties));
        }

        public void Clear() => m_Tracked?.Clear();
    }

    public static class RectTransformUtility
    {
        // Where a screen point meets the rectangle's plane; with no camera the screen is the world (overlay canvas).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // With no camera, the screen point is returned with z 0 and the rectangle's plane is
            // never used. Unity casts a forward ray from the screen point onto that plane instead,
            // so results differ for a rectangle that is moved in z or tilted.
            worldPoint = screenPoint;
            if (cam == null) return true;
            var ray = cam.ScreenPointToRay(screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            if (!plane.Raycast(ray, out float enter))
            {
                if (Mathf.Approximately(Vector3.Dot(ray.direction, plane.normal), 0f)) return false;
                worldPoint = ray.GetPoint(enter);
                return false;
            }
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);
    }

}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;

        public static Material defaultGraphicMaterial { get; } = new Material { name = "UI" };

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => m_Material != null ? m_Material : defaultMaterial; set => m_Material = value; }
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type { Sliced = 1, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
        public enum Origin90 { BottomLeft = 0, TopLeft = 1, TopRight = 2, BottomRight = 3 }
        public enum Origin180 { Bottom = 0, Left = 1, Top = 2, Right = 3 }
        public enum Origin360 { Bottom = 0, Right = 1, Top = 2, Left = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] bool m_FillClockwise = true;
        [SerializeField] int m_FillOrigin;
        Sprite m_OverrideSprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
        public Type type { get => m_Type; set => m_Type = value; }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public bool fillClockwise { get => m_FillClockwise; set => m_FillClockwise = value; }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
        public float alphaHitTestMinimumThreshold { get; set; }
        /// <summary>
        /// The reference pixels per unit is fixed at 100 here. Unity takes it from the canvas,
        /// where 100 is only the default.
        /// </summary>
        public float pixelsPerUnit => overrideSprite != null ? overrideSprite.pixelsPerUnit / 100f : 1f;

        public void SetNativeSize()
        {
            var s = overrideSprite;
            if (s == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(s.rect.width / pixelsPerUnit, s.rect.height / pixelsPerUnit);
        }

        /// <summary>
        /// No texture alpha is read. Any positive threshold passes whenever a sprite is set, where
        /// Unity compares the sprite's alpha under the point with the threshold.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => alphaHitTestMinimumThreshold <= 0f || overrideSprite != null;
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                // A control that stops taking input gives up the selection.
                var events = EventSystem.current;
                if (!value && events != null && events.currentSelectedGameObject == gameObject) events.SetSelectedGameObject(null);
            }
        }

        // Interactable only if every CanvasGroup above allows it (up to one that ignores its parents).
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return true;
                }
            return true;
        }

        // A left press selects the control.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable()) EventSystem.current?.SetSelectedGameObject(gameObject);
        }

        // No highlight or pressed look is drawn, so the rest of the pointer's moves change nothing.
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
    }

    /// <summary>
    /// Only a pointer click presses this button. It does not handle submit events as Unity's Button
    /// does, so a submit on the selected button never raises onClick.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // A left click on an active, interactable button raises onClick.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] ToggleGroup m_Group;
        [SerializeField] bool m_IsOn;
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        // The toggle is one of its group's while it is enabled.
        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_Group != null) m_Group.Join(this);
        }

        protected override void OnDisable()
        {
            if (m_Group != null) m_Group.Leave(this);
            base.OnDisable();
        }

        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            bool grouped = m_Group != null && m_Group.isActiveAndEnabled && m_Group.Has(this);
            // In a group that may not be left with none on, the one that is on cannot be turned off.
            if (!value && grouped && !m_Group.m_AllowSwitchOff && !m_Group.AnyOnBesides(this)) return;
            m_IsOn = value;
            if (value && grouped) m_Group.TurnOffAllBut(this, notify);
            // The alpha is set at once on the renderer. Unity fades the graphic with
            // CrossFadeAlpha, over a short time unless the toggle's transition is none.
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        // A left click flips an active, interactable toggle.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    /// <summary>Toggles that name this group in their m_Group: at most one of them is on, and unless m_AllowSwitchOff one is.</summary>
    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] internal bool m_AllowSwitchOff;
        readonly List<Toggle> m_Members = new List<Toggle>();

        internal bool Has(Toggle toggle) => m_Members.Contains(toggle);
        internal bool AnyOnBesides(Toggle toggle) => m_Members.Any(t => t != toggle && t.isOn);

        internal void Join(Toggle toggle)
        {
            if (!m_Members.Contains(toggle)) m_Members.Add(toggle);
            if (toggle.isOn && isActiveAndEnabled) TurnOffAllBut(toggle, true);
        }

        internal void Leave(Toggle toggle) => m_Members.Remove(toggle);

        internal void TurnOffAllBut(Toggle toggle, bool notify)
        {
            foreach (var t in m_Members.ToArray())
                if (t != toggle)
                {
                    if (notify) t.isOn = false;
                    else t.SetIsOnWithoutNotify(false);
                }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            TurnOneOn();
        }

        protected override void Start()
        {
            base.Start();
            TurnOneOn();
        }

        void TurnOneOn()
        {
            if (!m_AllowSwitchOff && m_Members.Count > 0 && !m_Members.Any(t => t.isOn)) m_Members[0].isOn = true;
        }
    }

    public class Slider : Selectable, IDragHandler
    {

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] RectTransform m_FillRect;
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect { get => m_FillRect; set => m_FillRect = value; }
        public float minValue { get => m_MinValue; set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); } }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public virtual float value
        {
            get => wholeNumbers ? Mathf.Round(m_Value) : m_Value;
            set => Set(value);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            return wholeNumbers ? Mathf.Round(v) : v;
        }

        /// <summary>
        /// Only the value and the callback change here. Unity also moves fillRect's anchors to
        /// match the value, while this stub only stores fillRect and never positions it.
        /// </summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
        }

        /// <summary>
        /// Dragging does nothing here. Unity moves the value to follow the pointer along the
        /// slider.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    public class Scrollbar : Selectable
    {

        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float value
        {
            get
            {
                float v = m_Value;
                if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return v;
            }
            set => Set(value);
        }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        void Set(float input, bool sendCallback = true)
        {
            float old = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (old == value) return;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        /// <summary>
        /// The scrollbars only receive the position in normalizedPosition. Nothing listens to their
        /// onValueChanged, so moving a scrollbar does not scroll, unlike Unity, where the
        /// ScrollRect follows its scrollbars.
        /// </summary>
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }

        // No layout pass: the position is kept as given and mirrored to the scrollbars.
        public Vector2 normalizedPosition
        {
            get => m_NormalizedPosition;
            set
            {
                if (m_NormalizedPosition == value) return;
                m_NormalizedPosition = value;
                if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(value.x);
                if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(value.y);
                // Listeners are called at once from the setter. Unity raises onValueChanged in
                // LateUpdate, after the content has actually moved.
                m_OnValueChanged.Invoke(value);
            }
        }
        public float verticalNormalizedPosition { get => m_NormalizedPosition.y; set => normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }

        /// <summary>
        /// Scroll-wheel and drag input change nothing here. Unity moves the content and
        /// normalizedPosition with them.
        /// </summary>
        public virtual void OnScroll(PointerEventData data) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        protected DrivenRectTransformTracker m_Tracker;

        public virtual void CalculateLayoutInputHorizontal() { }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected override void OnEnable()
        {
            base.OnEnable();
            SetDirty();
        }

        protected override void OnDisable()
        {
            m_Tracker.Clear();
            base.OnDisable();
        }

        /// <summary>
        /// The body is empty, so enabling a layout group never causes a layout. Unity marks the
        /// rect for a layout rebuild.
        /// </summary>
        protected void SetDirty() { }
    }

    public class ContentSizeFitter : UIBehaviour
    {

        // No layout pass, so nothing is measured; sizes stay as set.
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;
        public virtual float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public virtual float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }
}
