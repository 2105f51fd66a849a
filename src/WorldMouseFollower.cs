/*
 * Each LateUpdate moves this object toward the mouse. It works in world space through the camera,
 * or with UseUISpace sets a RectTransform's anchoredPosition from the input manager's UI mouse
 * position. UseLerp eases the move, and turning off UseFollow stops it.
 */
using VALSAFEN;
using VALSAFEN.Map;
using UnityEngine;

public class WorldMouseFollower : MonoBehaviour
{
    public Camera Camera;
    public bool UseUISpace;
    public bool UseFollow = true;
    public bool UseLerp = true;
    public Vector2 Offset;
    public float LerpSmoothFactor = 30;
    
    private Vector3 _mousePosition;

    void Awake()
    {
        if (Camera == null)
        {
            Camera = MapCameraManager.MapCamera?.Camera;
        }
    }

    private void LateUpdate()
    {
        // Until a map camera exists, each frame retries the lookup and skips moving.
        if (Camera == null)
        {
            Camera = MapCameraManager.MapCamera?.Camera;
            return;
        }
        
        if (UseFollow)
        {
            if (UseUISpace == false)
            {
                _mousePosition = Input.mousePosition;
                _mousePosition = Camera.ScreenToWorldPoint(_mousePosition);
                // Keeps this object's own depth, so only x and y follow the cursor.
                _mousePosition.z = transform.position.z;

                if (UseLerp)
                {
                    // The factor is deltaTime times LerpSmoothFactor: at 60 fps with 30 it is 0.5,
                    // closing half the gap each frame. Vector3.Lerp clamps factors above 1, so
                    // below 30 fps the object snaps to the cursor.
                    transform.position = Vector3.Lerp(transform.position, _mousePosition, Time.deltaTime * LerpSmoothFactor);
                }
                else
                {
                    transform.position = _mousePosition;
                }
                
            }
            else
            {
                _mousePosition = GM.InputManager.UIMousePos;

                var uiTransform = transform as RectTransform;
                // In UI space, an object without a RectTransform does not move.
                if (uiTransform != null)
                {
                    if (UseLerp)
                    {
                        uiTransform.anchoredPosition = Vector3.Lerp(uiTransform.anchoredPosition, _mousePosition, Time.deltaTime * LerpSmoothFactor);
                    }
                    else
                    {
                        uiTransform.anchoredPosition = _mousePosition;
                    }
                }
            }
        }
    }
}
