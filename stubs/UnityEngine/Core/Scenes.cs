// Part of the plain stand-in for Unity: UnityEngine.SceneManagement, and the host API that drives the stand-in.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly int handle;
        internal Scene(int buildIndex) { handle = buildIndex + 1; }
        public int buildIndex => handle - 1;
        public string name => handle > 0 ? UnityStandIn.Engine.scenes[handle - 1].name : null;
        /// <summary>
        /// Only the active scene reports isLoaded here; in Unity a scene loaded additively also
        /// counts as loaded.
        /// </summary>
        public bool isLoaded => handle > 0 && UnityStandIn.Engine.activeScene == handle - 1;
        public bool IsValid() => handle > 0;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static int sceneCountInBuildSettings => UnityStandIn.Engine.scenes.Count;
        public static Scene GetActiveScene() => new Scene(UnityStandIn.Engine.activeScene);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => UnityStandIn.Engine.LoadScene(sceneBuildIndex, mode);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var s = UnityStandIn.Engine.scenes;
            // Only an exact scene name matches here, while Unity also accepts the scene's path.
            int i = s.FindIndex(x => x.name == sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else LoadScene(i, mode);
        }
        internal static void RaiseLoaded(Scene s, LoadSceneMode m) => Fire(sceneLoaded, s, m);
        internal static void RaiseUnloaded(Scene s) => Fire(sceneUnloaded, s, null);
        static void Fire(Delegate d, Scene s, LoadSceneMode? m)
        {
            if (d == null) return;
            foreach (var h in d.GetInvocationList())
                try { if (m.HasValue) ((UnityAction<Scene, LoadSceneMode>)h)(s, m.Value); else ((UnityAction<Scene>)h)(s); }
                catch (Exception e) { UnityStandIn.Engine.Log(e); }
        }
    }
}

namespace UnityStandIn
{
    public static class Host
    {
        static string dataPath;
        public static string PersistentDataPath
        {
            get => dataPath ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), "UnityStandIn");
            set => dataPath = value;
        }
        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));
        public static void SetLayerName(int layer, string name) => Engine.layers[layer] = name;
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.assetDepth++;
            GameObject root;
            try { root = build(); } finally { Engine.assetDepth--; }
            root.builder = build;
            return root;
        }
        public static void Frame() => Engine.Frame();
        public static bool Quit { get; internal set; }
        public static void SetMouse(float x, float y) => Input.mouse = new Vector3(x, y, 0f);
        public static void Press(KeyCode k) => Input.Queue(k, true, true);
        public static void Hold(KeyCode k) => Input.Queue(k, true, false);
        public static void Release(KeyCode k) => Input.Queue(k, false, false);
        public static bool PointerOverUI { get; set; }
        public static IEnumerable<GameObject> AllObjects() => Engine.AllLive();
        public static string PathOf(GameObject go)
        {
            var sb = new StringBuilder(go.name);
            for (var t = go.transform.parent; t != null; t = t.parent) sb.Insert(0, t.gameObject.name + "/");
            return sb.ToString();
        }
        public static void SendMessageNow(Component c, string method, object arg = null) => Engine.Call(c, method, arg);
    }
}
