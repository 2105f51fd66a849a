/*
 * Scatters random prefabs along a Dreamteck spline. Build samples evenly spaced points, optionally
 * jittered and offset in the spline's local frame, and PostBuild replaces earlier spawned objects
 * with new ones at those points. Positions and spawned objects are serialized, so the objects kept
 * under this transform are the ones destroyed on the next rebuild.
 */
using System;
using System.Collections.Generic;
using Dreamteck.Splines;
using VALSAFEN;
using UnityEngine;
using Random = UnityEngine.Random;

public class SplineObjectsController : SplineUser
{
    public float Spacing = 1;
    [Range(0f, 1f)]
    public float SpacingNoise = 1;
    public Vector3 SplineOffset = Vector3.zero;
    public Vector3 Offset = Vector3.zero;
    public List<GameObject> Prefabs = new();

    [SerializeField] private List<Vector3> _positions = new();
    [SerializeField] private List<GameObject> _objects = new();

    private void OnValidate()
    {
        Prefabs.RemoveAll(o => o == null);
    }

    protected override void Build()
    {
        base.Build();
        CalculatePositions();
    }

    private void CalculatePositions()
    {
        _positions.Clear();

        float length = 0f;

        if (computer != null)
        {
            length = computer.CalculateLength(0.0, 1f, 1f);
        }
        else if (user != null)
        {
            length = user.CalculateLength(0.0, 1f);
        }

        // Count is the length over Spacing, truncated, so a length of 10 with Spacing 3 gives 3
        // points.
        var count = (int)(length / Spacing);
        float localSpacingNoise = 0f;

        for (int i = 0; i < count; ++i)
        {
            if (SpacingNoise != 0)
            {
                // The jitter is in units of one spacing step, between -SpacingNoise and
                // SpacingNoise.
                localSpacingNoise = Random.Range(-SpacingNoise, SpacingNoise);
            }
            
            var offset = Vector3.zero;
            // For example, i = 2, count = 4 and noise 0.3 give 2.3 / 4 = 0.575. Clamping keeps the
            // first point from going below 0, and without noise the last point sits at
            // (count-1)/count, short of the end.
            var samplePercent = Mathf.Clamp01((float)(i + localSpacingNoise) / count);
            var sampleIndex = GetClippedSampleIndex(samplePercent);
            
            if (SplineOffset != Vector3.zero)
            {
                var splineResult = clippedSamples[sampleIndex];
                // The offset x moves sideways along minus cross(direction, normal), y moves along
                // the normal, and z moves along the direction.
                offset += SplineOffset.x * -Vector3.Cross(splineResult.direction, splineResult.normal) + SplineOffset.y * splineResult.normal + SplineOffset.z * splineResult.direction;
            }

            var position = EvaluatePosition(samplePercent);
            _positions.Add(position + offset);
        }
    }

    protected override void PostBuild()
    {
        base.PostBuild();
        CreateObjects();
    }

    /// <summary>
    /// Old objects are destroyed at once, before the new ones are spawned.
    /// </summary>
    void CreateObjects()
    {
        foreach (var pos in _objects)
        {
            DestroyImmediate(pos);
        }

        _objects.Clear();

        foreach (var pos in _positions)
        {
            var prefab = Prefabs.PickRandom();
            var go = Instantiate(prefab, transform);
            // The world position is set to the sample first, then Offset is added in the parent's
            // local space.
            go.transform.position = pos;
            go.transform.localPosition += Offset;
            _objects.Add(go);
        }
    }
}
