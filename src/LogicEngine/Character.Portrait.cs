using System.Linq;
using VALSAFEN.Portraits;

namespace LogicEngine
{
    public partial class Character
    {
        /// <summary>
        /// The character's look as portrait data: face parts, face changes, the eye, hair and skin
        /// colours of the face, and the dress as clothing. The portrait takes the character's ID.
        /// </summary>
        public PortraitData GetPortraitData()
        {
            var data = new PortraitData(this);
            if (Face != null)
            {
                data.FacePartsIDs = Face.FaceParts.Where(part => part != null).Select(part => part.ID).ToList();
                data.FaceChangeIDs = Face.FaceChanges.Where(change => change != null).Select(change => change.ID).ToList();
                foreach (var color in Face.Colors)
                {
                    if (color == null)
                        continue;
                    if (color.ColorType == GameData.ColorTypes_Obj.Eyes)
                        data.EyesColor = new ColorShadedData(color);
                    else if (color.ColorType == GameData.ColorTypes_Obj.Hair)
                        data.HairColor = new ColorShadedData(color);
                    else if (color.ColorType == GameData.ColorTypes_Obj.Skin)
                        data.SkinColor = new ColorShadedData(color);
                }
            }
            if (Dress?.ItemType != null)
                data.ClothingID = Dress.ItemType.ID;
            return data;
        }

        /// <summary>
        /// Rebuilds the face from portrait data (the reverse of GetPortraitData): parts and face
        /// changes by ID (unknown IDs are skipped) and one eye, hair and skin colour each.
        /// </summary>
        public void SetPortraitData(PortraitData data)
        {
            var face = new clFace();
            foreach (var partID in data.FacePartsIDs)
            {
                var part = GameData.FaceParts.Find(f => f.ID == partID);
                if (part != null)
                    face.FaceParts.Add(part);
            }
            foreach (var changeID in data.FaceChangeIDs)
            {
                var change = GameData.FaceChanges.Find(c => c.ID == changeID);
                if (change != null)
                    face.FaceChanges.Add(change);
            }

            var eyesColor = data.EyesColor.GetColor();
            eyesColor.ColorType = GameData.ColorTypes_Obj.Eyes;
            face.Colors.Add(eyesColor);

            var hairColor = data.HairColor.GetColor();
            hairColor.ColorType = GameData.ColorTypes_Obj.Hair;
            face.Colors.Add(hairColor);

            var skinColor = data.SkinColor.GetColor();
            skinColor.ColorType = GameData.ColorTypes_Obj.Skin;
            face.Colors.Add(skinColor);

            Face = face;
        }
    }
}
