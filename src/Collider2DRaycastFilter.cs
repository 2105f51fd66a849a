/*
 * Lets a UI element accept raycasts only where the pointer falls inside its Collider2D, giving it
 * a non-rectangular hit area.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
{
    private Collider2D myCollider;
    private RectTransform rectTransform;

    private void Awake()
    {
        myCollider = GetComponent<Collider2D>();
        rectTransform = GetComponent<RectTransform>();
    }

    public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
    {
        Vector3 worldPoint = Vector3.zero;

        // The screen point is first projected onto the rect's plane in world space; if that fails,
        // the hit is rejected without testing the collider.
        bool valid = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPoint);
        if (valid)
        {
            valid = myCollider.OverlapPoint(worldPoint);
        }

        return valid;
    }
}
