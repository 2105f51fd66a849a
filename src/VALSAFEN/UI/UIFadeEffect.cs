/*
 * Uses DOTween to fade a CanvasGroup's alpha as the show/hide effect: show fades to MaxValue, hide
 * to 0, and the loop yoyos between the current alpha and MinValue without end. Init fetches the
 * components before calling base Init, because the base may start the loop or an effect that needs
 * _canvasGroup. Show and hide kill running tweens on the group first, so the new fade doesn't run
 * against an old one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace VALSAFEN.UI {
    [RequireComponent(typeof(CanvasGroup))]
    [DisallowMultipleComponent]
    public class UIFadeEffect : UIBaseEffect {
        public Ease EaseType = Ease.InOutSine;
        public float MinValue;
        public float MaxValue = 1;

        public override void Init() {
            _UIBaseElement = GetComponent<UIBaseElement>(); 
            _canvasGroup = GetComponent<CanvasGroup>(); 
            base.Init(); 
        }

        public override void Loop() {
            base.Loop();
            _canvasGroup.DOFade(MinValue, Duration).SetLoops(-1, LoopType.Yoyo).SetEase(EaseType);
        }

        protected override void HideEffect( bool immediate ) {
            base.HideEffect(immediate);

            if ( !immediate ) {
                _canvasGroup.DOKill();
                _canvasGroup.DOFade(0, Duration).SetEase(EaseType);
            }
            else {
                _canvasGroup.DOKill();
                // An immediate hide only zeroes alpha; the game object stays active.
                _canvasGroup.alpha = 0;
            }
        }

        protected override void ShowEffect( bool immediate ) {
            base.ShowEffect(immediate);

            if ( !immediate ) {
                // Only the animated show reactivates the element's game object before fading in.
                _UIBaseElement.gameObject.Show();
                _canvasGroup.DOKill();
                _canvasGroup.DOFade(MaxValue, Duration).SetEase(EaseType);
            }
            else {
                _canvasGroup.DOKill();
                _canvasGroup.alpha = MaxValue;
            }
        }
    }
}
