// Stand-in for the engine's scene management: scenes load by name on the next frame; the project holds no scene,
// so a loaded scene starts empty, and what was not kept with DontDestroyOnLoad is destroyed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;
        internal string m_Name;

        public string name => m_Name;
        /// <summary>
        /// Built from the name here; Unity gives the scene asset's real path.
        /// </summary>
        public string path => m_Name == null ? string.Empty : "Assets/Scenes/" + m_Name + ".unity";
        public int handle => m_Handle;
        /// <summary>
        /// Always -1 here, where Unity gives the scene's index in the build settings.
        /// </summary>
        public int buildIndex => -1;
        public bool isLoaded { get { int h = m_Handle; return h != 0 && SceneManager.s_Loaded.Any(s => s.m_Handle == h); } }
        public bool IsValid() => m_Handle != 0;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return GameObject.s_All.Where(g => !g.m_DontDestroyOnLoad && g.m_Scene.m_Handle == h && g.transform.parent == null).ToArray();
        }

        public bool Equals(Scene other) => m_Handle == other.m_Handle;
        public override bool Equals(object other) => other is Scene s && Equals(s);
        public override int GetHashCode() => m_Handle;
        public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
        public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
    }

    public static class SceneManager
    {
        internal static readonly List<Scene> s_Loaded = new List<Scene> { new Scene { m_Handle = 1, m_Name = "Boot" } };
        private static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static int s_NextHandle = 2;
        private static Scene s_Active = s_Loaded[0];

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => s_Loaded.Count;
        public static int sceneCountInBuildSettings => 0;

        public static Scene GetActiveScene() => s_Active;
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Scene old = s_Active;
            s_Active = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) => s_Loaded[index];
        public static Scene GetSceneByName(string name) => s_Loaded.FirstOrDefault(s => s.m_Name == name);

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// Any name loads here, as an empty scene; Unity refuses a scene that is not in the build
        /// settings.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => s_Pending.Add((sceneName, mode, new AsyncOperation()));
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            s_Pending.Add((sceneName, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            // Unloading is finished before this returns, unlike Unity, which unloads over later
            // frames.
            Unload(scene);
            op.Complete();
            return op;
        }

        private static void Unload(Scene scene)
        {
            foreach (GameObject go in scene.GetRootGameObjects()) go.DestroyNow();
            s_Loaded.RemoveAll(s => s.m_Handle == scene.m_Handle);
            sceneUnloaded?.Invoke(scene);
        }

        internal static void ProcessPendingLoads()
        {
            foreach (var pending in s_Pending.ToArray())
            {
                if (!pending.op.allowSceneActivation) continue;
                s_Pending.Remove(pending);
                var scene = new Scene { m_Handle = s_NextHandle++, m_Name = pending.name };
                if (pending.mode == LoadSceneMode.Single)
                {
                    foreach (Scene old in s_Loaded.ToArray()) Unload(old);
                }
                s_Loaded.Add(scene);
                if (pending.mode == LoadSceneMode.Single)
                {
                    Scene old = s_Active;
                    s_Active = scene;
                    Time.LevelLoaded();
                    activeSceneChanged?.Invoke(old, scene);
                }
                sceneLoaded?.Invoke(scene, pending.mode);
                pending.op.Complete();
            }
        }
    }
}
