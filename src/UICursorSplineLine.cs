/*
 * Redraws a spline every frame with its end pinned to the current mouse position.
 */
using UnityEngine;

public class UICursorSplineLine : SplineLine
{
    private void Update()
    {
        EndPos = Input.mousePosition;
        GetPath();
        DrawSpline();
    }
}
