// Stand-in for the Unity engine: scenes (Scene, SceneManager, LoadSceneMode) and AsyncOperation.
// Scenes are built by code the host registers (Host.RegisterScene).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action action;
        internal int requestFrame;
        bool done;

        public bool isDone { get { return done; } }

        internal void Complete()
        {
            action?.Invoke();
            done = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    internal class SceneData
    {
        internal string name;
        internal bool loaded;
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        internal SceneData Data { get { return data; } }

        public string name { get { return data?.name; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public bool IsValid() { return data != null && data.loaded; }
        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return Host.AllLiveObjects().Where(g => g.tf.parentTransform == null && g.sceneData == d && d != null).ToArray();
        }

    }

    public static class SceneManager
    {
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active;

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
        public static Scene GetSceneByName(string name) { return new Scene(loaded.FirstOrDefault(s => s.name == name)); }
        public static Scene GetActiveScene() { return new Scene(active); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.Data;
            return true;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The scene is built and becomes loaded before this call returns, whereas Unity's
        /// LoadScene finishes loading only in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Action build;
            if (!Host.scenes.TryGetValue(sceneName, out build)) { Debug.LogError("Scene '" + sceneName + "' is not registered"); return; }
            Load(sceneName, build, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Action build;
            if (!Host.scenes.TryGetValue(sceneName, out build)) { Debug.LogError("Scene '" + sceneName + "' is not registered"); return null; }
            return Host.Queue(() => Load(sceneName, build, mode));
        }

        /// <summary>
        /// Unity refuses to unload the last loaded scene, but here even the only scene can be
        /// unloaded, which leaves the active scene empty.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            var d = scene.Data;
            return Host.Queue(() => Unload(d));
        }

        static void Load(string sceneName, Action build, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray()) Unload(s);
            var data = new SceneData { name = sceneName, loaded = true };
            loaded.Add(data);
            if (active == null || mode == LoadSceneMode.Single) active = data;
            Host.BuildScene(data, build);
        }

        internal static void Unload(SceneData data)
        {
            if (!data.loaded) return;
            foreach (var go in new Scene(data).GetRootGameObjects())
                Host.DestroyNow(go);
            data.loaded = false;
            loaded.Remove(data);
            if (active == data) active = loaded.FirstOrDefault();
        }
    }
}
