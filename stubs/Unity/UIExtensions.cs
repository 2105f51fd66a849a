// Stands in for Unity UI Extensions (ExtensionsToggle/Group, DropDownList, RadialLayout, FlowLayoutGroup, ColorPickerControl) as the game calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ExtensionsToggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [Serializable]
        public class ToggleEventObject : UnityEvent<ExtensionsToggle> { }
        public Graphic graphic;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleEventObject onToggleChanged = new ToggleEventObject();

        [SerializeField] ExtensionsToggleGroup m_Group;
        [SerializeField] bool m_IsOn;

        public bool IsOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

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

        public void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            bool grouped = m_Group != null && m_Group.Has(this);
            // In a group that may not be left with none on, the one that is on cannot be turned off.
            if (!value && grouped && !m_Group.AllowSwitchOff && !m_Group.AnyOnBesides(this)) return;
            m_IsOn = value;
            if (value && grouped) m_Group.Select(this);
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
                onToggleChanged.Invoke(this);
            }
        }

        // A left click flips an active, interactable toggle.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) IsOn = !IsOn;
        }
    }

    /// <summary>Toggles that name this group: the one turned on is the selected one and the others go off; every
    /// change of a member's value is passed on in onToggleGroupToggleChanged.</summary>
    public class ExtensionsToggleGroup : UIBehaviour
    {
        [Serializable]
        public class ToggleGroupEvent : UnityEvent<bool> { }

        public bool AllowSwitchOff;
        public ToggleGroupEvent onToggleGroupToggleChanged = new ToggleGroupEvent();

        readonly List<ExtensionsToggle> m_Members = new List<ExtensionsToggle>();

        public ExtensionsToggle SelectedToggle { get; private set; }

        internal bool Has(ExtensionsToggle toggle) => m_Members.Contains(toggle);
        internal bool AnyOnBesides(ExtensionsToggle toggle) => m_Members.Any(t => t != toggle && t.IsOn);

        internal void Select(ExtensionsToggle toggle)
        {
            foreach (var t in m_Members.ToArray())
                if (t != toggle) t.IsOn = false;
            SelectedToggle = toggle;
        }

        internal void Join(ExtensionsToggle toggle)
        {
            if (m_Members.Contains(toggle)) return;
            m_Members.Add(toggle);
            toggle.onValueChanged.AddListener(PassOn);
            if (toggle.IsOn) Select(toggle);
        }

        internal void Leave(ExtensionsToggle toggle)
        {
            if (!m_Members.Remove(toggle)) return;
            toggle.onValueChanged.RemoveListener(PassOn);
            if (SelectedToggle == toggle) SelectedToggle = null;
        }

        void PassOn(bool isOn) => onToggleGroupToggleChanged.Invoke(isOn);
    }
}

namespace UnityEngine.UI.Extensions
{
    [Serializable]
    public class DropDownListItem
    {
        public DropDownListItem(string caption = "", long inId = 0, Sprite image = null, bool disabled = false, Action onSelect = null)
        {
            Caption = caption;
            ID = inId;
            Image = image;
            IsDisabled = disabled;
            OnSelect = onSelect;
        }

        public string Caption { get; set; }
        public long ID { get; set; }
        public Sprite Image { get; set; }
        public Color Color { get; set; } = Color.white;
        public bool IsDisabled { get; set; }
        public Action OnSelect { get; set; }
    }

    /// <summary>A drop-down list: keeps its items and selection and raises OnSelectionChanged with the item index.</summary>
    public class DropDownList : MonoBehaviour
    {
        [Serializable]
        public class SelectionChangedEvent : UnityEvent<int> { }

        public List<DropDownListItem> Items = new List<DropDownListItem>();
        public SelectionChangedEvent OnSelectionChanged = new SelectionChangedEvent();

        // A serialized item, so Unity has made it before any selection.
        public DropDownListItem SelectedItem { get; private set; } = new DropDownListItem();

        public void Start() => Init();

        public void Init()
        {
            if (Items == null) Items = new List<DropDownListItem>();
            RebuildPanel();
        }

        public void RebuildPanel() { }

        public void RebuildSelected() { }

        // Selects an item without raising OnSelectionChanged.
        public void UpdateSelected(DropDownListItem item) => SelectedItem = item;

        public void OnItemClicked(int indx)
        {
            if (indx < 0 || indx >= Items.Count) return;
            var item = Items[indx];
            if (item.IsDisabled) return;
            SelectedItem = item;
            item.OnSelect?.Invoke();
            OnSelectionChanged.Invoke(indx);
        }
    }

    /// <summary>Children placed on a circle; the stand-in keeps the angles and reports rotation changes.</summary>
    public class RadialLayout : LayoutGroup
    {
        [Range(0f, 360f)] public float StartAngle;

        public Action<float> OnRotationChanged;

        [SerializeField] float m_RotationAngle;

        public float RotationAngle
        {
            get => m_RotationAngle;
            set
            {
                m_RotationAngle = value;
                OnRotationChanged?.Invoke(value);
            }
        }

        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }

    public class FlowLayoutGroup : LayoutGroup
    {
        public override void CalculateLayoutInputVertical() { }
        public override void SetLayoutHorizontal() { }
        public override void SetLayoutVertical() { }
    }
}

namespace UnityEngine.UI.Extensions.ColorPicker
{
    [Serializable]
    public class ColorChangedEvent : UnityEvent<Color> { }

    /// <summary>A colour picker without a surface: it keeps its colour and raises onValueChanged when it changes.</summary>
    public class ColorPickerControl : MonoBehaviour
    {
        float _red = 1f, _green = 1f, _blue = 1f, _alpha = 1f;

        public ColorChangedEvent onValueChanged = new ColorChangedEvent();

        public Color CurrentColor
        {
            get => new Color(_red, _green, _blue, _alpha);
            set
            {
                if (CurrentColor == value) return;
                _red = value.r;
                _green = value.g;
                _blue = value.b;
                _alpha = value.a;
                onValueChanged.Invoke(CurrentColor);
            }
        }
    }
}
