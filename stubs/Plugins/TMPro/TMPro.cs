// Stand-in for TextMesh Pro's UI text, input field, dropdown and font asset (TMPro): plain text and value holders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            // Only stores the string here; TextMesh Pro also marks the text's mesh and layout to
            // be rebuilt.
            set { m_text = value; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [SerializeField] protected string m_Text = "";

        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public OnValidateInput onValidateInput;
        public bool readOnly;

        /// <summary>Setting a different text reports it through onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? "";
                if (m_Text == newText) return;
                m_Text = newText;
                onValueChanged.Invoke(m_Text);
            }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;
            [SerializeField] Sprite m_Image;

            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }

            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options
        {
            get { return m_Options; }
            set { m_Options = value; }
        }

        /// <summary>Clamped to the options; a change is reported through onValueChanged.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                // With no options, Mathf.Clamp(2, 0, -1) gives -1, so the value becomes -1 and is
                // reported; TextMesh Pro leaves the value alone at play time while there are no
                // options.
                int clamped = Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == clamped) return;
                m_Value = clamped;
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<OptionData> options)
        {
            this.options.AddRange(options);
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }
    }

    /// <summary>Legacy face metrics of a font asset.</summary>
    [Serializable]
    public class FaceInfo_Legacy
    {
        public float Scale = 1;
    }

    public class TMP_FontAsset : ScriptableObject
    {
        [SerializeField] FaceInfo_Legacy m_fontInfo = new FaceInfo_Legacy();

        public FaceInfo_Legacy fontInfo { get { return m_fontInfo; } }
    }
}
