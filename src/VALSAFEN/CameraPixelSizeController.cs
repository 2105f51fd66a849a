/*
 * Sets the orthographic camera size once at startup so one world unit spans PixelPerUnit screen
 * pixels. For example, a 1080-pixel-high screen at 100 gives 5.4.
 */
using UnityEngine;

namespace VALSAFEN
{
    [RequireComponent(typeof(Camera))]
    public class CameraPixelSizeController : MonoBehaviour
    {
        public int PixelPerUnit = 100;
        private Camera camera;

        private void Awake()
        {
            camera = GetComponent<Camera>();
            camera.orthographicSize = Screen.height / (2f * PixelPerUnit);
        }
    }
}
