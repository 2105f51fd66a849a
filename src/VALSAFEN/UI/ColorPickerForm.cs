/*
 * Shows a color picker at the mouse position, with one picker for a plain Color or two pickers for
 * a ColorShadedData pair of main and shaded colors. Each Show overload stores a confirm closure in
 * OnConfirm and points the confirm button at OnConfirmClicked. That method runs the closure and
 * then hides the form. Picker value changes go to OnColorSelected, which forwards them to the
 * OnColorSelect field.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI.Extensions.ColorPicker;
using VALSAFEN.Portraits;
using UnityEngine.UI;

namespace VALSAFEN.UI
{


    public class ColorPickerForm : UIForm
    {
        public ColorPickerControl ColorPicker01;
        public ColorPickerControl ColorPicker02;

        public UIButton ConfirmButton;

        /// <summary>
        /// Called from OnColorSelected on every picker value change.
        /// </summary>
        private Action<Color> OnColorSelect;
        /// <summary>
        /// Set by each Show overload to wrap the caller's callback. The pickers are read when
        /// confirm is clicked, not when Show ran.
        /// </summary>
        private Action OnConfirm;


        public void Show(Color defaultColor, Action<Color> onColorSelect)
        {
            base.Show();

            SetPos(GM.InputManager.UIMousePos);

            ColorPicker01.gameObject.SetActive(true);
            ColorPicker01.CurrentColor = defaultColor;

            ColorPicker01.onValueChanged.AddListener(OnColorSelected);

            // The second picker is hidden so only one color is edited in this mode.
            ColorPicker02.gameObject.SetActive(false);

            // Listeners are cleared first, so repeated Show calls leave a single confirm handler
            // on the button.
            ConfirmButton.Button.onClick.RemoveAllListeners();
            ConfirmButton.Button.onClick.AddListener(OnConfirmClicked);

            OnConfirm = () =>
            {
                onColorSelect?.Invoke(ColorPicker01.CurrentColor);
            };
        }


        public void Show(ColorShadedData defaultColor, Action<ColorShadedData> onColorSelect)
        {
            base.Show();

            SetPos(GM.InputManager.UIMousePos);

            ColorPicker01.gameObject.SetActive(true);
            ColorPicker01.CurrentColor = defaultColor.Color;
            ColorPicker01.onValueChanged.AddListener(OnColorSelected);

            // Here the second picker edits ShadedColor, and on confirm both pickers become one
            // ColorShadedData.
            ColorPicker02.gameObject.SetActive(true);
            ColorPicker02.CurrentColor = defaultColor.ShadedColor;
            ColorPicker02.onValueChanged.AddListener(OnColorSelected);

            ConfirmButton.Button.onClick.RemoveAllListeners();
            ConfirmButton.Button.onClick.AddListener(OnConfirmClicked);

            OnConfirm = () =>
            {
                onColorSelect?.Invoke(new ColorShadedData(ColorPicker01.CurrentColor, ColorPicker02.CurrentColor));
            };
        }

        /// <summary>
        /// Reports the colors through the closure stored by the most recent Show, then closes the
        /// form.
        /// </summary>
        private void OnConfirmClicked()
        {
            OnConfirm?.Invoke();
            Hide();
        }

        private void OnColorSelected(Color color)
        {
            OnColorSelect?.Invoke(color);
        }
    }
}
