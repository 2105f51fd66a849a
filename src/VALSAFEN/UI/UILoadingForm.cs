/*
 * Loading screen form with a progress slider and a status text. Show resets the slider to 0, hides
 * the text and subscribes to the event manager's load and save progress events. Those handlers
 * store the fraction done in gameProgress. SetProgress is the only method here that moves the
 * slider.
 */
using System;
using System.Runtime.CompilerServices;
using LogicEngine;

namespace VALSAFEN.UI
{
    public class UILoadingForm : UIForm
    {
        public UITextView ProgressTextView;
        public UnityEngine.UI.Slider ProgressSlider;
        private float gameProgress;
        public override void Show(UnityEngine.RectTransform parent = null)
        {
            gameProgress = 0f;
            base.Show(parent);
            if (ProgressSlider != null)
            {
                ProgressSlider.value = 0f;
            }

            ProgressTextView?.Hide();
            // These handlers are attached on every Show call, and nothing in this form removes
            // them.
            GM.EventManager.OnLoadProgress += OnGameLoadProgress;
            GM.EventManager.OnSaveProgress += OnGameSaveProgress;
        }

        private void OnGameSaveProgress(int val, int maxVal)
        {
            // Converts a count into a fraction. For example, val 30 and maxVal 120 give 0.25.
            gameProgress = ((float)val / (float)maxVal);
        }

        private void OnGameLoadProgress(int val, int maxVal)
        {
            gameProgress = ((float)val / (float)maxVal);
        }

        public void SetProgress(float progress)
        {
            if (ProgressSlider != null)
            {
                ProgressSlider.value = progress;
            }
        }

        public void TrackGameCreationProgress()
        {
        }

        public override void Destroy()
        {
            base.Destroy();
        }

        private async void OnMapGenerateUpdate(MapUpdateStatus updateStatus)
        {
            // The text view is shown and updated only after the WaitForUpdate awaitable completes.
            // Because the method is async void, its caller cannot await it or catch its
            // exceptions.
            await new WaitForUpdate();
            ProgressTextView?.Show();
            ProgressTextView?.SetValue(updateStatus.Name);
        }
    }
}
