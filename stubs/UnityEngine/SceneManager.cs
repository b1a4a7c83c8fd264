// Stand-in for the Unity engine: scenes. A load happens at the end of the frame; the host builds the
// new scene's objects when sceneLoaded names it.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "", pending;
        static LoadSceneMode pendingMode;
        static AsyncOperation pendingOperation;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static bool loading { get { return pending != null; } }

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Any name is accepted, unlike Unity, which refuses a scene missing from the build
            // settings; a later request in the same frame replaces this one.
            pending = sceneName;
            pendingMode = mode;
            return pendingOperation = new AsyncOperation();
        }

        internal static void Reset() { active = ""; pending = null; sceneLoaded = null; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            LoadSceneMode mode = pendingMode;
            AsyncOperation op = pendingOperation;
            pending = null;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in Engine.objects.ToArray())
                    if (go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
                active = name;
            }
            sceneLoaded?.Invoke(new Scene { name = name }, mode);
            op.isDone = true;
        }
    }
}
