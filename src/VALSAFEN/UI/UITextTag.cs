/*
 * Localized label for a TextMeshProUGUI, driven by a tag ID. ApplyTag turns the ID into display
 * text through a fixed pipeline and writes the result to the text component. It runs on
 * validation, on Awake, on every language change and whenever the tag ID is set. Optional
 * substitution variables, a UITextView's prefix and suffix, and debug flags in the build settings
 * all feed that pipeline, and a debug tooltip can show the tag's key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DG.Tweening.Plugins;
using static VALSAFEN.GM;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

namespace VALSAFEN.UI
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    [DisallowMultipleComponent]
    public class UITextTag : SerializedMonoBehaviour, ITag, IHasTooltip
    {
        [SerializeField] private long _tagID;
        [HideInInspector] [SerializeField]
        private TextMeshProUGUI _textTMP;
        [HideInInspector] [SerializeField]
        private UITextView _textView;
        private string text;
        /// <summary>
        /// TextMeshPro monospace tags, wrapped around the text for languages whose LangDB entry
        /// sets UseMonospacing.
        /// </summary>
        private string monospaceTag = "<mspace=3.6em>";
        private string monospaceTagClose = "</mspace>";
        /// <summary>
        /// Reverse lookup from ID to key. Find returns a default pair when nothing matches, and its
        /// null key becomes an empty string.
        /// </summary>
        private string _tagName => LogicEngine.TagValues.Tags.ToList()
                                      .Find(pair => pair.Value == _tagID).Key ?? "";

        private Dictionary<string, Func<string>> _variables;

        /// <summary>
        /// Greedy pattern that matches from the first '&lt;' to the last '&gt;' on a line, so
        /// "a&lt;b&gt;c&lt;d&gt;e" becomes "ae".
        /// </summary>
        private string regex = @"(\<.*\>)";
        private bool UseHypnenation = true;
        
        private string TagValue => LogicEngine.TagValues.GetValue(_tagID);

        public long TagID => _tagID;

        public void ClearTag()
        {
            SetTagID(0);
            // ApplyTag skips writing empty text, which would leave the old label showing; clearing
            // here empties the component when tag 0 resolves to nothing.
            if (string.IsNullOrEmpty(text))
                _textTMP?.SetText(string.Empty);
        }

        private void OnValidate()
        {
            // Components are looked up on this object and its children in the editor and stored in
            // serialized fields, so Awake can use them without a lookup.
            _textTMP = GetComponentInChildren<TextMeshProUGUI>();
            _textView = GetComponentInChildren<UITextView>();
            ApplyTag();
        }

        private void Awake()
        {
            // Unsubscribed in OnDestroy.
            GM.LocalizationManager.OnLangChanged += OnLangChanged;
            ApplyTag();
        }

        private void OnDestroy()
        {
            GM.LocalizationManager.OnLangChanged -= OnLangChanged;
        }

        private void OnLangChanged(SystemLanguage systemLanguage)
        {
            ApplyTag();
        }

        private string ApplyFormating(string text)
        {
            if (GM.LocalizationManager?.LangDB?.GetData(GM.LocalizationManager.CurrentLanguage)?.UseMonospacing == true)
            {
                return monospaceTag + text + monospaceTagClose;
            }
            return text;
        }

        private void ApplyTag()
        {
            text = LogicEngine.TagValues.GetValue(_tagID);
            // When the build settings show only tags, the tag's key replaces the localized text.
            if (GameManager?.BuildSettings?.DebugShowOnlyTags == true)
                text = GetTagEditorName(_tagID);

            // Prefix and suffix are added before substitution, so variables inside them are
            // replaced too.
            if (_textView != null)
                text = _textView.BeforeValue + text + _textView.AfterValue;
            
                    
            // Variable replacement runs before monospacing, hyphenation and icon replacement, so
            // those steps all see the final words.
            text = text.ReplaceWithValues(_variables);
            text = text.TryToReplaceDirectVariables(_variables);
            text = ApplyFormating(text);
            
            if (UseHypnenation && text != null && GM.LocalizationManager != null)
                text = GM.LocalizationManager.Hypnenate(text);

            text = text.ReplaceWithIcons();

            // An empty result never overwrites the current text.
            if (!string.IsNullOrEmpty(text))
            {
                _textTMP?.SetText(text);
            }
        }

        private void RemoveIconTags()
        {
            if (text != null)
                text = Regex.Replace(text, regex, "");
        }

        public void SetTagID(long id, Dictionary<string, Func<string>> variables)
        {
            // Variables are stored first, so the ApplyTag inside SetTagID already uses them.
            _variables = variables;
            SetTagID(id);
        }
        public void SetTagID(long id)
        {
            _tagID = id;
            ApplyTag();
        }

        public long GetTagID()
        {
            return _tagID;
        }


        public void ShowTooltip()
        {
            // Only builds with DebugLocalizationTooltip enabled show this tooltip, and it lists
            // the tag's key rather than its text.
            if (GM.GameManager.BuildSettings.DebugLocalizationTooltip == false) return;
            var form = UIManager.CreateElementByName("UI_Text_Tooltip");
            if (form == null) return;

            TextTooltip data = new TextTooltip()
            {
                Header =  GetTagEditorName(TagID)
            };
            
            var tooltipView = form.GetComponentInChildren<UIBaseDataView<TextTooltip>>();
            if (tooltipView == null) return;
            tooltipView.SetData(data);
            UITooltipController.Show(Vector2.down, false);
            UITooltipController.SetContent(form);
        }

        public string TagEditorName => GetTagEditorName(TagID);
        public string Text => text;
        
        private static string GetTagEditorName(long id)
        {
            // If several keys share an ID, the first match wins; no match gives an empty string.
            foreach (KeyValuePair<string, long> pair in LogicEngine.TagValues.Tags)
            {
                if (pair.Value == id)
                {
                    return pair.Key;
                }
            }
            return string.Empty;
        }
    }
}
