/*
 * Keeps the palettes a portrait can use, grouped by colour type, with each entry pairing a main
 * colour and a shaded colour. Entries are either added directly or built from game clColor
 * records, whose hex strings are parsed and whose ColorType selects the group. Lookups pick a
 * random entry or locate one by ID, and GetColor turns an entry back into a clColor with the same
 * ID.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DG.DeExtensions;
using LogicEngine;

namespace VALSAFEN.Portraits
{
    [Serializable]
    public class ColorData : Data
    {
        public Color32 Color = UnityEngine.Color.white;
    }

    [Serializable]
    public class ColorsGroupData : Data
    {
        public EPortraitColorType GroupType;
        
        /// <summary>
        /// Order matters here: GetColorIndex reports positions in this list.
        /// </summary>
        public List<ColorShadedData> Colors = new List<ColorShadedData>();
    }

    [Serializable]
    public class ColorShadedData : ColorData
    {
        public Color32 ShadedColor = UnityEngine.Color.white;

        public ColorShadedData()
        {
            
        }

        public ColorShadedData(Color color, Color shadedColor)
        {
            Color = color;
            ShadedColor = shadedColor;
        }
        
        /// <summary>
        /// Prefixes each hex string with "#" for Unity's parser; a null record leaves both colours
        /// red and copies no ID.
        /// </summary>
        public ColorShadedData(clColor colorData)
        {
            Color color = UnityEngine.Color.red;
            Color shadedColor = UnityEngine.Color.red;

            if (colorData != null)
            {
                ColorUtility.TryParseHtmlString("#"+colorData.RGB, out color);
                ColorUtility.TryParseHtmlString("#"+colorData.AdditionalRGB, out shadedColor);
                ID = colorData.ID;
            }
            
            Color = color;
            ShadedColor = shadedColor;
        }

        /// <summary>
        /// A new clColor for this entry (the reverse of the clColor constructor): same ID, the two
        /// colours as lower-case hex without "#". The caller sets its ColorType.
        /// </summary>
        public clColor GetColor()
        {
            return new clColor
            {
                ID = ID,
                RGB = Color.ToHex(false).ToLower(),
                AdditionalRGB = ShadedColor.ToHex(false).ToLower()
            };
        }
    }

    [Serializable]
    public class PortraitColorsData
    {
        public List<ColorsGroupData> ColorsGroups = new List<ColorsGroupData>();

        /// <summary>
        /// Appends to the group for colorType, creating that group on first use; unlike the clColor
        /// overload, it makes no duplicate check.
        /// </summary>
        public void AddColorData(ColorShadedData data, EPortraitColorType colorType)
        {
            ColorsGroupData colorGroup = ColorsGroups.Find(g => g.GroupType == colorType);

            if (colorGroup == null)
            {
                colorGroup = new ColorsGroupData();
                colorGroup.GroupType = colorType;
                
                ColorsGroups.Add(colorGroup);
            }
            
            colorGroup.Colors.Add(data);
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so a group of 3 yields index 0, 1
        /// or 2; a missing or empty group logs an error and returns a new white entry.
        /// </summary>
        public ColorShadedData GetRandomColor(EPortraitColorType colorType)
        {
            ColorsGroupData colorGroup = GetColorGroup(colorType);

            if (colorGroup == null || colorGroup.Colors.Count == 0)
            {
                Debug.LogError("No such color group - " + colorType);
                return new ColorShadedData();
            }
            
            return colorGroup.Colors[UnityEngine.Random.Range(0, colorGroup.Colors.Count)];
        }

        /// <summary>
        /// Never returns null: a missing type logs an error and returns a fresh empty group that is
        /// not added to ColorsGroups, so changes to it are not kept.
        /// </summary>
        public ColorsGroupData GetColorGroup(EPortraitColorType colorType)
        {
            ColorsGroupData colorGroup = ColorsGroups.Find(data => data.GroupType == colorType);

            if (colorGroup == null)
            {
                Debug.LogError("No such color group - " + colorType);
                colorGroup = new ColorsGroupData();
            }

            return colorGroup;
        }

        /// <summary>
        /// Matches by ID and returns that entry's position, or -1 when no entry has the ID and the
        /// list holds no nulls; e.g. IDs 10, 20, 30 with colorData ID 20 give 1.
        /// </summary>
        public int GetColorIndex(EPortraitColorType colorType, ColorShadedData colorData)
        {
            List<ColorShadedData> colors = GetColorGroup(colorType).Colors;
            ColorShadedData cData = colors.Find(data => data.ID == colorData.ID);
            
            return colors.IndexOf(cData);
        }
        
        public void AddColorData(clColor colorData)
        {
            // Eye, hair and skin types map to their groups; any other type stays NONE, so such
            // colours collect in a NONE group.
            EPortraitColorType groupType = EPortraitColorType.NONE;
            
            if(colorData.ColorType == GameData.ColorTypes_Obj.Eyes)
            {
                groupType = EPortraitColorType.EYE_IRIS;
            }
            if(colorData.ColorType == GameData.ColorTypes_Obj.Hair)
            {
                groupType = EPortraitColorType.HAIR;
            }
            if(colorData.ColorType == GameData.ColorTypes_Obj.Skin)
            {
                groupType = EPortraitColorType.SKIN;
            }

            ColorsGroupData colorsGroup = ColorsGroups.Find(data => data.GroupType == groupType);
            
            if (colorsGroup == null)
            {
                colorsGroup = new ColorsGroupData();
                colorsGroup.GroupType = groupType;
                
                ColorsGroups.Add(colorsGroup);
            }
            
            ColorShadedData cData = new ColorShadedData(colorData);
            
            // Skips duplicates: an existing entry matches when its lower-case main hex equals
            // colorData.RGB as stored and, if AdditionalRGB is given, its shaded hex equals that
            // too. With RGB "ff0000" and an empty AdditionalRGB, any entry whose main colour is
            // ff0000 blocks the add, whatever its shade.
            if (colorsGroup.Colors.Find(data => data.Color.ToHex(false).ToLower() == colorData.RGB
                                       && (colorData.AdditionalRGB.IsNullOrEmpty() || data.ShadedColor.ToHex(false).ToLower() == colorData.AdditionalRGB)) == null)
            {
                colorsGroup.Colors.Add(cData);
            }
        }
    }
}
