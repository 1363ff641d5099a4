// Stand-in for UnityEngine.ScriptableObject: data objects made by CreateInstance (Awake and OnEnable run then).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineLoop.Send(instance, "Awake");
            EngineLoop.Send(instance, "OnEnable");
            return instance;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;
            EngineLoop.Send(this, "OnDisable");
            EngineLoop.Send(this, "OnDestroy");
            base.DestroyNow();
        }
    }
}
