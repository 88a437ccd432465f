// Stand-in of Unity's scene management: records the active scene and drops the old scene's objects; the host builds the new one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction, IDoneWaitable
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return Engine.loadedScenes.Contains(name); } }
    }

    public static class SceneManager
    {
        static readonly List<string> buildOrder = new List<string>();

        /// <summary>
        /// Build indices are given in the order names are first asked for, not from a build
        /// settings list as in Unity.
        /// </summary>
        internal static int BuildIndexOf(string name)
        {
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
            return buildOrder.IndexOf(name);
        }

        public static Scene GetSceneByName(string name) { return new Scene { name = Engine.loadedScenes.Contains(name) ? name : null }; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueSceneLoad(sceneName, mode == LoadSceneMode.Additive, false); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.QueueSceneLoad(sceneName, false, true); }
    }
}
