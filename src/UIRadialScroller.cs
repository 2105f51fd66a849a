/*
 * Rotates a radial layout in steps from mouse-wheel scrolls and vertical drags. A scroll sets
 * _finalRotationAngle, snapped to a multiple of 15°. LateUpdate eases the layout's RotationAngle,
 * and optionally RotationObject's z rotation, toward that target each frame. A drag turns into a
 * scroll each time its accumulated vertical distance passes DragThreshold.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;

public class UIRadialScroller : MonoBehaviour, IScrollHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public RadialLayout RadialLayout;
    public GameObject RotationObject;

    [Range(0f, 360f)] public float StartAngle = 180;
    public float ScrollAngle = 15;
    public float ScrollSensivity = 1f;
    public float DragThreshold = 10;

    private float _timeDiff;

    private float _finalRotationAngle = 0;
    /// <summary>
    /// The number of queued steps; LateUpdate resets it to the 15° steps still left to travel.
    /// </summary>
    private int _scrollCount = 0;

    Vector2 m_PointerStartLocalCursor = Vector2.zero;
    Vector2 m_ContentStartPosition = Vector2.zero;
    Boolean m_Dragging = false;
    float _currentDragDistance = 0;

    private void Awake()
    {
        if (RadialLayout != null)
        {
            RadialLayout.StartAngle = StartAngle;
        }

        if (RotationObject != null)
        {
            RotationObject.transform.rotation = Quaternion.Euler(0, 0, StartAngle);
        }
    }

    public void OnScroll(PointerEventData eventData)
    {
        if (RadialLayout != null)
        {
            var direction = ScrollAngle;
            if (eventData.scrollDelta.y < 0)
            {
                direction = -direction;
            }

            _scrollCount++;
            // The target is counted from the current angle, so steps still in flight are added
            // back: for example, at 10° with one step pending, a second up-scroll gives 10 + 15·2
            // = 40, which snaps to 45.
            _finalRotationAngle = RadialLayout.RotationAngle + direction * _scrollCount;
            // The snap uses a fixed 15°, independent of ScrollAngle.
            _finalRotationAngle = Mathf.Round(_finalRotationAngle / 15f) * 15f;
        }
    }

    private void LateUpdate()
    {
        // Lerping by deltaTime·ScrollSensivity moves a fraction of the remaining gap each frame,
        // so the angle approaches the target smoothly and slows near it.
        RadialLayout.RotationAngle =
            Mathf.Lerp(RadialLayout.RotationAngle, _finalRotationAngle, Time.deltaTime * ScrollSensivity);

        if (RotationObject)
        {
            // StartAngle is added back because Awake set the object's base rotation to it.
            var rotation = Quaternion.Euler(0, 0, StartAngle + _finalRotationAngle);
            RotationObject.transform.rotation =
                Quaternion.SlerpUnclamped(RotationObject.transform.rotation, rotation, Time.deltaTime * ScrollSensivity);
        }

        // For example, 40° from the target gives 40/15 = 2.67, which rounds to 3 pending steps.
        _scrollCount = Mathf.RoundToInt(Mathf.Abs(_finalRotationAngle - RadialLayout.RotationAngle) / 15f);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _currentDragDistance = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only vertical movement counts, and opposite movements cancel each other out.
        _currentDragDistance += eventData.delta.y;
        if (Mathf.Abs(_currentDragDistance) > DragThreshold)
        {
            // The drag delta stands in for the scroll delta, so downward motion (negative y)
            // scrolls in the negative direction; the distance is then reset so each further
            // threshold-length triggers another step.
            eventData.scrollDelta = eventData.delta;
            OnScroll(eventData);
            _currentDragDistance = 0;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _currentDragDistance = 0;
    }
}
