namespace VALSAFEN.Portraits
{
    /// <summary>
    /// Layer of a portrait, from the background to the hat; NONE is no part.
    /// </summary>
    public enum EPortraitPartType
    {
        NONE,
        Back,
        Neck,
        Clothes,
        Face,
        Ears,
        Eyes,
        Nose,
        Mouth,
        FacialDetails,
        FacialHair,
        Hair,
        FacialObjects,
        Hat
    }
}
