// Stands in for Unity's rendering, animation, audio (with the audio mixer) and physics components: they keep their state and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        float? m_Aspect;
        public float aspect { get => m_Aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); set => m_Aspect = value; }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;

        public static Camera main
        {
            get
            {
                foreach (var go in StandIn.Player.AllGameObjects())
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        // Half extents of the view at distance z in front of the camera.
        Vector2 HalfExtents(float z)
        {
            float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(halfH * aspect, halfH);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var h = HalfExtents(position.z);
            var local = new Vector3((position.x * 2f - 1f) * h.x, (position.y * 2f - 1f) * h.y, position.z);
            return transform.TransformPoint(new Vector3(local.x / Safe(transform.lossyScale.x), local.y / Safe(transform.lossyScale.y), local.z / Safe(transform.lossyScale.z)));
        }

        static float Safe(float f) => f == 0f ? 1f : f;

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / Safe(r.width), (position.y - r.y) / Safe(r.height), position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            var p = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, p - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        // OpenGL convention: the camera looks down its negative z axis.
        public Matrix4x4 worldToCameraMatrix
        {
            get => m_WorldToCamera ?? Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
            set => m_WorldToCamera = value;
        }

        public Matrix4x4 projectionMatrix
        {
            get => m_Projection ?? (orthographic
                ? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
                : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
            set => m_Projection = value;
        }

        Matrix4x4? m_WorldToCamera, m_Projection;
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        /// <summary>
        /// This is always a four-vertex rectangle over the sprite rect. Create ignores meshType and
        /// extrude, unlike Unity, which builds a tight outline mesh for SpriteMeshType.Tight.
        /// </summary>
        public Vector2[] vertices => new[] { new Vector2(-pivot.x, -pivot.y) / pixelsPerUnit, new Vector2(rect.width - pivot.x, -pivot.y) / pixelsPerUnit, new Vector2(rect.width - pivot.x, rect.height - pivot.y) / pixelsPerUnit, new Vector2(-pivot.x, rect.height - pivot.y) / pixelsPerUnit };
        public ushort[] triangles => new ushort[] { 0, 2, 1, 0, 3, 2 };

        public Vector2[] uv
        {
            get
            {
                float w = texture != null && texture.width > 0 ? texture.width : 1f, h = texture != null && texture.height > 0 ? texture.height : 1f;
                return new[] { new Vector2(rect.xMin / w, rect.yMin / h), new Vector2(rect.xMax / w, rect.yMin / h), new Vector2(rect.xMax / w, rect.yMax / h), new Vector2(rect.xMin / w, rect.yMax / h) };
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);

        // pivot is given normalised and kept in pixels, as Unity does.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
            => new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border };
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// Bounds are always zero-sized at the transform's position, and setting them does nothing,
        /// unlike Unity, which works them out from the renderer's geometry.
        /// </summary>
        public virtual Bounds bounds { get => new Bounds(transform.position, Vector3.zero); set { } }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }

        // The first access makes the renderer's own copy, as in Unity.
        bool m_OwnMaterials;

        public Material material
        {
            get { OwnMaterials(); return sharedMaterial; }
            set { m_OwnMaterials = true; sharedMaterial = value; }
        }

        void OwnMaterials()
        {
            if (m_OwnMaterials) return;
            m_OwnMaterials = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Own;

        public Mesh sharedMesh { get => m_Mesh; set { m_Mesh = value; m_Own = false; } }

        // The first read gives the filter its own copy, as in Unity.
        public Mesh mesh
        {
            get
            {
                if (!m_Own)
                {
                    m_Own = true;
                    m_Mesh = m_Mesh == null ? new Mesh() : Object.Instantiate(m_Mesh);
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Own = true; }
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        Dictionary<int, List<Vector4>> m_UVs = new Dictionary<int, List<Vector4>>();

        public Mesh() { name = ""; }

        public int vertexCount => m_Vertices.Length;

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); }
        public Vector4[] tangents { get => (Vector4[])m_Tangents.Clone(); set => m_Tangents = (Vector4[])(value ?? new Vector4[0]).Clone(); }
        public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = (int[])(value ?? new int[0]).Clone(); }

        Vector2[] GetUV2(int ch) => m_UVs.TryGetValue(ch, out var l) ? l.Select(v => (Vector2)v).ToArray() : new Vector2[0];
        void SetUV2(int ch, Vector2[] v) => m_UVs[ch] = (v ?? new Vector2[0]).Select(x => (Vector4)x).ToList();

        public Vector2[] uv { get => GetUV2(0); set => SetUV2(0, value); }
        public void SetColors(List<Color> inColors) => m_Colors = inColors.ToArray();
        public void GetColors(List<Color> colors) { colors.Clear(); colors.AddRange(m_Colors); }
        public void SetUVs(int channel, List<Vector3> uvs) => m_UVs[channel] = uvs.Select(v => (Vector4)v).ToList();
        public void SetUVs(int channel, List<Vector4> uvs) => m_UVs[channel] = uvs.ToList();
        public void GetUVs(int channel, List<Vector3> uvs) { uvs.Clear(); if (m_UVs.TryGetValue(channel, out var l)) uvs.AddRange(l.Select(v => (Vector3)v)); }
        public void GetUVs(int channel, List<Vector4> uvs) { uvs.Clear(); if (m_UVs.TryGetValue(channel, out var l)) uvs.AddRange(l); }

        /// <summary>
        /// Every normal is set to Vector3.back whatever the triangles are, unlike Unity, which
        /// computes normals from the triangle faces.
        /// </summary>
        public void RecalculateNormals() => m_Normals = Enumerable.Repeat(Vector3.back, m_Vertices.Length).ToArray();
    }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();

        internal Material() { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            m_Props = new Dictionary<string, object>(source.m_Props);
            renderQueue = source.renderQueue;
            name = source.name;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(string n, T def) => m_Props.TryGetValue(n, out var v) && v is T t ? t : def;

        public void SetColor(string n, Color value) => m_Props[n] = value;
        public Color GetColor(string n) => Get(n, Color.white);
        public void SetFloat(string n, float value) => m_Props[n] = value;
        public void SetVector(string n, Vector4 value) => m_Props[n] = value;
        public void SetTexture(string n, Texture value) => m_Props[n] = value;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        /// <summary>
        /// This always returns true and activates nothing, unlike Unity, which sets up the pass for
        /// immediate drawing.
        /// </summary>
        public bool SetPass(int pass) => true;
    }

    // A shader by name; nothing is compiled or drawn, so every name is found.
    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public sealed class MaterialPropertyBlock
    {
    }

    public enum FilterMode { Bilinear, Trilinear }

    public enum TextureFormat { RGB24, RGBA32, ARGB32 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
            m_Pixels = new Color32[Math.Max(0, width * height)];
        }

        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public bool Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[Math.Max(0, width * height)];
            return true;
        }

        // Nothing is rendered, so the read-back yields transparent black.
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    SetPixel(destX + x, destY + y, Color.clear);
        }

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>
        /// The bytes are always RGBA, four per pixel, with no mip levels, whatever the format,
        /// unlike Unity, where the layout follows the texture format (three bytes for RGB24, alpha
        /// first for ARGB32).
        /// </summary>
        public byte[] GetRawTextureData()
        {
            var b = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                b[i * 4] = m_Pixels[i].r; b[i * 4 + 1] = m_Pixels[i].g; b[i * 4 + 2] = m_Pixels[i].b; b[i * 4 + 3] = m_Pixels[i].a;
            }
            return b;
        }

        public void LoadRawTextureData(byte[] data)
        {
            for (int i = 0; i < m_Pixels.Length && i * 4 + 3 < data.Length; i++)
                m_Pixels[i] = new Color32(data[i * 4], data[i * 4 + 1], data[i * 4 + 2], data[i * 4 + 3]);
        }

        // A PNG of the stored pixels (RGBA, rows top first).
        internal byte[] ToPng()
        {
            var raw = new MemoryStream();
            for (int y = m_Height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < m_Width; x++)
                {
                    var p = m_Pixels[y * m_Width + x];
                    raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); raw.WriteByte(p.a);
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BE(ihdr, 0, (uint)m_Width); BE(ihdr, 4, (uint)m_Height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BE(byte[] b, int o, uint v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            BE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td, 0, td.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var b in td)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4];
            BE(c, 0, ~crc);
            s.Write(c, 0, 4);
        }
    }

    public static class ImageConversion
    {
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.ToPng();
        /// <summary>
        /// This returns PNG bytes and ignores quality, unlike Unity, which encodes a JPEG.
        /// </summary>
        public static byte[] EncodeToJPG(this Texture2D tex, int quality) => tex.ToPng();
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public bool useMipMap { get; set; }
        public void Release() { }
    }

    public static class GL
    {
        public const int LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex(Vector3 v) { }
        public static void Color(Color c) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Graphics
    {
        public static void DrawMeshInstanced(Mesh mesh, int submeshIndex, Material material, List<Matrix4x4> matrices, MaterialPropertyBlock properties, ShadowCastingMode castShadows, bool receiveShadows, int layer, Camera camera) { }
        public static void DrawTexture(Rect screenRect, Texture texture) { }
        public static void SetRenderTarget(RenderTexture rt) => RenderTexture.active = rt;
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// The texture is always blank at screen size, unlike Unity, which copies the rendered
        /// screen.
        /// </summary>
        public static Texture2D CaptureScreenshotAsTexture() => new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
    }

    public struct LayerMask
    {
        // No project settings name any layer here, so every name is unknown (-1).
        public static int NameToLayer(string layerName) => -1;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0f; outTangent = 0f; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        // Cubic Hermite between the neighbouring keys, clamped at both ends.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            var last = keys[keys.Length - 1];
            if (time >= last.time) return last.value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                var a = keys[i];
                var b = keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                float t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
            }
            return last.value;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public enum GradientMode { Blend, Fixed }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientMode mode { get; set; }

        public Color Evaluate(float time)
        {
            var c = Sample(colorKeys.Select(k => (k.time, (Vector4)k.color)).ToArray(), time);
            var a = Sample(alphaKeys.Select(k => (k.time, new Vector4(k.alpha, 0f, 0f, 0f))).ToArray(), time);
            return new Color(c.x, c.y, c.z, a.x);
        }

        Vector4 Sample((float t, Vector4 v)[] keys, float time)
        {
            if (keys.Length == 0) return Vector4.one;
            keys = keys.OrderBy(k => k.t).ToArray();
            if (time <= keys[0].t) return keys[0].v;
            for (int i = 0; i < keys.Length - 1; i++)
                if (time <= keys[i + 1].t)
                {
                    if (mode == GradientMode.Fixed) return keys[i + 1].v;
                    float span = keys[i + 1].t - keys[i].t;
                    return Vector4.Lerp(keys[i].v, keys[i + 1].v, span <= 0f ? 1f : (time - keys[i].t) / span);
                }
            return keys[keys.Length - 1].v;
        }
    }

    public sealed class AnimationClip : Object
    {
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal float m_Length;
        public int shortNameHash => m_Name;
        public float length => m_Length;
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        public AnimationClip clip => m_Clip;
    }

    public class Animator : Behaviour
    {
        Dictionary<int, object> m_Params = new Dictionary<int, object>();
        int m_State;

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (var ch in name ?? "") { h ^= ch; h *= 16777619; }
                return (int)h;
            }
        }
        public void SetBool(int id, bool value) => m_Params[id] = value;
        public void SetTrigger(string name) => m_Params[StringToHash(name)] = true;
        /// <summary>
        /// Only the state hash is kept. Layer and normalizedTime are ignored, and nothing is
        /// sampled.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => m_State = stateNameHash;
        public void Update(float deltaTime) { }

        /// <summary>
        /// Length is always 0 and the clip list is always empty, unlike Unity, which reports the
        /// current state's clips and their timing.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = m_State };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new AnimatorClipInfo[0];
    }

    public sealed class AnimationState
    {
    }

    // No clip is ever sampled: the component holds no states and never reports itself playing.
    public sealed class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying => false;

        public bool Play() => clip != null;
        public System.Collections.IEnumerator GetEnumerator() => Enumerable.Empty<AnimationState>().GetEnumerator();
    }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause, even after a non-looping clip's length has
        /// passed, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    // Physics is not simulated: colliders keep their shape and answer geometric point tests only.
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            var local = (Vector2)transform.InverseTransformPoint(point) - offset;
            return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off }
}

namespace UnityEngine.Audio
{
    // The mixer asset is not here, so every snapshot name asked for is taken as one of its snapshots.
    public class AudioMixer : Object
    {
        readonly Dictionary<string, AudioMixerSnapshot> m_Snapshots = new Dictionary<string, AudioMixerSnapshot>();
        internal AudioMixerSnapshot m_Current;

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!m_Snapshots.TryGetValue(name, out var snapshot))
                m_Snapshots[name] = snapshot = new AudioMixerSnapshot { name = name, m_Mixer = this };
            return snapshot;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixer m_Mixer;

        // Nothing is heard, so the blend is immediate.
        public void TransitionTo(float timeToReach) => m_Mixer.m_Current = this;
    }
}
