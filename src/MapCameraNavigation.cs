/*
 * Drives the map camera rig. CameraAnchor is panned by scroll axes, screen-edge hovering, tweened
 * focus and direct placement. MapCamera zooms either by orthographic size or by local z, and
 * CameraRotationAnchor pitches along CameraAngleCurve as the zoom changes. LateUpdate handles
 * input each focused frame: zoom or zoom inertia, axis panning, edge panning, then clamping the
 * anchor to the loaded map's world extent. Awake subscribes to GM events and registers the
 * instance with MapCameraManager, and OnDestroy unsubscribes.
 */
using DG.Tweening;
using LogicEngine;
using VALSAFEN;
using VALSAFEN.Map;
using VALSAFEN.UI;
using System;
using UnityEngine;

public static class ExtensionMethods_Camera
{
    /// <summary>
    /// A horizontal plane through the world origin with its normal +Y, which is the ground for
    /// mouse picking.
    /// </summary>
    static Plane xzPlane = new Plane(Vector3.up, Vector3.zero);
    /// <summary>
    /// Projects the mouse onto the Y = 0 plane. A miss with distance below −1 means the plane is
    /// behind the ray, so the mirrored point is returned. A parallel ray reports 0, logs a message
    /// and returns Vector3.zero.
    /// </summary>
    public static Vector3 MouseOnPlane( this Camera camera )
    {
        Ray ray = camera.ScreenPointToRay( Input.mousePosition );

        float rayDistance;
        if ( xzPlane.Raycast( ray, out rayDistance ) )
        {
            return ray.GetPoint( rayDistance );
        }
        else if ( rayDistance < -1 )
        {
            return ray.GetPoint( -rayDistance );
        }
        else
        {
            Debug.Log( "ExtensionMethods_Camera.MouseOnPlane: plane is behind camera or ray is parallel to plane! " + rayDistance );
        }
        return Vector3.zero;
    }
}


public class MapCameraNavigation : MonoBehaviour
{
    public GameObject CameraAnchor;
    public AnimationCurve CameraAngleCurve;
    public GameObject CameraRotationAnchor;
    public Camera MapCamera;

    /// <summary>
    /// This is the straight-line distance from the camera to the anchor, used both as the zoom
    /// measure and to scale pan speed.
    /// </summary>
    public float CameraDistance => Vector3.Distance(MapCamera.transform.position, CameraAnchor.transform.position);

    public float AxisMoveCoef = 1.5f;

    public float PanSpeed = 1f;
    public float PanInertiaTime = 1f;

    public float ZoomSpeed = 1f;
    public float ZoomInertiaTime = 0.5f;

    /// <summary>
    /// x is the closest zoom and y the farthest. These are orthographic sizes for an orthographic
    /// camera and distances otherwise.
    /// </summary>
    public Vector2 ClampSize = new Vector2(1f, 200f);

    private Vector3 startCameraPos = Vector3.zero;
    private Vector3 startMousePos = Vector3.zero;
    private Vector3 currMousePos = Vector3.zero;

    private bool isDrag = false;

    private Vector3 moveDirection = Vector3.zero;

    private Vector2Int _dimensions;

    private bool isKeyDrag = false;
    
    void Awake()
    {
        GM.EventManager.OnMapDataLoaded += OnMapDataLoaded;
        GM.InputManager.OnKeyPress += OnMouseClick;
        GM.InputManager.OnMouseHold += OnMouseHold;
        
        MapCameraManager.MapCameraNavigation = this;

        // Clamping here keeps the inspector's starting zoom inside ClampSize before the first
        // frame.
        ClampZoom();

    }

    private void OnMapDataLoaded(HexMap map)
    {
        _dimensions = map.GetDimensions();
    }

    private float zoomDirection;
    private float moveInertiaTimer;
    private float zoomInertiaTimer;

    private void MouseEdgeMoveCamera()
    {
        if (GM.InputManager.IsOverUI)
            return;
        
        var moveVector = Vector3.zero;
        var scrollSpeed = 75f;

        // Hovering within 40 pixels of a screen edge pans at a base rate of 75 per second.
        // Screen-vertical movement is held in moveVector.z.
        var boundary = 40;
        if (Input.mousePosition.x > Screen.width - boundary)
        {
            moveVector.x += scrollSpeed * Time.deltaTime;

        }
        else if (Input.mousePosition.x < boundary)
        {
            moveVector.x -= scrollSpeed * Time.deltaTime;

        }

        if (Input.mousePosition.y > Screen.height - boundary)
        {
            moveVector.z += scrollSpeed * Time.deltaTime;

        }
        else if (Input.mousePosition.y < boundary)
        {
            moveVector.z -= scrollSpeed * Time.deltaTime;
        }

        // Screen-vertical movement is applied to the anchor's world Y. The speed scales with
        // CameraDistance / 100. At distance 50, 60 fps and a coefficient of 1.5, one frame moves
        // 1.25 × 1.5 × 0.5 ≈ 0.94 units.
        var dirVector = new Vector3(moveVector.x, moveVector.z) * AxisMoveCoef * CameraDistance / 100f;
        Vector3.Lerp(CameraAnchor.transform.position, dirVector, 0.5f);
        CameraAnchor.transform.position += dirVector;
    }

    /// <summary>
    /// For a perspective camera, an out-of-range distance is corrected by moving along the camera's
    /// forward axis by the overshoot. Being too close moves it back, and being too far moves it
    /// forward.
    /// </summary>
    private void ClampZoom()
    {
        if (MapCamera.orthographic)
        {
            MapCamera.orthographicSize = Mathf.Clamp(MapCamera.orthographicSize, ClampSize.x, ClampSize.y);
        }
        else
        {
            if (CameraDistance < ClampSize.x)
            {
                MapCamera.transform.localPosition -= MapCamera.transform.forward *
                                                     Mathf.Abs(CameraDistance - ClampSize.x);
            }
            else if (CameraDistance > ClampSize.y)
            {
                MapCamera.transform.localPosition += MapCamera.transform.forward *
                                                     Mathf.Abs(CameraDistance - ClampSize.y);
            }
        }
    }

    void OnDestroy()
    {
        GM.EventManager.OnMapDataLoaded -= OnMapDataLoaded;
        GM.InputManager.OnKeyPress -= OnMouseClick;
        GM.InputManager.OnMouseHold -= OnMouseHold;
    }
    
    /// <summary>
    /// Held arrow keys add unit directions, which are normalized and then moved at 10 units per
    /// second. Normalizing keeps diagonal movement from being faster.
    /// </summary>
    void OnKeyHold(KeyCode keyCode)
    {
        var speed = 10f;

        switch (keyCode)
        {
            case KeyCode.UpArrow:
                moveDirection += Vector3.up;
                isKeyDrag = true;
                break;
            case KeyCode.DownArrow:
                moveDirection += Vector3.down;
                isKeyDrag = true;
                break;
            case KeyCode.LeftArrow:
                moveDirection += Vector3.left;
                isKeyDrag = true;
                break;
            case KeyCode.RightArrow:
                moveDirection += Vector3.right;
                isKeyDrag = true;
                break;
            default:
                break;
        }

        if (isKeyDrag)
        {
            moveDirection = moveDirection.normalized;
            moveDirection *= speed;
            CameraAnchor.transform.position += moveDirection * Time.deltaTime;
        }
    }

    void OnMouseHold(KeyCode keyCode)
    {
        switch (keyCode)
        {
            case KeyCode.Mouse2:
                HoldDrag();

                break;
            default:
                break;
        }
    }

    void HoldDrag()
    {
        
    }

    /// <summary>
    /// A left click records the start positions for drag panning and resets the pan inertia timer.
    /// </summary>
    void OnMouseClick(KeyCode keyCode)
    {
        switch (keyCode)
        {
            case KeyCode.Mouse0:
            {
                moveInertiaTimer = 0f;
                startCameraPos = MapCamera.transform.position;
                startMousePos = Input.mousePosition;
                break;
            }
        }
    }

    void LateUpdate()
    {
        if (!Application.isFocused)
            return;

        var gameObjectUnderPointer = GM.InputManager.CurrentInput.GameObjectUnderPointer();
        // Zoom and axis panning are allowed only over the map form or over nothing at all, so
        // scrolling over other UI leaves the camera alone.
        var zoomAllowed = GM.InputManager.IsOverForm(typeof(UIMapForm)) || gameObjectUnderPointer == null;

        // A scroll above the 0.01 dead zone restarts zoom inertia with a fresh direction.
        // Otherwise the previous direction keeps decaying.
        if (zoomAllowed && Math.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0.01f)
        {
            zoomInertiaTimer = 0f;
            zoomDirection = Input.GetAxis("Mouse ScrollWheel");
            Zoom();
        }
        else
        {
            InertiaZoom();
        }

        if (zoomAllowed)
            MoveByAxis();

        if (GM.UIManager.MapInteractivity)
            MouseEdgeMoveCamera();

        // Clamping runs last so any movement this frame, from whichever source, ends up inside the
        // map.
        ClampPosition();
    }

    private void MoveByAxis()
    {
        var h = Input.GetAxis("Horizontal");
        var v = Input.GetAxis("Vertical");
        
        // Axis input pans in world X/Y, scaled by zoom distance so the screen-space speed stays
        // similar at any zoom.
        var dirVector = new Vector3(h, v) * AxisMoveCoef * CameraDistance / 100f;
        CameraAnchor.transform.position += dirVector;
    }

    private void ClampPosition()
    {
        // Without a loaded game map there are no limits to clamp against.
        if (LogicEngine.SM.Game?.Map == null)
            return;
        
        var minHexCoord = LogicEngine.SM.Game.Map.MinCoord();
        var maxHexCoord = LogicEngine.SM.Game.Map.MaxCoord();
        
        _dimensions.y += 1;
        var mapCoordMin = GM.MapManager.HexMapView.GetWorldPosition(minHexCoord);
        var mapCoordMax = GM.MapManager.HexMapView.GetWorldPosition(maxHexCoord);

        var centerViewScreenPosition = MapCamera.MouseOnPlane();
        centerViewScreenPosition.y = centerViewScreenPosition.z;
        var center = (Vector2)CameraAnchor.transform.position;
        
        // Min and max are taken per axis because the world positions of the minimum and maximum
        // hex coords need not be ordered on each axis.
        float xMin = Mathf.Min(mapCoordMin.x, mapCoordMax.x);
        float xMax = Mathf.Max(mapCoordMin.x, mapCoordMax.x);
        float yMin = Mathf.Min(mapCoordMin.y, mapCoordMax.y);
        float yMax = Mathf.Max(mapCoordMin.y, mapCoordMax.y);
        
        center.x = Mathf.Clamp(center.x, xMin, xMax);
        center.y = Mathf.Clamp(center.y, yMin, yMax);

        // Assigning a Vector2 also sets the anchor's z to 0.
        CameraAnchor.transform.position = center;
    }

    /// <summary>
    /// Zoom keeps coasting after the wheel stops. zoomDirection is lerped toward 0 by timer /
    /// ZoomInertiaTime, where the timer grows by the frame time and wraps to 0 past
    /// ZoomInertiaTime. Below 0.01 the direction snaps to 0 and the method stops.
    /// </summary>
    void InertiaZoom()
    {
        if (Math.Abs(zoomDirection) < 0.01f)
        {
            zoomDirection = 0f;
            return;
        }

        if (zoomInertiaTimer > ZoomInertiaTime)
        {
            zoomInertiaTimer = 0f;
        }
        else
        {
            zoomInertiaTimer += Time.deltaTime;
        }

        zoomDirection = Mathf.Lerp(zoomDirection, 0, zoomInertiaTimer / (ZoomInertiaTime));

        if (MapCamera.orthographic)
        {
            // The zoom step is proportional to the current size. At size 20 and a direction of
            // 0.1, the size shrinks by 0.2.
            var orthoCooficent = MapCamera.orthographicSize / 10f;
            MapCamera.orthographicSize -= zoomDirection * orthoCooficent;
        }
        else
        {
            var newPos = MapCamera.transform.localPosition + new Vector3(0, 0, zoomDirection * ZoomSpeed);
            // A perspective step is taken only if the new local position stays strictly inside
            // ClampSize. Otherwise it is dropped, and ClampZoom corrects any remaining overshoot.
            if (newPos.magnitude > ClampSize.x && newPos.magnitude < ClampSize.y)
            {
                MapCamera.transform.localPosition = newPos;
            }
        }

        ClampZoom();
        SetCameraAngle();
    }

    void Zoom()
    {
        if (MapCamera.orthographic)
        {
            var orthoCooficent = MapCamera.orthographicSize / 10f;
            // An orthographic scroll uses the raw wheel delta. A delta of 1 at size 20 brings the
            // size to 18.
            MapCamera.orthographicSize -= Input.mouseScrollDelta.y * (orthoCooficent);
        }
        else
        {
            var newPos = MapCamera.transform.localPosition + new Vector3(0, 0, zoomDirection * ZoomSpeed);
            if (newPos.magnitude > ClampSize.x && newPos.magnitude < ClampSize.y)
            {
                MapCamera.transform.localPosition = newPos;
            }
        }

        ClampZoom();
        SetCameraAngle();
    }

    /// <summary>
    /// The pitch is taken from CameraAngleCurve at the zoom fraction (|z| − min) / (max − min).
    /// With ClampSize (1, 200) and z = −100.5, that is 99.5 / 199 = 0.5.
    /// </summary>
    void SetCameraAngle()
    {
        var normalize = ClampSize.y - ClampSize.x;
        var cameraPercent = Mathf.Abs((Mathf.Abs(MapCamera.transform.localPosition.z) - ClampSize.x) / normalize);
        var angle = CameraAngleCurve.Evaluate(cameraPercent);

        CameraRotationAnchor.transform.localRotation = Quaternion.Euler(angle, 0f, 0f);
    }


    /// <summary>
    /// This method cancels tweens on the camera transform, then places the anchor at the click-time
    /// camera position plus the world-space mouse delta, with z forced to 0.
    /// </summary>
    void Drag()
    {
        isDrag = true;
        currMousePos = Input.mousePosition;

        MapCamera.gameObject.transform.DOKill();

        moveDirection = MapCamera.ScreenToWorldPoint(startMousePos) - MapCamera.ScreenToWorldPoint(currMousePos);
        var pos = startCameraPos + moveDirection;
        pos.z = 0;
        CameraAnchor.transform.position = pos;
    }

    /// <summary>
    /// Pan inertia uses the same decay pattern as InertiaZoom, driven by PanInertiaTime, and moves
    /// the anchor by moveDirection per second.
    /// </summary>
    void InertionDrag()
    {
        if (moveDirection.magnitude < 0.0001f)
        {
            moveDirection = Vector3.zero;
            return;
        }

        if (moveInertiaTimer > PanInertiaTime)
        {
            moveInertiaTimer = 0f;
        }
        else
        {
            moveInertiaTimer += Time.deltaTime;
        }

        moveDirection = Vector3.Lerp(moveDirection, Vector3.zero, (moveInertiaTimer / PanInertiaTime));
        CameraAnchor.transform.position += moveDirection * Time.deltaTime;
    }

    public void FocusOn(HexCoord coord)
    {
        // The HexCoord's q and r are used as the x and y map coordinates.
        FocusOn(new Vector2Int(coord.q, coord.r));
    }

    public void FocusOn(Vector2Int pos)
    {
        // The anchor tweens over 1 s. SetPosition, by contrast, jumps immediately.
        CameraAnchor.transform.DOMove((Vector3) MapUtilities.MapToWorldPos(pos), 1f).SetEase(Ease.InOutCubic);
    }

    public void SetPosition(Vector2Int pos)
    {
        CameraAnchor.transform.position = (Vector3) MapUtilities.MapToWorldPos(pos);
    }

    public void SetPosition(HexCoord coord)
    {
        CameraAnchor.transform.position = (Vector3) MapUtilities.MapToWorldPos(new Vector2Int(coord.q, coord.r));
    }

    public void ZoomIn()
    {
        // This puts the camera at the closest allowed distance along local −Z, then re-clamps and
        // updates the pitch.
        MapCamera.transform.localPosition = new Vector3(0, 0, -ClampSize.x);
        ClampZoom();
        SetCameraAngle();
    }
}
