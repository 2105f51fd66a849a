namespace VALSAFEN.Portraits
{
    /// <summary>
    /// Which colour of a portrait a colour entry is for; NONE is none.
    /// </summary>
    public enum EPortraitColorType
    {
        NONE,
        SKIN,
        HAIR,
        EYE_IRIS,
        EYE_WHITE,
        LINE
    }
}
