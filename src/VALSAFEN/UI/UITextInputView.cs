/*
 * Text view backed by a TMP_InputField on the same object. Init runs once, guarded by isInit, and
 * forwards each finished edit to OnChange. SetValue writes to both the label and the field, and
 * GetValue reads the field or returns null when there is none.
 */
using System;
using TMPro;
using UnityEngine.Events;

namespace VALSAFEN.UI {
    public class UITextInputView : UITextView {
        public Action<string> OnChange;
        TMP_InputField _inputField;

        public override void Init() {
            if (isInit) {
                return;
            }
            base.Init();
            _inputField = GetComponent<TMP_InputField>();
            _inputField.onEndEdit.AddListener((string value) => {
                OnChange?.Invoke(value);
            });
        }

        public override void SetValue(string value) {
            base.SetValue(value);
            if (_inputField != null) {
                _inputField.text = value;
            }
        }

        public string GetValue() {
            return _inputField?.text;
        }
    }
}
