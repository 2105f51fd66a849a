using UnityEngine;

/// <summary>
/// Matrix that turns a screen position (pixels, as Input.mousePosition gives it) into a world
/// position for a camera: screen to clip space through the camera's pixel rect, then the inverse
/// of the camera's view-projection.
/// </summary>
public static class CustomProjection
{
    public static Matrix4x4 ScreenToWorldMatrix(this Camera camera)
    {
        var rect = camera.pixelRect;
        var screenToClip = Matrix4x4.Ortho(rect.xMin, rect.xMax, rect.yMin, rect.yMax, -1f, 1f);
        var worldToClip = camera.projectionMatrix * camera.worldToCameraMatrix;
        return worldToClip.inverse * screenToClip;
    }
}
