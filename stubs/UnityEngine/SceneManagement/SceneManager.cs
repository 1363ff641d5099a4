// Stand-in for UnityEngine.SceneManagement: scenes by name; an object belongs to the scene that was
// active when it was made, and DontDestroyOnLoad takes its root out of that scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name => m_Name;

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            foreach (GameObject go in EngineLoop.Objects)
                if (go.transform.parent == null && !go.m_DontDestroyOnLoad && go.m_SceneName == m_Name)
                    rootGameObjects.Add(go);
        }
    }

    public static class SceneManager
    {
        internal static string s_ActiveScene = "Launcher";

        public static Scene GetActiveScene() => new Scene { m_Name = s_ActiveScene };
    }
}
