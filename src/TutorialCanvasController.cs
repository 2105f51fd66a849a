/*
 * Registers its CanvasGroup with TutorialManager on Awake. SetActive toggles only interactability,
 * leaving alpha and raycast blocking untouched.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(CanvasGroup))]
public class TutorialCanvasController : MonoBehaviour 
{
    [AutoReference]
    public CanvasGroup CanvasGroup;

    void OnValidate()
    {
        if (CanvasGroup == null) CanvasGroup = GetComponent<CanvasGroup>();
    }
    
    void Awake()
    {
        VALSAFEN.GM.TutorialManager.AddCanvas(this);
    }

    public void SetActive(bool active)
    {
        CanvasGroup.interactable = active;
    }
}
