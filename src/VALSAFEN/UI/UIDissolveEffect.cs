/*
 * Plays a UIDissolve component as this element's show and hide animation. Init fetches the
 * required component before base Init. An animated show plays in reverse from factor 1, and an
 * animated hide plays forward from 0. Immediate calls stop playback and set the end factor
 * directly.
 */
using Coffee.UIExtensions;
using UnityEngine;

namespace VALSAFEN.UI {
    [RequireComponent(typeof(UIDissolve)), DisallowMultipleComponent]
    public class UIDissolveEffect : UIBaseEffect {
        UIDissolve _dissolve;

        public override void Init() {
            _dissolve = GetComponent<UIDissolve>();
            base.Init();
        }

        protected override void ShowEffect(bool immediate) {
            base.ShowEffect(immediate);
            if (!immediate) {
                _dissolve.effectFactor = 1f;
                _dissolve.reverse = true;
                _dissolve.Play();
            }
            else {
                // Stopping first keeps a running animation from overwriting the factor that is set
                // next.
                _dissolve.Stop();
                _dissolve.effectFactor = 0f;
            }
        }

        protected override void HideEffect(bool immediate) {
            base.HideEffect(immediate);
            if (!immediate) {
                _dissolve.effectFactor = 0f;
                _dissolve.reverse = false;
                _dissolve.Play();
            }
            else {
                _dissolve.Stop();
                _dissolve.effectFactor = 1f;
            }
        }
    }
}
