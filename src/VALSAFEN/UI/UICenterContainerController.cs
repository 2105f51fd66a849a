/*
 * Keeps this rect's left edge following the horizontal slide of an optional move effect. Init
 * records the starting offsetMin and subscribes, each change adds the effect's anchored x to that
 * offset, and Destroy unsubscribes.
 */
using UnityEngine;

namespace VALSAFEN.UI {
    public class UICenterContainerController : UIBaseElement {
        public UIMoveEffect MoveEffect;
        Vector2 _offsetMin;
        RectTransform RectTransform => (RectTransform)transform;

        public override void Init() {
            base.Init();
            if (MoveEffect != null) {
                MoveEffect.OnChange += OnChange;
            }
            // Captured once, so each shift is added to the original offset instead of piling up.
            _offsetMin = RectTransform.offsetMin;
        }

        void OnChange() {
            RectTransform transform = (RectTransform)MoveEffect.transform;
            RectTransform.offsetMin = _offsetMin + new Vector2(transform.anchoredPosition.x, 0);
        }

        public override void Destroy() {
            base.Destroy();
            if (MoveEffect != null) {
                MoveEffect.OnChange -= OnChange;
            }
        }
    }
}
