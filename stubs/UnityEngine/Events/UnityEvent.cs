// Stand-in for UnityEngine.Events.UnityEvent, UnityEvent<T0> and UnityEvent<T0, T1, T2, T3>: listeners added and removed, called in order by Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_Listeners.Add(call);
        /// <summary>
        /// Drops only the first match; Unity removes every listener with this target and method.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) => m_Listeners.Remove(call);
        public void RemoveAllListeners() => m_Listeners.Clear();

        /// <summary>
        /// Only code-added listeners run; Unity also calls listeners saved in the inspector.
        /// </summary>
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
                call(arg0);
        }
    }

    public class UnityEvent<T0, T1, T2, T3>
    {
        readonly List<UnityAction<T0, T1, T2, T3>> m_Listeners = new List<UnityAction<T0, T1, T2, T3>>();

        public void AddListener(UnityAction<T0, T1, T2, T3> call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => m_Listeners.Remove(call);
        public void RemoveAllListeners() => m_Listeners.Clear();

        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (UnityAction<T0, T1, T2, T3> call in m_Listeners.ToArray())
                call(arg0, arg1, arg2, arg3);
        }
    }

    public class UnityEvent
    {
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_Listeners.Add(call);
        public void RemoveListener(UnityAction call) => m_Listeners.Remove(call);
        public void RemoveAllListeners() => m_Listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
                call();
        }
    }
}
