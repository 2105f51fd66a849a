/*
 * Builds a B-spline from a start object to an end object through PointsCount - 1 inner points. The
 * inner points are evenly spaced on the straight line and pushed sideways by Perlin noise, with
 * the push shrinking toward both ends. The spline is built on Start or whenever CreateSpline is
 * called, kept, and returned by GetSpline, and its control points are drawn as gizmos while the
 * object is selected.
 */
using System;
using System.Collections.Generic;
using Dreamteck.Splines;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class SplinePath : MonoBehaviour
{
    public GameObject startPosObject;
    public GameObject endPosObject;
    public int PointsCount = 5;
    public float NoiseScale = 1;
    public float NoiseAmplitude = 1;


    private Spline _spline;

    private void OnDrawGizmosSelected()
    {
        if (_spline == null)
        {
            return;
        }

        var splinePoints = _spline.points;

        for (var index = 0; index < splinePoints.Length; index++)
        {
            var point = splinePoints[index];
            Gizmos.DrawSphere(point.position, .5f);
        }
    }

    private void Start()
    {
        CreateSpline();
    }

    public void CreateSpline()
    {
        // If either end object is missing, the previously built spline is kept.
        if (startPosObject == null || endPosObject == null)
        {
            return;
        }
        var spline = new Spline(Spline.Type.BSpline);

        var splinePointsList = new List<SplinePoint>();

        var startPos = startPosObject.transform.position;
        var endPos = endPosObject.transform.position;

        var direction = (endPos - startPos).normalized;

        var distance = (startPos - endPos).magnitude;

        // Vector2.Perpendicular uses only x and y and turns the direction a quarter turn, so the
        // sideways push lies in the XY plane.
        var normalPerpendicular = Vector2.Perpendicular(direction);
        // The random offset shifts where the noise is sampled, so each build yields a different
        // curve.
        var offset = Random.Range(0, 1f);

        splinePointsList.Add(
            new SplinePoint(startPos)
        );

        for (var i = 1; i < PointsCount; i++)
        {
            // Inner points sit at i/PointsCount of the way, so PointsCount 5 gives 0.2, 0.4, 0.6
            // and 0.8, which is six points in all with the two ends.
            var length = distance / PointsCount * i;
            var point = startPos + direction * length;
            var percent = (float)i / PointsCount;
            // This weight rises to 0.5 at the middle and falls to 0 at the ends. For example,
            // percent 0.4 gives 0.4, and a noise value of 0.7 with amplitude 1 then pushes the
            // point by 0.2 × 0.4 = 0.08.
            var distancePercent = .5f - Mathf.Abs(percent - .5f);
            var offsetPoint =
                (Vector3)normalPerpendicular * (Mathf.PerlinNoise((percent + offset) * NoiseScale, offset * NoiseScale) - .5f) *
                NoiseAmplitude;

            splinePointsList.Add(
                new SplinePoint(point + offsetPoint * distancePercent)
            );
        }

        splinePointsList.Add(
            new SplinePoint(endPos)
        );

        spline.points = splinePointsList.ToArray();
        _spline = spline;
    }

    public Spline GetSpline()
    {
        return _spline;
    }
}
