// Stands in for Unity's input devices, screen, cursor, quality settings, clipboard and particle systems (state only).
using System;

namespace UnityEngine
{
    // The keys the game names: a key that types a character has that character's code, the others follow from 256.
    public enum KeyCode
    {
        None = 0, Escape = 27, Space = 32, Alpha1 = '1', Alpha2 = '2', Alpha3 = '3', B = 'b', C = 'c', R = 'r', Z = 'z',
        UpArrow = 256, DownArrow, RightArrow, LeftArrow, F5, F8, F9, RightShift, LeftShift, RightControl, LeftControl,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>No input device: nothing is pressed, the mouse rests at the origin.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;
        public static Vector2 mouseScrollDelta => Vector2.zero;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;
        public static float GetAxis(string axisName) => 0f;
    }

    public enum FullScreenMode { FullScreenWindow, Windowed }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    /// <summary>A window that is never shown: it keeps the size and mode it is given.</summary>
    public static class Screen
    {
        static int s_Width = 1920, s_Height = 1080;

        public static int width => s_Width;
        public static int height => s_Height;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }

    /// <summary>No particles are simulated; the system keeps its settings.</summary>
    public sealed class ParticleSystem : Component
    {
        [Serializable]
        internal sealed class Settings
        {
            public float simulationSpeed = 1f;
            public Vector3 shapeScale = Vector3.one;
        }

        Settings m_Settings = new Settings();

        public MainModule main => new MainModule(m_Settings);
        public ShapeModule shape => new ShapeModule(m_Settings);

        // Nothing is emitted either way.
        public void Play() { }
        public void Stop() { }

        // Modules write through to their system, as Unity's do.
        public struct MainModule
        {
            readonly Settings s;
            internal MainModule(Settings s) { this.s = s; }
            public float simulationSpeed { get => s.simulationSpeed; set => s.simulationSpeed = value; }
        }

        public struct ShapeModule
        {
            readonly Settings s;
            internal ShapeModule(Settings s) { this.s = s; }
            public Vector3 scale { get => s.shapeScale; set => s.shapeScale = value; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
