// Stand-in for the Unity engine's scene loading: SceneManager and Scene, over the loaders the host registers.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string active = "";

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>A scene the host registered loads at the end of the current frame (at once outside a frame);
        /// any other name is reported, as Unity reports a scene not in the build.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!Host.scenes.ContainsKey(sceneName)) { Host.Output?.Invoke("scene not in build: " + sceneName); return; }
            Host.queuedScene = sceneName;
            if (!Host.inFrame) Load();
        }

        /// <summary>Destroys the objects not kept by DontDestroyOnLoad, runs the loader, then Awake/OnEnable of what it made.</summary>
        internal static void Load()
        {
            string sceneName = Host.queuedScene;
            Host.queuedScene = null;
            Host.Output?.Invoke("scene: " + sceneName);
            foreach (var o in Host.Objects) if (o.transform.parent == null && !o.keep) Object.Destroy(o);
            bool first = !Host.initialized;
            Host.initialized = true;
            if (first) Host.RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            active = sceneName;
            Time.levelStart = Time.now;
            Host.loading = true;
            try { Host.scenes[sceneName](); }
            finally { Host.loading = false; }
            Host.Flush();
            if (first) Host.RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
        }
    }
}
