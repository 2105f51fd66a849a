/*
 * Puts a new sprite on the overlay image view after hiding that view immediately, and skips a
 * request for the sprite already applied.
 */
using DG.Tweening;
using VALSAFEN.UI;
using UnityEngine;

namespace VALSAFEN.UI
{
    public class UIImageDissolveSwap : ImageTransitionEffect
    {
        public UIImageView BaseImageView;
        public UIImageView NewImageView;

        Sprite _baseSprite;

        public override void SetImage(Sprite sprite)
        {
            if (_baseSprite == sprite)
                return;
            NewImageView?.Hide(true);
            NewImageView?.SetImage(sprite);
            _baseSprite = sprite;
        }
    }
}
