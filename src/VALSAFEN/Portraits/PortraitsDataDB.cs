/*
 * Stores portrait generation settings as a Unity asset: chances for optional parts, the default
 * mask, part groups built from loaded sprites, and color palettes. AddSprite sorts each loaded
 * image into a group by keywords in its file name. It links the image to a GameData face part by
 * the digits in its name. GetRandomPortrait later picks one part per group, rolls the chances and
 * picks colors. The static helpers act on the database held by GM.PortraitDataManager, not
 * necessarily on this asset.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DG.DeInspektor.Attributes;
using LogicEngine;
using UnityEngine;

namespace VALSAFEN.Portraits
{
    public class PortraitsDataDB : ScriptableObject
    {
        public string AssetsPath;

        /// <summary>
        /// Each chance is tested as Random.value &lt; chance, so 0 never adds the optional part and
        /// 1 adds it almost always.
        /// </summary>
        [Range(0f, 1)] public float HairChance = .5f;
        [Range(0f, 1)] public float FacialHairChance = .5f;
        [Range(0f, 1)] public float FacialDetailsChance = .5f;
        [Range(0f, 1)] public float FacialObjectsChance = .5f;
        [Range(0f, 1)] public float HatChance = .5f;

        [Space] public Sprite DefaultMask;

        [Space] public List<PortraitGroupData> PortraitGroupDatas = new List<PortraitGroupData>();

        /// <summary>
        /// These lower-case markers are searched for in lower-cased sprite file names by GetSprite
        /// and AddSprite, so they must stay lower case.
        /// </summary>
        public static string lineSprite = "line";
        public static string colorSprite = "color";
        public static string shadowSprite = "shadow";
        public static string maskSprite = "mask";
        public static string browsColorString = "browscolor";
        public static string irisColorString = "iriscolor";
        public static string whiteColorString = "whitecolor";

        /// <summary>
        /// A new dictionary is built on every access. NONE maps to null, so a sprite whose name
        /// gives no part type only matches face parts whose group is null.
        /// </summary>
        public Dictionary<EPortraitPartType, clFaceGroup> GroupsDict
        {
            get
            {
                return new Dictionary<EPortraitPartType, clFaceGroup>
                {
                    {EPortraitPartType.NONE, null},
                    {EPortraitPartType.Back, GameData.FaceGroups_Obj.Background},
                    {EPortraitPartType.Eyes, GameData.FaceGroups_Obj.Eyes},
                    {EPortraitPartType.Clothes, GameData.FaceGroups_Obj.Clothing},
                    {EPortraitPartType.Ears, GameData.FaceGroups_Obj.Ears},
                    {EPortraitPartType.FacialObjects, GameData.FaceGroups_Obj.FaceAccessories},
                    {EPortraitPartType.Face, GameData.FaceGroups_Obj.FaceShape},
                    {EPortraitPartType.FacialDetails, GameData.FaceGroups_Obj.FacialDetails},
                    {EPortraitPartType.FacialHair, GameData.FaceGroups_Obj.FacialHair},
                    {EPortraitPartType.Hair, GameData.FaceGroups_Obj.Hair},
                    {EPortraitPartType.Hat, GameData.FaceGroups_Obj.Hats},
                    {EPortraitPartType.Mouth, GameData.FaceGroups_Obj.Mouth},
                    {EPortraitPartType.Neck, GameData.FaceGroups_Obj.Neck},
                    {EPortraitPartType.Nose, GameData.FaceGroups_Obj.Nose},
                };
            }
        }

        [DeButton(typeof(PortraitsDataDB), nameof(SaveColorsData))]
        [DeButton(typeof(PortraitsDataDB), nameof(LoadColorsData))]
        [Space]
        public PortraitColorsData ColorsDatas;

        private void OnValidate()
        {
        }


        /// <summary>
        /// Clears all groups, then walks every PNG under Resources/CharacterPortraits-Cut,
        /// including subfolders, and hands each path to AddPortraitData with forward slashes.
        /// </summary>
        public void LoadPortraitParts()
        {
            PortraitGroupDatas.Clear();
            var path = Application.dataPath +
                       "/Resources/CharacterPortraits-Cut/";
            var dir = new DirectoryInfo(path).GetDirectories();

            foreach (var file in Directory.GetFiles(path, "*.png", SearchOption.AllDirectories))
            {
                var filePath = file.Replace("\\", "/");
                var fileName = Path.GetFileName(filePath);
                AddPortraitData(filePath);
            }
        }

        private void AddPortraitData(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
        }

        /// <summary>
        /// Returns the part named partName in the group for its type, creating the group or the
        /// part when missing. Repeated sprites of one part therefore share a single
        /// PortraitPartData.
        /// </summary>
        private PortraitPartData AddPartData(string partName, string partPath)
        {
            var partType = GetPartType(partName);
            var groupData = PortraitGroupDatas.Find(data => data.PartType == partType);
            if (groupData == null)
            {
                groupData = new PortraitGroupData(partType);
                PortraitGroupDatas.Add(groupData);
            }

            var partData = groupData.Parts.Find(data => data.Name == partName);
            if (partData == null)
            {
                partData = new PortraitPartData(partName, partType);
                groupData.Parts.Add(partData);
            }

            return partData;
        }

        /// <summary>
        /// Checks use substrings, so their order decides the result. For example, "facialhair"
        /// skips Hair because it contains "facial", fails details, object and neck, and becomes
        /// FacialHair. "facialdetails" becomes FacialDetails because details is tested before
        /// facial.
        /// </summary>
        private EPortraitPartType GetPartType(string path)
        {
            var name = path.ToLower();
            if (name.Contains("background")) return EPortraitPartType.Back;
            if (name.Contains("eyes")) return EPortraitPartType.Eyes;
            if (name.Contains("nose")) return EPortraitPartType.Nose;
            if (name.Contains("mouth")) return EPortraitPartType.Mouth;
            if (name.Contains("hair") && !name.Contains("facial")) return EPortraitPartType.Hair;
            if (name.Contains("details")) return EPortraitPartType.FacialDetails;
            if (name.Contains("facialobject") || name.Contains("object")) return EPortraitPartType.FacialObjects;
            if (name.Contains("neck")) return EPortraitPartType.Neck;
            if (name.Contains("facial")) return EPortraitPartType.FacialHair;
            if (name.Contains("clothes")) return EPortraitPartType.Clothes;
            if (name.Contains("face")) return EPortraitPartType.Face;
            if (name.Contains("ears")) return EPortraitPartType.Ears;
            if (name.Contains("hat")) return EPortraitPartType.Hat;
            return EPortraitPartType.NONE;
        }

        /// <summary>
        /// Colors come from the palettes first. Then each part type, in enum order, adds a random
        /// part from its group: always for the base types and by chance for the optional ones.
        /// Missing or empty groups are skipped.
        /// </summary>
        public PortraitData GetRandomPortrait()
        {
            var data = new PortraitData
            {
                EyesColor = ColorsDatas.GetRandomColor(EPortraitColorType.EYE_IRIS),
                LineColor = ColorsDatas.GetRandomColor(EPortraitColorType.LINE),
                SkinColor = ColorsDatas.GetRandomColor(EPortraitColorType.SKIN),
                HairColor = ColorsDatas.GetRandomColor(EPortraitColorType.HAIR),
            };
            foreach (EPortraitPartType partType in System.Enum.GetValues(typeof(EPortraitPartType)))
            {
                var group = PortraitGroupDatas.Find(data => data.PartType == partType);
                if (group == null) continue;
                if (group.Parts.Count == 0) continue;
                var partData = group.Parts[UnityEngine.Random.Range(0, group.Parts.Count)];

                // Flip is stored on the shared part object, and PortraitPart reads it from there
                // when drawing.
                if (CanFlip(group.PartType)) partData.Flip = UnityEngine.Random.value > .5f;

                switch (partType)
                {
                    case EPortraitPartType.Back:
                    case EPortraitPartType.Neck:
                    case EPortraitPartType.Face:
                    case EPortraitPartType.Nose:
                    case EPortraitPartType.Mouth:
                    case EPortraitPartType.Eyes:
                    case EPortraitPartType.Ears:
                    case EPortraitPartType.Clothes:
                        data.FacePartsIDs.Add(partData.ID);
                        break;
                    case EPortraitPartType.Hair:
                        // Hair is skipped when a Hat is already listed. Find returns 0 for no
                        // match, so this test expects part IDs to be nonzero. The Hat case also
                        // removes hair added earlier, so either enum order ends with no hair under
                        // a hat.
                        if (data.FacePartsIDs.Find(id => GetPartByID(id).PartType == EPortraitPartType.Hat) != 0) break;
                        if (UnityEngine.Random.value < HairChance) data.FacePartsIDs.Add(partData.ID);
                        break;
                    case EPortraitPartType.FacialHair:
                        if (UnityEngine.Random.value < FacialHairChance)
                            data.FacePartsIDs.Add(partData.ID);
                        break;
                    case EPortraitPartType.FacialDetails:
                        if (UnityEngine.Random.value < FacialDetailsChance)
                            data.FacePartsIDs.Add(partData.ID);
                        break;
                    case EPortraitPartType.Hat:
                        if (UnityEngine.Random.value < HatChance)
                        {
                            data.FacePartsIDs.Add(partData.ID);
                            data.FacePartsIDs.RemoveAll(id => GetPartByID(id).PartType == EPortraitPartType.Hair);
                        }

                        break;
                    case EPortraitPartType.FacialObjects:
                        if (UnityEngine.Random.value < FacialObjectsChance) data.FacePartsIDs.Add(partData.ID);
                        break;
                }
            }

            return data;
        }

        /// <summary>
        /// Hair, facial hair, facial objects, hats and NONE are never rerolled, so their Flip keeps
        /// whatever value the part already holds.
        /// </summary>
        private bool CanFlip(EPortraitPartType partType)
        {
            if (partType == EPortraitPartType.Back ||
                partType == EPortraitPartType.Neck ||
                partType == EPortraitPartType.Face ||
                partType == EPortraitPartType.Nose ||
                partType == EPortraitPartType.Mouth ||
                partType == EPortraitPartType.Eyes ||
                partType == EPortraitPartType.Ears ||
                partType == EPortraitPartType.Clothes ||
                partType == EPortraitPartType.FacialDetails) return true;
            return false;
        }

        /// <summary>
        /// Adds one loaded sprite. The underscore-separated tokens of the file name give the part
        /// type and name. The digits left after the markers are stripped tie the part to a GameData
        /// face part of the same group.
        /// </summary>
        public void AddSprite(string path, Sprite sprite)
        {
            var filePath = path;
            var fileName = Path.GetFileName(filePath);
            var pathWhitoutExt = filePath;
            pathWhitoutExt = pathWhitoutExt.Replace(".png", "");
            // For example, "eyes_12_l_line.png" loses ".png", "_l_", "line" and the underscores
            // and becomes "eyes12", whose first digit run "12" is the lookup number.
            var searchIdName = fileName.ToLower().Replace(".png", "").Replace("_l_", "").Replace("_r_", "")
                .Replace("_front_", "").Replace("_back_", "").Replace("_middle_", "").Replace(browsColorString, "")
                .Replace(irisColorString, "").Replace(whiteColorString, "").Replace(lineSprite, "")
                .Replace(colorSprite, "").Replace(shadowSprite, "").Replace("_", "").ToLower().Trim();

            var partName = "";
            var eachPartName = fileName.Split('_');

            var partType = EPortraitPartType.NONE;
            // The first token that names a type wins, e.g. "eyes" in "eyes_12_l_line.png". If no
            // token does, partName stays empty and partType stays NONE.
            foreach (var name in eachPartName)
            {
                partType = GetPartType(name);
                if (partType != EPortraitPartType.NONE)
                {
                    partName = name;
                    break;
                }
            }

            var dataPart = AddPartData(partName, pathWhitoutExt);
            foreach (var part in GameData.FaceParts)
            {
                // Both names contribute only their first run of digits. A name without digits
                // yields an empty string, so two digit-less names in the same group also match.
                // The first match wins.
                var newSearchID = Regex.Match(part.EditorObjectName, @"\d+").Value;
                var oldSearchID = Regex.Match(searchIdName, @"\d+").Value;
                if (GroupsDict[partType] == part.Group)
                    if (oldSearchID == newSearchID)
                    {
                        dataPart.ID = part.ID;
                        break;
                    }
            }

            // The sprite takes its file name because GetSprite selects sprites by the markers in
            // their names; the name set by the loader carries none.
            sprite.name = fileName;
            dataPart.PartSprites.Add(sprite);
            dataPart.Name = partName;
        }

        /// <summary>
        /// Returns the group's live list when a group exists, so changes to the result change the
        /// database; otherwise it returns a new empty list.
        /// </summary>
        public static List<PortraitPartData> GetAllParts(EPortraitPartType partType)
        {
            var list = GM.PortraitDataManager.PortraitsDataDB.PortraitGroupDatas
                ?.Find(data => data.PartType == partType)?.Parts;
            if (list == null) list = new List<PortraitPartData>();
            return list;
        }

        /// <summary>
        /// Expects a group for the part's type to exist, and returns -1 when the part is not in
        /// that group.
        /// </summary>
        public static int GetPartIndex(PortraitPartData part)
        {
            return GM.PortraitDataManager.PortraitsDataDB.PortraitGroupDatas.Find(data => data.PartType == part.PartType)
                .Parts.IndexOf(part);
        }

        public static List<ColorShadedData> GetAllColors(EPortraitColorType colorType)
        {
            return GM.PortraitDataManager.PortraitsDataDB.ColorsDatas.GetColorGroup(colorType).Colors;
        }


        public ColorShadedData GetColorData(EPortraitColorType colorType, int num)
        {
            var colorGorup = GM.PortraitDataManager.PortraitsDataDB.ColorsDatas.GetColorGroup(colorType);
            // An index past the end logs an error and returns a new ColorShadedData instead of
            // null.
            if (colorGorup.Colors.Count > num) return colorGorup.Colors[num];
            else
            {
                Debug.LogError("No such color found - " + colorType + " index - " + num);
                return new ColorShadedData();
            }
        }

        public static int GetColorIndex(EPortraitColorType colorType, ColorShadedData colorData)
        {
            return GM.PortraitDataManager.PortraitsDataDB.ColorsDatas.GetColorIndex(colorType, colorData);
        }

        private static string ColorsDataPath =>
            Application.streamingAssetsPath + "/CharacterPortraits/PortraitColors.json";

        public static void SaveColorsData()
        {
            var saveJsonData = JsonString.Serialize(typeof(PortraitColorsData),
                GM.PortraitDataManager.PortraitsDataDB.ColorsDatas, true);
            File.WriteAllText(ColorsDataPath, saveJsonData);
        }

        /// <summary>
        /// Runs GameManager.Init before reading GameData.Colors. The null-conditional chain skips
        /// adding a color when the manager, database or palette is missing.
        /// </summary>
        public static void LoadColorsData()
        {
            GM.GameManager?.Init();

            foreach (var colorData in GameData.Colors)
            {
                GM.PortraitDataManager?.PortraitsDataDB?.ColorsDatas?.AddColorData(colorData);
            }
        }

        /// <summary>
        /// Searches all groups in order and returns the first part with this ID, or null when none
        /// has it.
        /// </summary>
        public static PortraitPartData GetPartByID(long id)
        {
            foreach (var groupData in GM.PortraitDataManager.PortraitsDataDB.PortraitGroupDatas)
            foreach (var partData in groupData.Parts)
                if (partData.ID == id)
                    return partData;
            return null;
        }

        /// <summary>
        /// Empties only the sprite lists; groups, parts and their IDs stay.
        /// </summary>
        public void Clear()
        {
            foreach (var groupData in GM.PortraitDataManager.PortraitsDataDB.PortraitGroupDatas)
            foreach (var partData in groupData.Parts)
                partData.PartSprites.Clear();
        }

        /// <summary>
        /// Unknown IDs are dropped, so the result can be shorter than the input; otherwise the
        /// input order is kept.
        /// </summary>
        public static List<PortraitPartData> GetPartsByID(List<long> facepartIDs)
        {
            var portraitDB = GM.PortraitDataManager.PortraitsDataDB;
            var parts = new List<PortraitPartData>();
            foreach (var id in facepartIDs)
            {
                var part = GetPartByID(id);
                if (part != null) parts.Add(part);
            }

            return parts;
        }

        public static ColorShadedData GetColorByID(long id)
        {
            foreach (var groupColor in GM.PortraitDataManager.PortraitsDataDB.ColorsDatas.ColorsGroups)
            foreach (var color in groupColor.Colors)
                if (color.ID == id)
                    return color;
            return null;
        }

        public void SaveToFile()
        {
            FileManager.Save(PortraitGroupDatas, FileManager.EditorSavePath + "portraitsDB.dat");
        }

        public void LoadPartsFromAssets()
        {
            GM.PortraitDataManager.PortraitsDataDB.PortraitGroupDatas.Clear();
            GM.GameManager.Init();
        }
    }
}
