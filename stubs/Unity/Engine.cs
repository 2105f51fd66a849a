// Stands in for Unity's engine services: Time, Application, Debug, coroutine yield instructions, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Reads the frame-start clock, so it stays fixed within a frame and moves only when
        /// Advance runs; Unity reads the real clock on each call.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void ResetTime()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // deltaTime is the raw step here; Unity scales it by Time.timeScale and caps it by
            // Time.maximumDeltaTime, and this stub has neither.
            deltaTime = dt;
            time += deltaTime;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { NextFrame, Seconds, EndOfFrame, Child, Async }

        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal bool m_Finished;
        internal WaitKind m_Kind;
        internal int m_Frame;
        internal float m_Until;
        internal object m_Wait;

        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;
        bool m_IsDone;

        public bool isDone => m_IsDone;

        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            var c = m_Completed;
            m_Completed = null;
            c?.Invoke(this);
        }
    }

    public class UnityException : SystemException
    {
        public UnityException(string message) : base(message) { }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context argument is dropped here and in the LogError overload; Unity uses it to tie
        /// the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception)
        {
            if (exception == null) return;
            var condition = exception.GetType().FullName + ": " + exception.Message;
            Emit(LogType.Exception, condition, exception.StackTrace ?? "", exception.ToString());
        }

        static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            var trace = type == LogType.Error ? new System.Diagnostics.StackTrace(2, false).ToString() : "";
            Emit(type, text, trace, text);
        }

        static readonly object s_Lock = new object();

        static void Emit(LogType type, string condition, string stackTrace, string printed)
        {
            lock (s_Lock)
            {
                if (type == LogType.Log) Console.Out.WriteLine(printed);
                else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Log ? "" : type + ": ") + printed);
            }
            Application.RaiseLog(condition, stackTrace, type);
        }
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static bool s_IsFocused = true;
        internal static string s_Company = "DefaultCompany", s_Product = "Game", s_Version = "1.0";

        public static string dataPath => Player.s_DataPath;
        public static string persistentDataPath => Player.s_PersistentDataPath;
        public static string streamingAssetsPath => Player.s_StreamingAssetsPath;
        public static string companyName => s_Company;
        public static string productName => s_Product;
        public static string version => s_Version;
        /// <summary>
        /// Always true here; in Unity it is false while the editor is not in play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isFocused => s_IsFocused;

        public static RuntimePlatform platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        /// <summary>Asks the loop to end after this frame (Player.QuitRequested).</summary>
        public static void Quit() => Player.QuitRequested = true;

        /// <summary>No browser here: the URL is only logged.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
