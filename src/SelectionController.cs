/*
 * Shows or hides a selection marker, using the Selection object when set and falling back to the
 * Spine outline otherwise; it starts hidden in Awake.
 */
using UnityEngine;

public class SelectionController : MonoBehaviour
{
    public GameObject Selection;

    public SpineController SpineController;

    void Awake()
    {
        ShowSelection(false);
    }

    public void ShowSelection(bool visible = true)
    {
        if (Selection != null)
            Selection.SetActive(visible);
        else if (SpineController != null)
            SpineController.SetOutline(visible);
    }
}
