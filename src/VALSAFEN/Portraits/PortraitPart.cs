/*
 * Fills one visual layer of a generated portrait from PortraitData. SetData picks the part of this
 * PartType, using a clothing part over a face part when both exist. It then pulls the line, color,
 * shadow and mask sprites using the side flags L, R, Front, Back and Middle. It tints the layers
 * with hair or skin colors according to the part type, and mirrors the layer when the part is
 * flagged Flip.
 */
using DG.DeExtensions;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    public class PortraitPart : MonoBehaviour
    {
        public bool Mask;
        public bool Middle;
        public bool Front;
        public bool Back;
        public bool L;
        public bool R;
        public EPortraitPartType PartType;

        public SpriteRenderer LineSprite;
        public SpriteRenderer BaseSprite;
        public SpriteRenderer ShadowSprite;
        public SpriteMask MaskSprite;

        internal PortraitData data;
        internal PortraitPartData partData;

        public virtual void OnValidate()
        {
        }

        public virtual void SetData(PortraitData portraitData)
        {
            data = portraitData;
            partData = data.GetFaceParts().Find(d => d.PartType == PartType);
            // The clothing lookup runs second and replaces the face-part result whenever both
            // lists hold an entry of this PartType.
            var clothingData = data.GetClothingParts().Find(d => d.PartType == PartType);
            if (clothingData != null) partData = clothingData;

            // The default mask is set before the null check, so a mask layer still has a sprite
            // when the portrait has no part of this type.
            if (MaskSprite != null) MaskSprite.sprite = GM.PortraitDataManager.PortraitsDataDB.DefaultMask;
            if (partData == null)
            {
                // Layers marked Mask stay as they are with the default mask; every other layer is
                // hidden when no part exists.
                if (!Mask) gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            if (LineSprite != null)  LineSprite.sprite = partData.GetSprite(PortraitsDataDB.lineSprite, L, R, Front, Back, Middle);
            if (BaseSprite != null)  BaseSprite.sprite = partData.GetSprite(PortraitsDataDB.colorSprite, L, R, Front, Back, Middle);
            if (ShadowSprite != null)  ShadowSprite.sprite = partData.GetSprite(PortraitsDataDB.shadowSprite, L, R, Front, Back, Middle);
            // The mask sprite ignores the side flags and matches names containing the mask marker.
            if (MaskSprite != null)  MaskSprite.sprite = partData.GetSprite(PortraitsDataDB.maskSprite);

            if (PartType == EPortraitPartType.FacialHair || PartType == EPortraitPartType.Hair)
            {
                if (BaseSprite != null) BaseSprite.color = data.HairColor.Color;
                if (ShadowSprite != null) ShadowSprite.color = data.HairColor.ShadedColor;
            }

            if (PartType == EPortraitPartType.Face ||
                PartType == EPortraitPartType.Nose ||
                PartType == EPortraitPartType.Mouth ||
                PartType == EPortraitPartType.Eyes ||
                PartType == EPortraitPartType.Ears ||
                PartType == EPortraitPartType.Neck)
            {
                if (BaseSprite != null) BaseSprite.color = data.SkinColor.Color;
                if (ShadowSprite != null) ShadowSprite.color = data.SkinColor.ShadedColor;
            }

            // Facial details use the shaded skin tone on both layers, while face parts take the
            // plain skin color on their base.
            if (PartType == EPortraitPartType.FacialDetails)
            {
                if (BaseSprite != null) BaseSprite.color = data.SkinColor.ShadedColor;
                if (ShadowSprite != null) ShadowSprite.color = data.SkinColor.ShadedColor;
            }

            // Both branches write the X scale, so a layer reused for another portrait does not
            // keep an earlier mirror.
            if (partData.Flip)
                transform.localScale = transform.localScale.SetX(-1);
            else
                transform.localScale = transform.localScale.SetX(1);
        }
    }
}
