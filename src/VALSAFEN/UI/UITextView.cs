using System;
using System.Collections.Generic;
using LogicEngine;
using TMPro;

namespace VALSAFEN.UI
{
    /// <summary>
    /// Text element over a TextMeshProUGUI. A localisation ID goes through the UITextTag on the
    /// text when there is one, which adds BeforeValue and AfterValue itself; plain values are shown
    /// between BeforeValue and AfterValue. Numbers are also reported through OnValueChange.
    /// </summary>
    public class UITextView : UIBaseView
    {
        public string BeforeValue;
        public string AfterValue;

        public Action<float> OnValueChange;

        private TextMeshProUGUI _text;
        private UITextTag _textTag;

        public TextMeshProUGUI TextMeshProUGUI
        {
            get
            {
                Init();
                return _text;
            }
        }

        public override void Init()
        {
            if (isInit)
            {
                return;
            }

            base.Init();
            _text = GetComponentInChildren<TextMeshProUGUI>(true);
            _textTag = GetComponentInChildren<UITextTag>(true);
        }

        public override void SetID(long id)
        {
            SetID(id, null);
        }

        public void SetID(long id, Dictionary<string, Func<string>> variables)
        {
            Init();
            if (_textTag != null)
            {
                _textTag.SetTagID(id, variables);
                return;
            }

            SetText(BeforeValue + TagValues.GetValue(id) + AfterValue, variables);
        }

        /// <summary>
        /// Shows the tag with this key (a TagValues.Tags name).
        /// </summary>
        public void SetTag(string tag)
        {
            TagValues.Tags.TryGetValue(tag, out long id);
            SetID(id);
        }

        public override void SetValue(string value)
        {
            Init();
            _textTag?.ClearTag();
            SetText(BeforeValue + value + AfterValue, null);
        }

        public override void SetValue(int value)
        {
            SetValue(value.ToString());
            OnValueChange?.Invoke(value);
        }

        public override void SetValue(float value)
        {
            SetValue(value.ToString());
            OnValueChange?.Invoke(value);
        }

        private void SetText(string text, Dictionary<string, Func<string>> variables)
        {
            if (_text == null)
            {
                return;
            }

            _text.text = text.ReplaceWithValues(variables).ReplaceWithIcons();
        }
    }
}
