/*
 * Holds one selectable portrait part: its type, whether it is drawn mirrored, and its loaded
 * sprites, which fsIgnore keeps out of serialization. GetSprite returns the first sprite whose
 * lower-cased name contains the requested type and, if a side flag is set, that side's marker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    [Serializable]
    public class PortraitPartData : Data
    {
        public EPortraitPartType PartType;
        public bool Flip;
        [FullSerializer.fsIgnore] public List<Sprite> PartSprites = new List<Sprite>();

        public PortraitPartData()
        {
        }

        public PortraitPartData(string partName, EPortraitPartType partType)
        {
            PartType = partType;
            Name = partName;
        }

        public Sprite GetSprite(string spriteType, bool L, bool R, bool Front, bool Back, bool middle)
        {
            // Only the first true flag in the order L, R, Front, Back, middle is used. For
            // example, with L and Front both set, "eyes_1_l_line" matches "line" and "_front_" is
            // never tested. With no flag, a mask request also needs "_mask".
            return PartSprites.Find(sprite =>
            {
                var name = sprite.name.ToLower();
                if (L)
                    return name.Contains(spriteType) && name.Contains("_l_");
                if (R)
                    return name.Contains(spriteType) && name.Contains("_r_");
                if (Front) return name.Contains(spriteType) && name.Contains("_front_");
                if (Back) return name.Contains(spriteType) && name.Contains("_back_");
                if (middle) return name.Contains(spriteType) && name.Contains("_middle_");
                if (spriteType == PortraitsDataDB.maskSprite) return name.Contains(spriteType) && name.Contains("_mask");
                return name.Contains(spriteType);
            });
        }

        /// <summary>
        /// Passes no side flags, so only the mask rule or a plain type match applies.
        /// </summary>
        public Sprite GetSprite(string maskSprite)
        {
            return GetSprite(maskSprite, false, false, false, false, false);
        }
    }
}
