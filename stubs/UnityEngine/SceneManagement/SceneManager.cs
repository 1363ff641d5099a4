// Stand-in for UnityEngine.SceneManagement: scenes by name; an object belongs to the scene that was
// active when it was made, and DontDestroyOnLoad takes its root out of that scene.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name => m_Name;
        public bool isLoaded => SceneManager.s_Loaded.Contains(m_Name);

        public bool IsValid() => m_Name != null;

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            GetRootGameObjects(roots);
            return roots.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (GameObject go in EngineLoop.Objects)
                if (go.transform.parent == null && !go.m_DontDestroyOnLoad && go.m_SceneName == m_Name)
                    rootGameObjects.Add(go);
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        internal static string s_ActiveScene = "Launcher";
        internal static readonly List<string> s_Loaded = new List<string> { "Launcher" };

        public static int sceneCount => s_Loaded.Count;

        public static Scene GetSceneAt(int index) => new Scene { m_Name = s_Loaded[index] };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => new Scene { m_Name = s_ActiveScene };

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // A loaded scene becomes the active one; false for a scene that is not loaded.
        public static bool SetActiveScene(Scene scene)
        {
            if (!s_Loaded.Contains(scene.m_Name))
                return false;
            Scene previous = GetActiveScene();
            s_ActiveScene = scene.m_Name;
            if (previous.m_Name != scene.m_Name)
                activeSceneChanged?.Invoke(previous, scene);
            return true;
        }

        // Only a root object moves; it leaves DontDestroyOnLoad for that scene.
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go.transform.parent != null || !scene.IsValid())
                return;
            go.m_SceneName = scene.m_Name;
            go.m_DontDestroyOnLoad = false;
        }

        // The scene's own objects are not in any file here, so a loaded scene starts empty. Single
        // unloads the other scenes (their objects, less those kept by DontDestroyOnLoad) and makes
        // it the active one; Additive adds it beside them.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.Objects.ToArray())
                    if (go.transform.parent == null && !go.m_DontDestroyOnLoad)
                        go.DestroyNow();
                sceneUnloaded?.Invoke(GetActiveScene());
                s_ActiveScene = sceneName;
                s_Loaded.Clear();
            }
            if (!s_Loaded.Contains(sceneName))
                s_Loaded.Add(sceneName);
            sceneLoaded?.Invoke(new Scene { m_Name = sceneName }, mode);
        }
    }
}
