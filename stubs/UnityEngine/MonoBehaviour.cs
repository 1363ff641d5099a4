// Stand-in for UnityEngine.MonoBehaviour, coroutines and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_OnEnableCalled, m_Started;

        internal void ResetLifecycle()
        {
            m_Awoken = m_OnEnableCalled = m_Started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
                throw new ArgumentNullException(nameof(routine));
            if (!isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartRoutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopRoutines(this, r => r == routine);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopRoutines(this, r => r.m_Root == routine);
        public void StopAllCoroutines() => EngineLoop.StopRoutines(this, r => true);

        public static void print(object message) => Debug.Log(message);

        internal override void DestroyComponent()
        {
            if (m_Destroyed)
                return;
            EngineLoop.OnBehaviourDestroyed(this);
            base.DestroyComponent();
        }
    }

    public class YieldInstruction
    {
    }

    // A running coroutine; it also stands for the routine when another coroutine yields it.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal bool m_AtEndOfFrame;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal Func<bool> m_Wait;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0)
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_WaitUntil)
                    return true;
                m_WaitUntil = -1;
                return false;
            }
        }
    }

    // A load or other background operation; the stand-in completes it on the frame it names.
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> m_Completed;
        internal bool m_IsDone;

        public virtual bool isDone => m_IsDone;
        /// <summary>
        /// Progress jumps from 0 to 1, whereas Unity reports values in between while the operation
        /// runs.
        /// </summary>
        public float progress => m_IsDone ? 1f : 0f;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add { if (m_IsDone) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal void Complete()
        {
            if (m_IsDone)
                return;
            m_IsDone = true;
            m_Completed?.Invoke(this);
        }
    }
}
