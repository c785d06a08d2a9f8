// Stand-in for the Unity engine: scenes, AsyncOperation, Application and Resources. The host hands in the
// scene list, a builder that creates a scene's objects, and the assets that Resources.Load finds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine
{

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        internal bool requested;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>A real folder: the environment variable GAME_DATA_PATH, else ~/.local/share/game-data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    if (string.IsNullOrEmpty(dataPath))
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-data");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
        }
        /// <summary>Host and tests: points persistentDataPath at another folder.</summary>
        public static void SetPersistentDataPath(string path) { dataPath = path; }
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
        /// <summary>Host: hands in an asset under a path; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void Add(string path, Object asset)
        {
            if (asset is GameObject go) PlayerLoop.MakePrefab(go);
            assets[path] = asset;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string[] scenes = new string[0];
        static Scene active = new Scene { buildIndex = -1, name = "" };
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        /// <summary>Host: creates the objects of a scene as it loads (its contents are not written here).</summary>
        public static Action<Scene> BuildScene;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: the scene list of the build, by build index.</summary>
        public static void SetBuildScenes(string[] names) { scenes = names; }
        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = Array.IndexOf(scenes, sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(index);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex };
            pending.Add(op);
            PlayerLoop.endOfFrame.Add(Progress);
            return op;
        }

        // At the end of each frame: a requested load reaches 0.9, and loads once its activation is allowed.
        static void Progress()
        {
            foreach (AsyncOperation op in pending.ToArray())
            {
                if (!op.requested) { op.requested = true; op.progress = 0.9f; }
                if (!op.allowSceneActivation) continue;
                pending.Remove(op);
                Load(op.sceneIndex);
                op.progress = 1f;
                op.isDone = true;
            }
            if (pending.Count > 0) PlayerLoop.endOfFrame.Add(Progress);
        }

        /// <summary>Single-mode load: destroys every object not kept, makes the scene active, builds it, raises sceneLoaded.</summary>
        public static void Load(int index)
        {
            foreach (GameObject go in PlayerLoop.objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.destroyed) go.DestroyNow();
            active = new Scene { buildIndex = index, name = index >= 0 && index < scenes.Length ? scenes[index] : "" };
            BuildScene?.Invoke(active);
            // As in Unity, a handler that throws is logged and the others still run.
            foreach (Delegate handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
                try { ((Events.UnityAction<Scene, LoadSceneMode>)handler)(active, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetScenes()
        {
            active = new Scene { buildIndex = -1, name = "" };
            pending.Clear();
            sceneLoaded = null;
            BuildScene = null;
            scenes = new string[0];
        }
    }
}
