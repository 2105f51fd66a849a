namespace VALSAFEN.Map
{
    /// <summary>
    /// Where the map cameras and the camera navigation register themselves when they wake, by
    /// role; everything else looks them up here. Null until the map scene's objects have woken.
    /// </summary>
    public static class MapCameraManager
    {
        public static CameraController MapCamera { get; set; }
        public static CameraController UIMapCamera { get; set; }
        public static CameraController LinesCamera { get; set; }
        public static CameraController MapOverlayCamera { get; set; }
        public static CameraController MapFogCamera { get; set; }
        public static MapCameraNavigation MapCameraNavigation { get; set; }
        public static MapCameraCulling MapCameraCulling { get; set; }
    }
}
