// Stand-in for Dreamteck Splines: spline points, a SplineComputer that evaluates them, and the SplineUser base that samples it.
using System;
using UnityEngine;

namespace Dreamteck.Splines
{
    [Serializable]
    public struct SplinePoint
    {
        public Vector3 position;
        public Vector3 normal;
        public float size;
        public Color color;

        public SplinePoint(Vector3 p)
        {
            position = p;
            normal = Vector3.up;
            size = 1;
            color = Color.white;
        }
    }

    /// <summary>A point of an evaluated spline.</summary>
    public class SplineSample
    {
        public Vector3 position;
        public Vector3 direction = Vector3.forward;
        public Vector3 normal = Vector3.up;
        public double percent;
    }

    [Serializable]
    public class Spline
    {
        public enum Type
        {
            Hermite,
            BSpline,
            Linear,
        }

        public Type type;
        public SplinePoint[] points = new SplinePoint[0];

        public Spline(Type type)
        {
            this.type = type;
        }

        /// <summary>Position at percent (0..1) along the spline: straight lines for Linear, a uniform cubic B-spline for BSpline, otherwise a curve through the points.</summary>
        public Vector3 EvaluatePosition(double percent)
        {
            int n = points.Length;
            if (n == 0) return Vector3.zero;
            if (n == 1) return points[0].position;
            float f = Mathf.Clamp01((float)percent) * (n - 1);
            int i = Mathf.Min((int)f, n - 2);
            float t = f - i;
            Vector3 p0 = points[Mathf.Max(i - 1, 0)].position;
            Vector3 p1 = points[i].position;
            Vector3 p2 = points[i + 1].position;
            Vector3 p3 = points[Mathf.Min(i + 2, n - 1)].position;
            float t2 = t * t;
            float t3 = t2 * t;
            switch (type)
            {
                case Type.Linear:
                    return p1 + (p2 - p1) * t;
                case Type.BSpline:
                    return ((1 - t) * (1 - t) * (1 - t) * p0 + (3 * t3 - 6 * t2 + 4) * p1 + (-3 * t3 + 3 * t2 + 3 * t + 1) * p2 + t3 * p3) / 6f;
                default:
                    return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
            }
        }

        /// <summary>Length between two percents, summed over straight steps (10 per segment, times resolution).</summary>
        public float CalculateLength(double from = 0, double to = 1, double resolution = 1)
        {
            if (points.Length < 2 || to <= from) return 0;
            int steps = Math.Max(1, (int)Math.Ceiling((points.Length - 1) * 10 * resolution * (to - from)));
            float length = 0;
            Vector3 previous = EvaluatePosition(from);
            for (int i = 1; i <= steps; i++)
            {
                Vector3 current = EvaluatePosition(from + (to - from) * i / steps);
                length += (current - previous).magnitude;
                previous = current;
            }
            return length;
        }
    }

    public class SplineComputer : MonoBehaviour
    {
        public Spline spline = new Spline(Spline.Type.Hermite);

        public SplinePoint[] GetPoints() { return spline.points; }

        /// <summary>
        /// Point positions are evaluated as stored and this object's transform is never applied,
        /// whereas Dreamteck's SplineComputer can hold points in local space and returns world
        /// positions by default.
        /// </summary>
        public Vector3 EvaluatePosition(double percent) { return spline.EvaluatePosition(percent); }

        public float CalculateLength(double from = 0, double to = 1, double resolution = 1) { return spline.CalculateLength(from, to, resolution); }
    }

    /// <summary>
    /// Base of components built from a spline (computer, or another user's spline): Build samples it into clippedSamples,
    /// then PostBuild runs. Both run at Start and on RebuildImmediate.
    /// </summary>
    public class SplineUser : MonoBehaviour
    {
        public SplineComputer computer;
        public SplineUser user;
        protected SplineSample[] clippedSamples = new SplineSample[0];

        protected virtual void Start()
        {
            RebuildImmediate();
        }

        public void RebuildImmediate()
        {
            Build();
            PostBuild();
        }

        protected virtual void Build()
        {
            int count = computer != null ? Math.Max(2, (computer.GetPoints().Length - 1) * 10 + 1) : user != null ? user.clippedSamples.Length : 0;
            clippedSamples = new SplineSample[count];
            for (int i = 0; i < count; i++)
            {
                double percent = count > 1 ? (double)i / (count - 1) : 0;
                Vector3 position = EvaluatePosition(percent);
                Vector3 ahead = EvaluatePosition(Math.Min(1, percent + 0.001));
                Vector3 behind = EvaluatePosition(Math.Max(0, percent - 0.001));
                Vector3 direction = (ahead - behind).normalized;
                // Each sample keeps the default normal of Vector3.up and takes no size or colour
                // from the points, unlike Dreamteck, which interpolates these from the spline
                // points.
                clippedSamples[i] = new SplineSample { position = position, direction = direction == Vector3.zero ? Vector3.forward : direction, percent = percent };
            }
        }

        protected virtual void PostBuild()
        {
        }

        public Vector3 EvaluatePosition(double percent)
        {
            if (computer != null) return computer.EvaluatePosition(percent);
            if (user != null) return user.EvaluatePosition(percent);
            return transform.position;
        }

        public float CalculateLength(double from = 0, double to = 1)
        {
            if (computer != null) return computer.CalculateLength(from, to);
            if (user != null) return user.CalculateLength(from, to);
            return 0;
        }

        /// <summary>Index of the sample nearest to percent.</summary>
        public int GetClippedSampleIndex(double percent)
        {
            if (clippedSamples.Length == 0) return 0;
            int index = (int)Math.Round(Mathf.Clamp01((float)percent) * (clippedSamples.Length - 1));
            return Math.Min(index, clippedSamples.Length - 1);
        }
    }
}
