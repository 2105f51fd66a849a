namespace VALSAFEN.Map
{
    /// <summary>
    /// Role a CameraController registers under in MapCameraManager.
    /// </summary>
    public enum ECameraType
    {
        MapCamera,
        UIMapCamera,
        LinesCamera,
        MapOverlayCamera,
        MapFogCamera
    }
}
