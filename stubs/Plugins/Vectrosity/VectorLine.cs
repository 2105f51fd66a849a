// Stand-in for Vectrosity's VectorLine: keeps the line's points and settings on a UI object of its own; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum Joins
    {
        Weld,
        None,
    }

    public class VectorLine
    {
        public List<Vector3> points3;
        public float lineWidth = 1;
        public Joins joins = Joins.None;
        public Material material;
        public Texture texture;
        public float textureScale;
        public RectTransform rectTransform { get; private set; }

        public VectorLine(string name, List<Vector3> points, float width)
        {
            points3 = points;
            lineWidth = width;
            var go = new GameObject(name, typeof(RectTransform));
            rectTransform = go.GetComponent<RectTransform>();
        }

        public bool active
        {
            get { return rectTransform != null && rectTransform.gameObject.activeSelf; }
            set { if (rectTransform != null) rectTransform.gameObject.SetActive(value); }
        }

        public int layer
        {
            get { return rectTransform != null ? rectTransform.gameObject.layer : 0; }
            set { if (rectTransform != null) rectTransform.gameObject.layer = value; }
        }

        // Nothing is drawn, so no camera is needed.
        public static void SetCamera3D(Camera camera) { }

        /// <summary>A new line through the points, drawn in 3D every frame until StopDrawing3DAuto.</summary>
        public static VectorLine SetLine3D(Color color, params Vector3[] points)
        {
            var line = new VectorLine("Line", new List<Vector3>(points), 1);
            return line;
        }

        public static void Destroy(ref VectorLine line)
        {
            if (line == null) return;
            if (line.rectTransform != null) Object.Destroy(line.rectTransform.gameObject);
            line = null;
        }

        /// <summary>Fills points3 with a Catmull-Rom spline through the given points (evenly over the point count).</summary>
        public void MakeSpline(Vector3[] splinePoints)
        {
            int count = points3.Count;
            if (splinePoints == null || splinePoints.Length < 2 || count < 2) return;
            int segments = splinePoints.Length - 1;
            for (int i = 0; i < count; i++)
            {
                float f = (float)i / (count - 1) * segments;
                int s = Mathf.Min((int)f, segments - 1);
                float t = f - s;
                Vector3 p0 = splinePoints[Mathf.Max(s - 1, 0)];
                Vector3 p1 = splinePoints[s];
                Vector3 p2 = splinePoints[s + 1];
                Vector3 p3 = splinePoints[Mathf.Min(s + 2, segments)];
                float t2 = t * t;
                float t3 = t2 * t;
                points3[i] = 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
            }
        }

        public void Draw3D()
        {
        }

        public void StopDrawing3DAuto() { }
    }
}
