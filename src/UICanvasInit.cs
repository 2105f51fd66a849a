/*
 * On Awake, gives the assigned Canvas the UI manager's camera as its world camera.
 */
using static VALSAFEN.GM;
using UnityEngine;

public class UICanvasInit : MonoBehaviour
{
    public Canvas Canvas;
    
    void Awake()
    {
        Canvas.worldCamera = UIManager.Camera;
    }
}
