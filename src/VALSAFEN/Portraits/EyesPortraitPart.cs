/*
 * Draws the eye layer of a portrait with three child sprites (iris, whites and brows), found by
 * name when the component is validated in the editor. SetData asks the part data for each layer's
 * sprite by its colour key. It tints the iris with the eye colour and the brows with the hair
 * colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.DeExtensions;
using DG.Tweening;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    public class EyesPortraitPart : PortraitPart
    {
        public SpriteRenderer IrisSprite;
        public SpriteRenderer WhiteSprite;
        public SpriteRenderer BrowsSprite;


        public override void OnValidate()
        {
            base.OnValidate();

            // Each renderer is the first child whose lower-cased name contains the marker string,
            // or null when none does.
            List<SpriteRenderer> renders = gameObject.GetComponentsInChildren<SpriteRenderer>().ToList();
            IrisSprite = renders.Find(sprite => sprite.name.ToLower().Contains(PortraitsDataDB.irisColorString));
            WhiteSprite = renders.Find(sprite => sprite.name.ToLower().Contains(PortraitsDataDB.whiteColorString));
            BrowsSprite = renders.Find(sprite => sprite.name.ToLower().Contains(PortraitsDataDB.browsColorString));
        }

        public override void SetData(PortraitData portraitData)
        {
            base.SetData(portraitData);

            String colorType = PortraitsDataDB.irisColorString;
            
            // A layer is skipped when its renderer was not found or the base class left no part
            // data.
            if (IrisSprite && partData != null)
            {
                colorType = PortraitsDataDB.irisColorString;
                IrisSprite.color = portraitData.EyesColor.Color;

                Sprite sprite = partData.GetSprite(colorType, L, R, Front, Back, Middle);
                IrisSprite.sprite = sprite;
            }

            if (WhiteSprite && partData != null)
            {
                // The whites get a sprite but no tint, so they keep the renderer's own colour.
                colorType = PortraitsDataDB.whiteColorString;
                
                Sprite sprite = partData.GetSprite(colorType, L, R, Front, Back, Middle);
                WhiteSprite.sprite = sprite;
            }

            if (BrowsSprite && partData != null)
            {
                colorType = PortraitsDataDB.browsColorString;
                BrowsSprite.color = portraitData.HairColor.Color;

                Sprite sprite = partData.GetSprite(colorType, L, R, Front, Back, Middle);
                BrowsSprite.sprite = sprite;
            }
        }
    }
}
