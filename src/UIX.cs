/*
 * Forces an immediate layout rebuild under a transform. Canvases are updated first, then every
 * descendant is visited children-first, so each parent's LayoutGroup and ContentSizeFitter work
 * from sizes its children have already recalculated.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI框架扩展
/// </summary>
public static class UIX
{
    public static void UpdateLayout(Transform xform)
    {
        Canvas.ForceUpdateCanvases();
        UpdateLayout_Internal(xform);
    }

    private static void UpdateLayout_Internal(Transform xform)
    {
        if (xform == null || xform.Equals(null)) return;
        
        for (int i = 0; i < xform.childCount; i++)
        {
            UpdateLayout_Internal(xform.GetChild(i));
        }

        foreach (var comp in xform.GetComponents<LayoutGroup>())
        {
            comp.CalculateLayoutInputVertical();
            comp.CalculateLayoutInputHorizontal();
        }
        
        foreach (var comp in xform.GetComponents<ContentSizeFitter>())
        {
            comp.SetLayoutVertical();
            comp.SetLayoutHorizontal();
        }
    }
}
