/*
 * Holds the saved look of a character portrait (face part IDs, a clothing item and four shaded
 * colours) together with runtime-only state, and wraps it for display. PortraitData resolves its
 * IDs to part data through PortraitsDataDB. DisciplePortraitData asks PortraitGenerator for its
 * sprite on every read of Portrait.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.DeExtensions;
using LogicEngine;

namespace VALSAFEN.Portraits
{
    [Serializable]
    public class PortraitData : Data
    {
        /// <summary>
        /// NonSerialized fields like this one are runtime state and are skipped by serializers that
        /// honour that attribute.
        /// </summary>
        [NonSerialized]
        public bool IsMage = false;

        [NonSerialized]
        public bool IsDead = false;

        [NonSerialized]
        public Character Character = null;
        
        public long ClothingID;
        
        [NonSerialized]
        public clGender Gender;

        public ColorShadedData LineColor = new ColorShadedData();
        public ColorShadedData EyesColor = new ColorShadedData();
        public ColorShadedData SkinColor = new ColorShadedData();
        public ColorShadedData HairColor = new ColorShadedData();

        public List<long> FacePartsIDs = new List<long>();
        public List<long> FaceChangeIDs = new List<long>();



        public PortraitData()
        {
            ID = Uin.NewUIN;
        }

        /// <summary>
        /// Copy with a fresh ID: the face part list is duplicated, but the four colour objects are
        /// shared with the source, and FaceChangeIDs and Gender keep their defaults.
        /// </summary>
        public PortraitData(PortraitData data)
        {
            ID = Uin.NewUIN;
            
            IsMage = data.IsMage;
            IsDead = data.IsDead;
            Character = data.Character;

            FacePartsIDs = new List<long>(data.FacePartsIDs);
            ClothingID = data.ClothingID;

            LineColor = data.LineColor;
            EyesColor = data.EyesColor;
            SkinColor = data.SkinColor;
            HairColor = data.HairColor;
        }

        /// <summary>
        /// Takes the character's ID, so the portrait and its character share one ID.
        /// </summary>
        public PortraitData(Character character)
        {
            Character = character;
            ID = character.ID;
            Gender = character.Gender;
            IsDead = character.IsDead;
        }

        public List<PortraitPartData> GetFaceParts()
        {
            return PortraitsDataDB.GetPartsByID(FacePartsIDs);
        }
        
        public List<PortraitPartData> GetClothingParts()
        {
            List<PortraitPartData> parts = new List<PortraitPartData>();
            clItemType itemType = GameData.Items.Find(item => item.ID == ClothingID);

            if (itemType == null)
            {
                return parts;
            }

            // Keeps only the clothing item's parts not already among the face parts: FaceParts IDs
            // 5, 7, 9 with FacePartsIDs holding 7 resolve 5 and 9.
            var partsIDS = itemType.FaceParts.FindAll(part => !FacePartsIDs.Contains(part.ID));
            parts = PortraitsDataDB.GetPartsByID(partsIDS.Select(part => part.ID).ToList());
            
            return parts;
        }
    }

    public class DisciplePortraitData
    {
        public long PortraitID;

        public PortraitData Data;
        public Sprite Portrait => PortraitGenerator.GetPortrait(Data);

        public long ID = Uin.NewUIN;

        public DisciplePortraitData(PortraitData data)
        {
            // A zero ID counts as unset, so a fresh one is drawn instead.
            if (data.ID != 0)
            {
                ID = data.ID;
            }
            else
            {
                ID = Uin.NewUIN;
            }

            Data = data;
        }
    }
}
