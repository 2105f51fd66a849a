/*
 * Registers each map camera with the static MapCameraManager under the slot chosen by its
 * CameraType, so other code reaches the cameras through that manager.
 */
using UnityEngine;

namespace VALSAFEN.Map
{
    public class CameraController : MonoBehaviour
    {
        public ECameraType CameraType;
        public Camera Camera;

        /// <summary>
        /// Registration runs in Awake, so it happens before any Start. A CameraType matching no
        /// case registers nothing, and a later controller with the same type replaces the earlier
        /// one.
        /// </summary>
        private void Awake()
        {
            switch (CameraType)
            {
                case ECameraType.MapCamera:
                    MapCameraManager.MapCamera = this;
                    break;
                case ECameraType.UIMapCamera:
                    MapCameraManager.UIMapCamera = this;
                    break;
                case ECameraType.LinesCamera:
                    MapCameraManager.LinesCamera = this;
                    break;
                case ECameraType.MapOverlayCamera:
                    MapCameraManager.MapOverlayCamera = this;
                    break;
                case ECameraType.MapFogCamera:
                    MapCameraManager.MapFogCamera = this;
                    break;
            }
        }
    }
}
