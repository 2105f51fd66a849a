/*
 * Scales this object with the map camera's distance from its anchor. The scale is worked out once
 * at Start and again on each MapCameraCulling bounds-change event. Below CameraMinSize the object
 * uses ObjectMinSize, above CameraMaxSize it uses ObjectMaxSize, and in between it interpolates
 * linearly, tweening to the new scale over 0.2 s.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using UnityEngine;

public class CameraZoomAutoScale : MonoBehaviour
{
    public float ObjectMinSize = 0.5f;
    public float ObjectMaxSize = 1f;
    
    public float CameraMinSize = 1f;
    public float CameraMaxSize = 50f;

    void Awake()
    {
        // The event is static, so the handler is removed in OnDestroy to stop callbacks reaching a
        // destroyed object.
        MapCameraCulling.OnBoundsChange += OnBoundsChange;
    }

    void Start()
    {
        OnBoundsChange();
    }
    
    /// <summary>
    /// The bounds argument is ignored and only CameraDistance matters. With the defaults, a
    /// distance of 25.5 gives 0.5 + 0.5 × (25.5 − 1) / 49 = 0.75. A distance exactly equal to
    /// either limit matches no branch, so the current scale is kept.
    /// </summary>
    void OnBoundsChange(Bounds bounds = default)
    {
        float cameraDistance = MapCameraManager.MapCameraNavigation.CameraDistance;

        var scale = gameObject.transform.localScale;
        if (cameraDistance < CameraMinSize)
            scale = Vector3.one * ObjectMinSize;
        else if (cameraDistance > CameraMaxSize)
            scale = Vector3.one * ObjectMaxSize;
        else if (cameraDistance > CameraMinSize && cameraDistance < CameraMaxSize)
        {
            var newScale = ObjectMinSize + (ObjectMaxSize - ObjectMinSize) * (cameraDistance - CameraMinSize) /
                (CameraMaxSize - CameraMinSize);
            scale = Vector3.one * newScale;
        }

        // Starting a tween only when the target differs avoids restarting an identical tween on
        // every event.
        if (gameObject.transform.localScale != scale)
            gameObject.transform.DOScale(scale, 0.2f).SetEase(Ease.InOutSine);
    }

    void OnDestroy()
    {
        MapCameraCulling.OnBoundsChange -= OnBoundsChange;
    }
}
