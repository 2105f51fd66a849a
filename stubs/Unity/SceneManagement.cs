// Stands in for UnityEngine.SceneManagement: named scenes, each an empty root that the code fills.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly Player.SceneData m_Data;

        internal Scene(Player.SceneData data) { m_Data = data; }

        internal Player.SceneData Data => m_Data;

        public int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;

        public GameObject[] GetRootGameObjects()
        {
            if (m_Data == null || !m_Data.isLoaded) return new GameObject[0];
            var data = m_Data;
            return Player.AllGameObjects().Where(g => g.m_Scene == data && g.transform.parent == null).ToArray();
        }

        public bool Equals(Scene other) => handle == other.handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => handle;
    }

    /// <summary>Scene loads and unloads take effect at the start of the next frame, in the order asked, as in Unity.</summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static Player.SceneData DontDestroyOnLoadScene => Player.s_DontDestroyScene;

        internal static void ResetEvents()
        {
            sceneLoaded = null;
        }

        public static int sceneCount => Player.s_Scenes.Count;

        public static Scene GetActiveScene() => new Scene(Player.s_ActiveScene);

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= Player.s_Scenes.Count) throw new ArgumentException("GetSceneAt(" + index + "): " + Player.s_Scenes.Count + " scenes are loaded");
            return new Scene(Player.s_Scenes[index]);
        }

        public static Scene GetSceneByName(string name) => new Scene(Player.s_Scenes.FirstOrDefault(s => s.name == name || s.name == System.IO.Path.GetFileNameWithoutExtension(name ?? "")));

        /// <summary>
        /// Any name loads as a new empty scene and never fails, unlike Unity, which gives an error
        /// for a scene that is not in the build.
        /// </summary>
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(sceneName, mode);

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Player.AtFrameStart(() =>
            {
                try { Load(sceneName, mode); }
                finally { op.Complete(); }
            });
            return op;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            var name = System.IO.Path.GetFileNameWithoutExtension(sceneName);
            var d = new Player.SceneData { name = name, isLoaded = true };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var old in Player.s_Scenes.ToArray()) Unload(old);
                Player.s_Scenes.Add(d);
                Player.s_ActiveScene = d;
            }
            else Player.s_Scenes.Add(d);
            Raise(() => sceneLoaded?.Invoke(new Scene(d), mode));
        }

        static void Unload(Player.SceneData d)
        {
            foreach (var go in Player.AllGameObjects().Where(g => g.m_Scene == d && g.transform.parent == null).ToArray())
                Player.DestroyNow(go);
            d.isLoaded = false;
            Player.s_Scenes.Remove(d);
        }

        // A failing handler is logged and the load goes on, as in Unity.
        static void Raise(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var d = scene.Data;
            if (d == null || !Player.s_Scenes.Contains(d))
                throw new ArgumentException("UnloadSceneAsync: that scene is not loaded");
            var op = new AsyncOperation();
            Player.AtFrameStart(() =>
            {
                try { UnloadNow(d); }
                finally { op.Complete(); }
            });
            return op;
        }

        static void UnloadNow(Player.SceneData d)
        {
            if (!Player.s_Scenes.Contains(d)) return;
            if (Player.s_Scenes.Count == 1)
            {
                Debug.LogWarning("UnloadSceneAsync(" + d.name + "): it is the only scene loaded, so it stays.");
                return;
            }
            Unload(d);
            if (Player.s_ActiveScene == d) Player.s_ActiveScene = Player.s_Scenes[0];
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null) throw new ArgumentException("MoveGameObjectToScene: " + go.name + " has a parent; only a root object moves.");
            go.MoveToScene(scene.Data);
        }
    }
}
