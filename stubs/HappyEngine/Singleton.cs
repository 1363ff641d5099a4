// Stand-in for the in-house engine's singleton bases (HappyEngine.Base).
using UnityEngine;

namespace HappyEngine.Base
{
    // One instance per type, made at first use; Init and Uninit are called by the program.
    public class Singleton<T> where T : class, new()
    {
        static T s_Instance;

        public static T Instance => s_Instance ??= new T();

        public virtual bool Init() => true;

        public virtual void Uninit() { }
    }

    // A component singleton: Instance is the live component of this type, found in the scene or
    // put on a new object (kept across scene loads) when there is none.
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                    s_Instance = FindObjectOfType<T>();
                if (s_Instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
                return s_Instance;
            }
        }

        public virtual void Init() { }

        public virtual void Uninit() { }

        public virtual void OnDestroy()
        {
            if (s_Instance == this)
                s_Instance = null;
        }
    }
}
