/*
 * Fades the items of a radial layout by their polar angle. Each time the layout's rotation
 * changes, every listed canvas group is fully shown inside the visible angle range and faded
 * linearly just outside it. Optionally, items outside the range stop taking input. The handler
 * subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System;
using UnityEngine.UI.Extensions;
using System.Collections.Generic;
using UnityEngine.UI;
using Object = System.Object;

public class UIRadialAlphaController : MonoBehaviour
{
    public RadialLayout RadialLayout;
    public List<CanvasGroup> CanvasGroupsList = new List<CanvasGroup>();

    [Range(0, 360)] 
    public float SoftFadeRange = 10;
    public float MinAngleVisible = 0;
    public float MaxAngleVisible = 45;

    public bool DisableInteractable = true;
    public bool DisableBlocksRaycast = true;

    private void Awake()
    {
        RadialLayout.OnRotationChanged += OnRotationChanged;
    }

    private void OnDestroy()
    {
        RadialLayout.OnRotationChanged -= OnRotationChanged;
    }

    private void OnValidate()
    {
        // Reapplies the fading whenever inspector values change, so the result is visible while
        // editing.
        OnRotationChanged(0);
    }

    private void OnRotationChanged(float rotationAngle)
    {
        foreach (var canvasGroup in CanvasGroupsList)
        {
            var rt = (RectTransform)canvasGroup.transform;
            // The angle comes from the item's local position around the parent's origin, in
            // degrees from -180 to 180, with 0 pointing right.
            var currentAngle = Mathf.Atan2(rt.localPosition.y, rt.localPosition.x) * Mathf.Rad2Deg;

            float alpha = 0;
            var visible = false;
            if (currentAngle >= MinAngleVisible && currentAngle <= MaxAngleVisible)
            {
                alpha = 1;
                visible = true;
            }

            if (currentAngle < MinAngleVisible)
            {
                // Alpha falls by one per SoftFadeRange degrees past the edge: with Min 0 and
                // SoftFadeRange 10, -5° gives 0.5 and -10° or beyond gives 0.
                alpha = Mathf.Clamp01(1 - (Mathf.Abs(currentAngle - MinAngleVisible) / SoftFadeRange));
            }
            else if (currentAngle > MaxAngleVisible)
            {
                alpha = Mathf.Clamp01(1 - (Mathf.Abs(currentAngle - MaxAngleVisible) / SoftFadeRange));
            }

            canvasGroup.alpha = alpha;

            if (DisableBlocksRaycast)
            {
                // Only items strictly inside the range count as visible, so partly faded items
                // still lose raycasts and interactivity.
                canvasGroup.blocksRaycasts = visible;
            }

            if (DisableInteractable)
            {
                canvasGroup.interactable = visible;
            }
        }
    }
}
