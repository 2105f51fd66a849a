/*
 * Makes the assigned lines camera available through a static field; whichever instance wakes up
 * last sets it.
 */
using UnityEngine;

public class Lines_Camera : MonoBehaviour
{
    public static Camera Camera;
    public Camera LinesCamera;

    void Awake()
    {
        Camera = LinesCamera;
    }
}
