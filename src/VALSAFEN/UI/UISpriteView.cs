/*
 * Image view that also copies every sprite it sets onto a SpriteRenderer. When none is assigned,
 * Init takes one from the same object; without one it behaves like the base image view.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALSAFEN.UI {
    public class UISpriteView : UIImageView {
        public SpriteRenderer SpriteRenderer;
        public override void Init() {
            base.Init();
            if (SpriteRenderer == null) {
                SpriteRenderer = GetComponent<SpriteRenderer>();
            }
        }

        public override void SetImage(Sprite sprite) {
            base.SetImage(sprite);
            if (SpriteRenderer != null) {
                SpriteRenderer.sprite = sprite;
            }
        }

        public override void SetImageImmediate(Sprite sprite) {
            base.SetImageImmediate(sprite);
            if (SpriteRenderer != null) {
                SpriteRenderer.sprite = sprite;
            }
        }
    }
}
