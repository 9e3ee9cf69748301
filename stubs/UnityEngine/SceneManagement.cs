// Stands in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode) and AsyncOperation:
// scenes come from the builders the host registers and are swapped at the end of the frame.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;
        internal bool m_Done;
        public bool isDone { get { return m_Done; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal readonly World.SceneData m_Data;
        internal Scene (World.SceneData data) { m_Data = data; }
        public string name { get { return m_Data != null ? m_Data.name : null; } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset () { sceneLoaded = null; }
        internal static void RaiseSceneLoaded (Scene scene) { sceneLoaded?.Invoke (scene, LoadSceneMode.Single); }

        public static Scene GetActiveScene () { return new Scene (World.activeScene); }

        // The swap happens at the end of the frame (see World.ProcessSceneSwap).
        public static AsyncOperation LoadSceneAsync (string sceneName)
        {
            if (!World.sceneBuilders.ContainsKey (sceneName)) {
                Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation { m_Scene = sceneName };
            World.pendingOperation = op;
            return op;
        }
    }
}
