/*
 * Tracks the map camera's view as an axis-aligned box in the static Bounds field. It raises the
 * static OnBoundsChange event when the view size or the camera position drifts far enough from the
 * last reported state. Awake must run before other code reads MapCamera or CameraSize, because it
 * publishes the inspector camera statically and registers this instance with MapCameraManager.
 */
using System;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using Sirenix.Utilities;
using UnityEngine;

public class MapCameraCulling : MonoBehaviour
{
    public static Action<Bounds> OnBoundsChange;
    
    public static Camera MapCamera;
    public static Bounds Bounds;

    public float CullingScaleCoef = 0.25f;
    
    public float BoundsChangeInterval = 20f;
    public float PosChangeInterval = 10f;

    public Camera Camera;
    private Bounds prevBounds;
    private Vector3 prevPos = Vector3.zero;


    public static float CameraSize
    {
        get => MapCamera.orthographicSize;
    }

    private void Awake()
    {
        MapCameraManager.MapCameraCulling = this;
        // The instance field Camera is copied into the static MapCamera, which every static
        // accessor and bounds method reads.
        MapCamera = Camera;
        
        prevBounds = GetCullingBounds();
    }

    private void Update()
    {
        bool invokeChangeEvent = false;

        // An event fires when the bounds size changes by more than 20 or the camera moves more
        // than 10 units since the last event. For example, moving 12 units triggers it, and both
        // baselines are then reset. GetCullingBounds also refreshes the static Bounds every frame.
        if ((prevBounds.size - GetCullingBounds().size).magnitude > BoundsChangeInterval 
            || (prevPos - MapCamera.transform.position).magnitude > PosChangeInterval)
        {
            prevBounds = GetCullingBounds();
            prevPos = MapCamera.transform.position;
            invokeChangeEvent = true;
        }
        

        if (invokeChangeEvent)
            OnBoundsChange?.Invoke(Bounds);
    }
    
    Bounds GetCullingBounds()
    {
        // The box is centred on the viewport centre at the far clip plane. Its half-size on each
        // axis is the absolute offset to the top-right corner, so doubling that gives the full
        // width and height. The depth is fixed at 1000000 so the box covers the whole view along
        // that axis.
        var cameraPos = MapCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, MapCamera.farClipPlane));
        var boundsSize = (MapCamera.ViewportToWorldPoint(new Vector3(1f, 1f, MapCamera.farClipPlane)) - cameraPos).Abs();
        
        return Bounds = new Bounds(cameraPos, 
            new Vector3(boundsSize.x * 2f, boundsSize.y * 2f, 1000000));
    }

    public Bounds GetBounds()
    {
        var cameraPos = MapCamera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, MapCamera.farClipPlane));
        var boundsSize = (MapCamera.ViewportToWorldPoint(new Vector3(1f, 1f, MapCamera.farClipPlane)) - cameraPos).Abs();

        return Bounds = new Bounds(cameraPos,
            new Vector3(boundsSize.x * 2f, boundsSize.y * 2f, 1000000));
    }
}
